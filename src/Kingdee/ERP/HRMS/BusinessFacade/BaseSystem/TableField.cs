using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 表的字段（表HRMS_Fields）：显示名Name，字段名sys_field_name_，数据类型DataType（SQL类型名，如nvarchar、datetime），
    /// 所属表TableID；引用字段RefFieldID（本字段的值为另一表该字段的值）与其显示字段RefShowFieldID
    /// </summary>
    [Serializable]
    public class TableField
    {
        private Guid tableId;
        private Guid refFieldId;
        private Guid refShowFieldId;

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        public string SysName { get; private set; }

        public SqlDbType DataType { get; private set; }

        /// <summary>所属的表</summary>
        public Table Table
        {
            get { return Table.GetTable(tableId); }
        }

        /// <summary>引用的字段，不引用时为null</summary>
        public TableField RefField
        {
            get { return refFieldId == Guid.Empty ? null : GetTableField(refFieldId); }
        }

        /// <summary>引用的表中显示的字段，不引用时为null</summary>
        public TableField RefDisplayField
        {
            get { return refShowFieldId == Guid.Empty ? null : GetTableField(refShowFieldId); }
        }

        /// <summary>按ID取字段，没有时为null</summary>
        public static TableField GetTableField(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, sys_field_name_, DataType, TableID, RefFieldID, RefShowFieldID FROM HRMS_Fields WHERE ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            TableField field = new TableField();
            field.ID = DbUtils.GetGuidValue(row["ID"]);
            field.Name = DbUtils.GetStringValue(row["Name"]);
            field.SysName = DbUtils.GetStringValue(row["sys_field_name_"]);
            field.DataType = (SqlDbType)Enum.Parse(typeof(SqlDbType), DbUtils.GetStringValue(row["DataType"]), true);
            field.tableId = DbUtils.GetGuidValue(row["TableID"]);
            field.refFieldId = DbUtils.GetGuidValue(row["RefFieldID"]);
            field.refShowFieldId = DbUtils.GetGuidValue(row["RefShowFieldID"]);
            return field;
        }
    }
}
