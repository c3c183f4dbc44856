using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案内容（Schema XML，见SchemaFactory）的解析：高级条件、统计方式，以及（parseSql为true时）SQL。
    /// From中的JoinTable元素（文本为表名，key属性为关联字段，缺省EM_ID）第一个为主表，其余左连接到主表。
    /// </summary>
    public class SchemaContentParser
    {
        private static readonly Regex Identifier = new Regex(@"^\w+$");

        private readonly XmlDocument content;

        public SchemaContentParser(XmlDocument content, bool parseSql)
        {
            this.content = content;
            Advance = Node("Advance");
            StatMode = Node("StatMode");
            Sql = string.Empty;
            SqlWhere = string.Empty;
            if (parseSql)
            {
                Parse();
            }
        }

        /// <summary>高级条件节点（没有时为空节点）</summary>
        public XmlNode Advance { get; private set; }

        /// <summary>统计方式节点（没有时为空节点）</summary>
        public XmlNode StatMode { get; private set; }

        /// <summary>SELECT ... FROM ... [WHERE ...] [ORDER BY ...]</summary>
        public string Sql { get; private set; }

        public string SqlWhere { get; private set; }

        private XmlNode Node(string name)
        {
            return content.SelectSingleNode("//Schema/" + name) ?? content.CreateElement(name);
        }

        private void Parse()
        {
            SqlWhere = SchemaConvert.GetSqlWhere(content);
            string select = SchemaConvert.GetSqlSelect(content);
            string order = SchemaConvert.GetSqlOrder(content);
            StringBuilder from = new StringBuilder();
            XmlNodeList joinTables = content.SelectNodes("//Schema/From/JoinTable");
            if (joinTables.Count > 0)
            {
                string mainTable = joinTables[0].InnerText.Trim();
                from.Append(mainTable);
                for (int i = 1; i < joinTables.Count; i++)
                {
                    from = MakeJoinSql(joinTables[i], mainTable, joinTables[i].InnerText.Trim(), from);
                }
            }
            else
            {
                XmlNode fromNode = content.SelectSingleNode("//Schema/From");
                from.Append(fromNode == null ? string.Empty : fromNode.InnerText.Trim());
            }
            StringBuilder sql = new StringBuilder("SELECT ").Append(select.Length == 0 ? "*" : select).Append(" FROM ").Append(from);
            if (SqlWhere.Length > 0)
            {
                sql.Append(" WHERE ").Append(SqlWhere);
            }
            if (order.Length > 0)
            {
                sql.Append(" ORDER BY ").Append(order);
            }
            Sql = sql.ToString();
        }

        /// <summary>把表tableName以关联字段（joinTable的key属性，缺省EM_ID）左连接到mainTable</summary>
        public StringBuilder MakeJoinSql(XmlNode joinTable, string mainTable, string tableName, StringBuilder sqlJoin)
        {
            XmlAttribute keyAttribute = joinTable.Attributes == null ? null : joinTable.Attributes["key"];
            string key = keyAttribute == null || keyAttribute.Value.Trim().Length == 0 ? "EM_ID" : keyAttribute.Value.Trim();
            if (Identifier.IsMatch(tableName) && Identifier.IsMatch(mainTable) && Identifier.IsMatch(key))
            {
                sqlJoin.Append(" LEFT JOIN ").Append(tableName).Append(" ON ").Append(tableName).Append(".").Append(key)
                    .Append(" = ").Append(mainTable).Append(".").Append(key);
            }
            return sqlJoin;
        }
    }
}
