/*
 * Describes an information table from the HRMS_Tables directory, reading its fields from
 * HRMS_Fields and its data from the database table named by SysName. Instances come either from
 * the ID constructor, which throws for an unknown ID, or from GetTableList, which uses the private
 * constructor and the shared Load. Fields queries the database on every access. The lookup helpers
 * each call it once and scan the result in order, so the first match by sequence and then name
 * wins.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 信息表（表目录HRMS_Tables，其字段见HRMS_Fields）：数据在SysName所指的数据库表中
    /// </summary>
    [Serializable]
    public class Table
    {
        /// <summary>
        /// The trailing space lets callers append a WHERE clause directly.
        /// </summary>
        private const string SelectSql = "SELECT ID, Name, sys_table_name FROM HRMS_Tables ";

        private Table()
        {
        }

        /// <summary>按ID取信息表；没有这个表时抛出异常</summary>
        public Table(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("信息表不存在：" + id);
            }
            Load(dt.Rows[0]);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>数据库中的表名</summary>
        public string SysName { get; private set; }

        /// <summary>全部字段（按顺序）</summary>
        public TableFieldCollection Fields
        {
            get
            {
                DataTable dt;
                // Ties in Sequence_ are broken by Name, so the order is stable from call to call.
                DbUtils.RunSelectCommand(TableField.SelectSql + "WHERE TableID = @id ORDER BY Sequence_, Name", out dt, DbUtils.MakeGuidInParam("id", ID));
                TableFieldCollection fields = new TableFieldCollection();
                foreach (DataRow row in dt.Rows)
                {
                    fields.Add(TableField.FromRow(row));
                }
                return fields;
            }
        }

        /// <summary>该分类的字段</summary>
        public TableFieldCollection GetFields(TableFieldCategory category)
        {
            TableFieldCollection fields = new TableFieldCollection();
            foreach (TableField field in Fields)
            {
                // Matched on the category name string, not on the category object.
                if (field.CategoryName == category.Name)
                {
                    fields.Add(field);
                }
            }
            return fields;
        }

        /// <summary>按显示名取字段，没有时为null</summary>
        public TableField GetField(string name)
        {
            foreach (TableField field in Fields)
            {
                if (field.Name == name)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>按列名（不分大小写）取字段，没有时为null</summary>
        public TableField GetFieldBySysName(string sysName)
        {
            foreach (TableField field in Fields)
            {
                // "FNAME" matches a column stored as "FName"; GetField, by contrast, compares
                // display names case-sensitively.
                if (string.Equals(field.SysName, sysName, StringComparison.OrdinalIgnoreCase))
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>表中该字段为该值的各行</summary>
        public DataTable GetData(FieldValue value)
        {
            DataTable dt;
            // The parameter's type comes from FieldValue.MakeParam, based on the runtime type of
            // value.Value.
            DbUtils.RunSelectCommand("SELECT * FROM " + SysName + " WHERE " + value.Field.SysName + " = @value", out dt, FieldValue.MakeParam("value", value.Value));
            return dt;
        }

        /// <summary>该类别（如Human.Employee）的信息表</summary>
        public static TableCollection GetTableList(string category)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE Category = @category ORDER BY Name", out dt, DbUtils.MakeNVarCharInParam("category", category, 100));
            TableCollection tables = new TableCollection();
            foreach (DataRow row in dt.Rows)
            {
                // Built through the private constructor, so no extra query is made per row; Load
                // fills it from the list query's own columns.
                Table table = new Table();
                table.Load(row);
                tables.Add(table);
            }
            return tables;
        }

        private void Load(DataRow row)
        {
            ID = DbUtils.GetGuidValue(row["ID"]);
            Name = DbUtils.GetStringValue(row["Name"]);
            // Trimmed so that surrounding spaces in the stored name never reach the SQL built from
            // SysName.
            SysName = DbUtils.GetStringValue(row["sys_table_name"]).Trim();
        }
    }
}
