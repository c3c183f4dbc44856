using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 一种F7的查询：从From（表及其连接）取数，主键为KeyExpression，固定条件Where，数据范围按RangeField（组织单元编码）。
    /// 结果的列为主键（列名PrimaryKeyField）、只取数的字段与F7定义（Project/Variable）的各字段：
    /// table.field AS fieldName，有refTable时为参照表refTable中refField等于该值的行的showField。
    /// F7定义（GetXmlDoc）为&lt;ReportList&gt;&lt;Report currentInfo="当前语言"&gt;&lt;Condition&gt;字段&lt;/Condition&gt;&lt;Project&gt;字段&lt;/Project&gt;&lt;/Report&gt;&lt;/ReportList&gt;，
    /// 字段为&lt;Variable table="" field="" fieldName="" showName="" valueType="" refTable="" refField="" showField="" columnWidth="" checked=""/&gt;。
    /// </summary>
    public class F7Query : IF7Manager
    {
        private static readonly Regex Identifier = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");
        private static readonly Regex QualifiedColumn = new Regex("^[A-Za-z_][A-Za-z0-9_]*\\.[A-Za-z_][A-Za-z0-9_]*$");
        private static readonly Regex LeadingAnd = new Regex("^and\\s", RegexOptions.IgnoreCase);

        protected F7Query()
        {
        }

        internal F7Query(string type, string keyExpression, string keyField, string from, string where, string rangeField, string orderBy, params F7Field[] fields)
        {
            Type = type;
            KeyExpression = keyExpression;
            PrimaryKeyField = keyField;
            From = from;
            Where = where;
            RangeField = rangeField;
            OrderBy = orderBy;
            Fields = fields;
            ParamMode = F7ParamMode.Sql;
        }

        public string Type { get; protected set; }

        public string PrimaryKeyField { get; protected set; }

        internal string KeyExpression { get; set; }

        internal string From { get; set; }

        internal string Where { get; set; }

        internal string RangeField { get; set; }

        internal string OrderBy { get; set; }

        internal F7Field[] Fields { get; set; }

        internal F7ParamMode ParamMode { get; set; }

        /// <summary>参数为类别ID或层次编码时所比较的列</summary>
        internal string ParamField { get; set; }

        /// <summary>设置附加参数的含义（类别ID或层次编码时比较的列）</summary>
        internal F7Query WithParam(F7ParamMode mode, string field)
        {
            ParamMode = mode;
            ParamField = field;
            return this;
        }

        /// <summary>F7定义：条件与显示字段为显示的各字段</summary>
        public virtual XmlDocument GetXmlDoc()
        {
            return CreateXmlDoc(Fields);
        }

        public virtual DataTable GetSearchResult(string field, string value, XmlNode f7Doc, string[] ranges, string paramSql, string compare)
        {
            StringBuilder where = new StringBuilder();
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            AddFieldCondition(where, parameters, field, value, compare);
            AddParam(where, parameters, paramSql);
            return Run(f7Doc, ranges, where, parameters);
        }

        public virtual DataTable GetAdvSearchResult(string[] conditionFields, string conditionSql, XmlNode f7Doc, string[] ranges, string paramSql)
        {
            StringBuilder where = new StringBuilder();
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            AddSql(where, conditionSql);
            AddParam(where, parameters, paramSql);
            return Run(f7Doc, ranges, where, parameters);
        }

        public virtual DataTable GetLastSearchResult(string conditionSql, XmlNode f7Doc, string[] ranges)
        {
            StringBuilder where = new StringBuilder();
            AddSql(where, conditionSql);
            return Run(f7Doc, ranges, where, new List<IDbDataParameter>());
        }

        /// <summary>执行查询：选择列由F7定义（没有时为本F7的字段）给出</summary>
        protected DataTable Run(XmlNode f7Doc, string[] ranges, StringBuilder where, List<IDbDataParameter> parameters)
        {
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(KeyExpression).Append(" AS \"").Append(PrimaryKeyField).Append("\"");
            List<string> names = new List<string>();
            names.Add(PrimaryKeyField.ToLower());
            foreach (F7Field f in Fields)
            {
                if (f.ShowName == null || f7Doc == null)
                {
                    AppendColumn(sql, names, f.Table, f.Field, f.FieldName, null, null, null);
                }
            }
            if (f7Doc != null)
            {
                foreach (XmlNode v in f7Doc.SelectNodes("Project/Variable"))
                {
                    AppendColumn(sql, names, Attribute(v, "table"), Attribute(v, "field"), Attribute(v, "fieldName"),
                        Attribute(v, "refTable"), Attribute(v, "refField"), Attribute(v, "showField"));
                }
            }
            sql.Append(" FROM ").Append(From).Append(" WHERE 1 = 1");
            if (!string.IsNullOrEmpty(Where))
            {
                sql.Append(" AND (").Append(Where).Append(")");
            }
            AddRanges(sql, parameters, ranges);
            sql.Append(where);
            if (!string.IsNullOrEmpty(OrderBy))
            {
                sql.Append(" ORDER BY ").Append(OrderBy);
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql.ToString(), out dt, parameters.ToArray());
            return dt;
        }

        private static string Attribute(XmlNode node, string name)
        {
            XmlAttribute a = node.Attributes[name];
            return a == null ? string.Empty : a.Value.Trim();
        }

        private static void AppendColumn(StringBuilder sql, List<string> names, string table, string field, string fieldName,
            string refTable, string refField, string showField)
        {
            if (!Identifier.IsMatch(table) || !Identifier.IsMatch(field) || !Identifier.IsMatch(fieldName) || names.Contains(fieldName.ToLower()))
            {
                return;
            }
            names.Add(fieldName.ToLower());
            sql.Append(", ");
            if (!string.IsNullOrEmpty(refTable) && Identifier.IsMatch(refTable) && Identifier.IsMatch(refField) && Identifier.IsMatch(showField))
            {
                sql.Append("(SELECT r.").Append(showField).Append(" FROM ").Append(refTable).Append(" r WHERE CAST(r.").Append(refField)
                    .Append(" AS varchar) = CAST(").Append(table).Append(".").Append(field).Append(" AS varchar) LIMIT 1)");
            }
            else
            {
                sql.Append(table).Append(".").Append(field);
            }
            sql.Append(" AS \"").Append(fieldName).Append("\"");
        }

        /// <summary>数据范围：RangeField以某个范围编码开头（范围为空时不限）</summary>
        private void AddRanges(StringBuilder sql, List<IDbDataParameter> parameters, string[] ranges)
        {
            if (string.IsNullOrEmpty(RangeField) || ranges == null || ranges.Length == 0)
            {
                return;
            }
            sql.Append(" AND (1 = 2");
            foreach (string range in ranges)
            {
                string name = "r" + parameters.Count;
                sql.Append(" OR ").Append(RangeField).Append(" LIKE @").Append(name);
                parameters.Add(DbUtils.MakeNVarCharInParam(name, EscapeLike(range.Trim()) + "%", 200));
            }
            sql.Append(")");
        }

        /// <summary>简单查询的条件：field不是“表.列”时不加条件</summary>
        private static void AddFieldCondition(StringBuilder where, List<IDbDataParameter> parameters, string field, string value, string compare)
        {
            if (field == null || value == null || !QualifiedColumn.IsMatch(field.Trim()))
            {
                return;
            }
            string column = "CAST(" + field.Trim() + " AS varchar)";
            string mode = (compare ?? string.Empty).Trim().ToLower();
            if (mode != "exact" && mode != "fuzzy")
            {
                string name = "v" + parameters.Count;
                where.Append(" AND ").Append(column).Append(" ILIKE @").Append(name);
                parameters.Add(DbUtils.MakeNVarCharInParam(name, EscapeLike(value) + "%", 400));
                return;
            }
            where.Append(" AND (1 = 2");
            foreach (string part in value.Split(new char[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = "v" + parameters.Count;
                if (mode == "exact")
                {
                    where.Append(" OR lower(").Append(column).Append(") = lower(@").Append(name).Append(")");
                    parameters.Add(DbUtils.MakeNVarCharInParam(name, part.Trim(), 400));
                }
                else
                {
                    where.Append(" OR ").Append(column).Append(" ILIKE @").Append(name);
                    parameters.Add(DbUtils.MakeNVarCharInParam(name, "%" + EscapeLike(part.Trim()) + "%", 400));
                }
            }
            where.Append(")");
        }

        /// <summary>附加参数：按ParamMode为条件SQL、类别ID（不是ID时不加条件）或层次编码</summary>
        private void AddParam(StringBuilder where, List<IDbDataParameter> parameters, string paramSql)
        {
            if (string.IsNullOrEmpty(paramSql) || paramSql.Trim().Length == 0)
            {
                return;
            }
            string value = paramSql.Trim();
            string name = "p" + parameters.Count;
            switch (ParamMode)
            {
                case F7ParamMode.Class:
                    Guid classId;
                    if (Guid.TryParse(value, out classId))
                    {
                        where.Append(" AND ").Append(ParamField).Append(" = @").Append(name);
                        parameters.Add(DbUtils.MakeGuidInParam(name, classId));
                    }
                    return;
                case F7ParamMode.Number:
                    where.Append(" AND (").Append(ParamField).Append(" = @").Append(name).Append(" OR ").Append(ParamField)
                        .Append(" LIKE @").Append(name).Append("s)");
                    parameters.Add(DbUtils.MakeNVarCharInParam(name, value, 200));
                    parameters.Add(DbUtils.MakeNVarCharInParam(name + "s", EscapeLike(value) + ".%", 200));
                    return;
            }
            AddSql(where, value);
        }

        /// <summary>加一段条件SQL（可以AND开头）</summary>
        private static void AddSql(StringBuilder where, string conditionSql)
        {
            string condition = (conditionSql ?? string.Empty).Trim();
            if (LeadingAnd.IsMatch(condition))
            {
                condition = condition.Substring(3).Trim();
            }
            if (condition.Length > 0)
            {
                where.Append(" AND (").Append(condition).Append(")");
            }
        }

        private static string EscapeLike(string value)
        {
            return value.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        /// <summary>由字段构建F7定义：条件与显示字段都为显示的字段（ShowName不为null）</summary>
        internal static XmlDocument CreateXmlDoc(IEnumerable<F7Field> fields)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement list = doc.CreateElement("ReportList");
            doc.AppendChild(list);
            XmlElement report = doc.CreateElement("Report");
            report.SetAttribute("currentInfo", HRResource.GetCultureInfo().Name);
            list.AppendChild(report);
            foreach (string part in new string[] { "Condition", "Project" })
            {
                XmlElement element = doc.CreateElement(part);
                report.AppendChild(element);
                foreach (F7Field f in fields)
                {
                    if (f.ShowName == null)
                    {
                        continue;
                    }
                    XmlElement v = doc.CreateElement("Variable");
                    v.SetAttribute("table", f.Table);
                    v.SetAttribute("field", f.Field);
                    v.SetAttribute("fieldName", f.FieldName);
                    v.SetAttribute("showName", f.ShowName);
                    v.SetAttribute("valueType", f.ValueType);
                    v.SetAttribute("refTable", string.Empty);
                    v.SetAttribute("refField", string.Empty);
                    v.SetAttribute("showField", string.Empty);
                    v.SetAttribute("columnWidth", string.Empty);
                    v.SetAttribute("checked", f.Checked ? "true" : "false");
                    element.AppendChild(v);
                }
            }
            return doc;
        }
    }
}
