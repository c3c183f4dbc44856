/*
 * Describes one field from the HRMS_Fields directory and loads its table and reference targets by
 * ID when asked. FromRow is the single builder, used by GetTableField and by Table.Fields, and the
 * only place the private ID fields are set. Table, RefField and RefDisplayField each run a fresh
 * query on every access instead of caching.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 信息表的字段（字段目录HRMS_Fields）。引用字段（RefFieldID）的值为另一表中该字段的值，显示其RefShowFieldID字段。
    /// </summary>
    [Serializable]
    public class TableField
    {
        /// <summary>
        /// Internal so that Table can reuse the same column list when loading fields; the trailing
        /// space lets a WHERE clause follow.
        /// </summary>
        internal const string SelectSql = "SELECT ID, TableID, Name, sys_field_name_, DataType, RefFieldID, RefShowFieldID, InputType, Category FROM HRMS_Fields ";

        private Guid tableId;
        private Guid refFieldId;
        private Guid refShowFieldId;

        public Guid ID { get; private set; }

        /// <summary>显示名</summary>
        public string Name { get; private set; }

        /// <summary>数据库中的列名</summary>
        public string SysName { get; private set; }

        public SqlDbType DataType { get; private set; }

        public InputControlType InputControlType { get; private set; }

        /// <summary>所属字段分类的名称</summary>
        internal string CategoryName { get; private set; }

        /// <summary>所属的表</summary>
        public Table Table
        {
            get { return new Table(tableId); }
        }

        /// <summary>引用的字段，没有时为null</summary>
        public TableField RefField
        {
            // Guid.Empty marks a field with no reference; any other ID is looked up and can still
            // give null if that field row is gone.
            get { return refFieldId == Guid.Empty ? null : GetTableField(refFieldId); }
        }

        /// <summary>引用时显示的字段，没有时为null</summary>
        public TableField RefDisplayField
        {
            get { return refShowFieldId == Guid.Empty ? null : GetTableField(refShowFieldId); }
        }

        /// <summary>按ID取字段，没有时为null</summary>
        public static TableField GetTableField(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            return dt.Rows.Count == 0 ? null : FromRow(dt.Rows[0]);
        }

        internal static TableField FromRow(DataRow row)
        {
            TableField field = new TableField();
            field.ID = DbUtils.GetGuidValue(row["ID"]);
            field.tableId = DbUtils.GetGuidValue(row["TableID"]);
            field.Name = DbUtils.GetStringValue(row["Name"]);
            field.SysName = DbUtils.GetStringValue(row["sys_field_name_"]).Trim();
            SqlDbType dataType;
            // The stored type name is matched to SqlDbType ignoring case, so "int" becomes Int; an
            // unknown or empty name falls back to NVarChar.
            field.DataType = Enum.TryParse(DbUtils.GetStringValue(row["DataType"]).Trim(), true, out dataType) ? dataType : SqlDbType.NVarChar;
            InputControlType inputType;
            // Besides the enum names, a numeric string such as "1" also parses, giving the hidden
            // kind; anything unparseable becomes the text box.
            field.InputControlType = Enum.TryParse(DbUtils.GetStringValue(row["InputType"]).Trim(), out inputType) ? inputType : InputControlType.文本框;
            field.refFieldId = DbUtils.GetGuidValue(row["RefFieldID"]);
            field.refShowFieldId = DbUtils.GetGuidValue(row["RefShowFieldID"]);
            field.CategoryName = DbUtils.GetStringValue(row["Category"]);
            return field;
        }
    }
}
