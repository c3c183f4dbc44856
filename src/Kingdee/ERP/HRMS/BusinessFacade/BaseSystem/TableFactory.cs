using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 信息表目录（HRMS_Tables、HRMS_Fields）的查询
    /// </summary>
    public class TableFactory
    {
        /// <summary>信息表的字段（按顺序）：id、Name、SysName、dataType（SQL Server类型名）、RefFieldID（引用的字段，没有时为空）</summary>
        public DataTable GetTableFields(Guid tableId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS id, Name, sys_field_name_ AS SysName, DataType AS dataType, RefFieldID FROM HRMS_Fields"
                + " WHERE TableID = @id ORDER BY Sequence_, Name", out dt, DbUtils.MakeGuidInParam("id", tableId));
            return dt;
        }
    }
}
