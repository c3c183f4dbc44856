using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 信息表（表目录HRMS_Tables，其字段见HRMS_Fields）：数据在SysName所指的数据库表中
    /// </summary>
    public class Table
    {
        private const string SelectSql = "SELECT ID, Name, sys_table_name FROM HRMS_Tables ";

        /// <summary>按ID取信息表；没有这个表时抛出异常</summary>
        public Table(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("信息表不存在：" + id);
            }
            ID = DbUtils.GetGuidValue(dt.Rows[0]["ID"]);
            Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            SysName = DbUtils.GetStringValue(dt.Rows[0]["sys_table_name"]);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>数据库中的表名</summary>
        public string SysName { get; private set; }
    }
}
