/*
 * F7 query over a code table chosen by name at run time. Setting TableName clears the cached
 * column list; the next read of Columns queries information_schema and rebuilds the fields, key,
 * FROM clause and sort order that the inherited searches use. A table that does not exist yields
 * no columns, so the definition has no fields and every search returns an empty table. GetXmlDoc
 * defers to a registered F7 type with the same name.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 基础资料代码表的F7（类型"fitem"）：表名TableName（查询中别名为HR_Base_Item），字段为该表的各列，主键为FItemID（没有时为第一列），
    /// 按DisplayFieldName（没有该列时按FNumber或主键）排列；表不存在时没有字段、查询没有结果。
    /// 代码表的树（F7Tree）取其各项：FItemID、FNumber、FName、FName_CHT、FName_EN、FLevel、FParentID。
    /// </summary>
    public class F7Item : F7Query
    {
        /// <summary>代码表在查询中的别名：F7树的节点所带的字段为HR_Base_Item.FNumber</summary>
        private const string Alias = "HR_Base_Item";

        private string tableName;
        /// <summary>
        /// Null until Columns loads it.
        /// </summary>
        private List<string> columns;

        public F7Item()
        {
            Type = "fitem";
            PrimaryKeyField = "FItemID";
        }

        /// <summary>F7所选数据的表名（F7类型）</summary>
        public string TableName
        {
            get { return tableName; }
            set
            {
                tableName = value;
                columns = null;
            }
        }

        /// <summary>选中时带回的显示字段（列名）</summary>
        public string DisplayFieldName { get; set; }

        /// <summary>表的各列（表不存在时没有）；按表的列设置查询</summary>
        private List<string> Columns
        {
            get
            {
                if (columns == null)
                {
                    columns = new List<string>();
                    DataTable dt;
                    // Matches only a table whose catalog name is the lower-cased input; a null
                    // TableName is sent as an empty string and finds nothing.
                    DbUtils.RunSelectCommand("SELECT column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = lower(@table)"
                        + " ORDER BY ordinal_position", out dt, DbUtils.MakeVarCharInParam("table", tableName ?? string.Empty, 100));
                    List<F7Field> fields = new List<F7Field>();
                    foreach (DataRow row in dt.Rows)
                    {
                        string column = row["column_name"].ToString();
                        columns.Add(column);
                        fields.Add(F7Field.Text(Alias, column, column, column));
                    }
                    Fields = fields.ToArray();
                    // The key is FItemID when present, otherwise the first column: columns (code,
                    // name) give code. A table with no columns falls back to fitemid, which the
                    // next line maps back to FItemID.
                    string key = Has("FItemID") ? "fitemid" : columns.Count > 0 ? columns[0] : "fitemid";
                    PrimaryKeyField = key == "fitemid" ? "FItemID" : key;
                    KeyExpression = Alias + "." + key;
                    From = tableName + " " + Alias;
                    // Sorts by DisplayFieldName if the table has that column, else FNumber, else
                    // the key. It is read only when the cache is built, so a later change takes
                    // effect only after TableName is set again.
                    string order = Has(DisplayFieldName) ? DisplayFieldName : Has("FNumber") ? "FNumber" : key;
                    OrderBy = Alias + "." + order;
                }
                return columns;
            }
        }

        private bool Has(string column)
        {
            // Valid only once columns exists. A null name never matches, and the name is
            // lower-cased, so FNumber and fnumber both match.
            return column != null && columns.Contains(column.ToLower());
        }

        /// <summary>
        /// F7的定义（格式见F7Query）：登记的F7类型（F7Manager）为其定义，否则为代码表TableName的各列
        /// </summary>
        public override XmlDocument GetXmlDoc()
        {
            // A registered type named like the table takes precedence; a null tableName finds
            // none.
            F7Query kind = F7Manager.Instance.GetKind(tableName);
            if (kind != null)
            {
                return kind.GetXmlDoc();
            }
            return Columns.Count == 0 ? CreateXmlDoc(new F7Field[0]) : CreateXmlDoc(Fields);
        }

        public override DataTable GetSearchResult(string field, string value, XmlNode f7Doc, string[] ranges, string paramSql, string compare)
        {
            // Reading Columns first sets the query parts before the base search runs.
            return Columns.Count == 0 ? new DataTable() : base.GetSearchResult(field, value, f7Doc, ranges, paramSql, compare);
        }

        public override DataTable GetAdvSearchResult(string[] conditionFields, string conditionSql, XmlNode f7Doc, string[] ranges, string paramSql)
        {
            return Columns.Count == 0 ? new DataTable() : base.GetAdvSearchResult(conditionFields, conditionSql, f7Doc, ranges, paramSql);
        }

        public override DataTable GetLastSearchResult(string conditionSql, XmlNode f7Doc, string[] ranges)
        {
            return Columns.Count == 0 ? new DataTable() : base.GetLastSearchResult(conditionSql, f7Doc, ranges);
        }

        /// <summary>代码表的各项（FItemID、FNumber、FName、FName_CHT、FName_EN、FLevel、FParentID），表不存在时为null</summary>
        public DataTable GetItemListByTableName(string table)
        {
            TableName = table;
            if (Columns.Count == 0)
            {
                return null;
            }
            DataTable dt;
            // Only the table's existence is checked beforehand; this select needs all seven listed
            // columns to be present.
            DbUtils.RunSelectCommand("SELECT FItemID, FNumber, FName, FName_CHT, FName_EN, FLevel, FParentID FROM " + tableName + " ORDER BY FNumber", out dt);
            return dt;
        }
    }
}
