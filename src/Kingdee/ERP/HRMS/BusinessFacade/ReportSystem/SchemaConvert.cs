using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 由方案内容（Schema XML，见SchemaFactory）得出SQL的各部分。表名、字段名不是标识符的项，
    /// 以及不认识的比较符，略去不用；条件值作为字符串常量（数值型为数字）写入。
    /// </summary>
    public class SchemaConvert
    {
        private static readonly Regex Identifier = new Regex(@"^\w+$");

        private static string Column(XmlNode field)
        {
            XmlAttribute table = field.Attributes["tableName"];
            XmlAttribute sysName = field.Attributes["sysName"];
            if (table == null || sysName == null || !Identifier.IsMatch(table.Value) || !Identifier.IsMatch(sysName.Value))
            {
                return null;
            }
            return table.Value + "." + sysName.Value;
        }

        private static string Attribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? string.Empty : attribute.Value;
        }

        /// <summary>显示项目：表.字段 AS [显示名], ...</summary>
        public static string GetSqlSelect(XmlDocument content)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlNode field in content.SelectNodes("//Schema/Select/Field"))
            {
                string column = Column(field);
                if (column == null)
                {
                    continue;
                }
                string showName = Attribute(field, "showName").Replace("[", "").Replace("]", "");
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(column);
                if (showName.Length > 0)
                {
                    sb.Append(" AS [").Append(showName).Append("]");
                }
            }
            return sb.ToString();
        }

        /// <summary>条件：各项为 左括号 表.字段 比较符 值 右括号，以前一项的logic（AND/OR，缺省AND）连接</summary>
        public static string GetSqlWhere(XmlDocument content)
        {
            StringBuilder sb = new StringBuilder();
            string logic = null;
            foreach (XmlNode field in content.SelectNodes("//Schema/Where/Field"))
            {
                string column = Column(field);
                string compare = Attribute(field, "compare").Trim().ToLower();
                if (compare == "!=")
                {
                    compare = "<>";
                }
                if (column == null || !(compare == "=" || compare == "<>" || compare == ">" || compare == "<" || compare == ">="
                    || compare == "<=" || compare == "like" || compare == "not like"))
                {
                    continue;
                }
                string value = Attribute(field, "value");
                string literal;
                decimal number;
                if (compare.EndsWith("like"))
                {
                    literal = Quote("%" + value + "%");
                }
                else if (Attribute(field, "valueType") == "Num" && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                {
                    literal = number.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    literal = Quote(value);
                }
                if (logic != null)
                {
                    sb.Append(" ").Append(logic).Append(" ");
                }
                sb.Append(Only(Attribute(field, "left"), '(')).Append(column).Append(" ").Append(compare.ToUpper()).Append(" ").Append(literal)
                    .Append(Only(Attribute(field, "right"), ')'));
                logic = Attribute(field, "logic").Trim().ToUpper() == "OR" ? "OR" : "AND";
            }
            return sb.ToString();
        }

        private static string Quote(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        private static string Only(string value, char c)
        {
            return new string(c, value.Trim().Length - value.Trim().Replace(c.ToString(), "").Length);
        }

        /// <summary>排序：表.字段 ASC|DESC, ...</summary>
        public static string GetSqlOrder(XmlDocument content)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlNode field in content.SelectNodes("//Schema/Order/Field"))
            {
                string column = Column(field);
                if (column == null)
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(column).Append(Attribute(field, "sort").Trim().ToUpper() == "DESC" ? " DESC" : " ASC");
            }
            return sb.ToString();
        }
    }
}
