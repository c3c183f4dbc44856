using System.Text;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 由方案内容（见SchemaFactory）得出SQL的各部分
    /// </summary>
    public class SchemaConvert
    {
        /// <summary>显示字段：表.字段 AS [显示名]，以逗号分隔</summary>
        public static string GetSqlSelect(XmlDocument schema)
        {
            StringBuilder sql = new StringBuilder();
            foreach (XmlElement field in schema.SelectNodes("//Schema/Select/Field"))
            {
                if (sql.Length > 0)
                {
                    sql.Append(",");
                }
                sql.Append(field.GetAttribute("tableName")).Append(".").Append(field.GetAttribute("sysName"))
                    .Append(" AS [").Append(field.GetAttribute("showName")).Append("]");
            }
            return sql.ToString();
        }

        /// <summary>条件</summary>
        public static string GetSqlWhere(XmlDocument schema)
        {
            XmlNode where = schema.SelectSingleNode("//Schema/Where");
            return where == null ? string.Empty : where.InnerText;
        }

        /// <summary>排序：表.字段 方向，以逗号分隔</summary>
        public static string GetSqlOrder(XmlDocument schema)
        {
            StringBuilder sql = new StringBuilder();
            foreach (XmlElement field in schema.SelectNodes("//Schema/Order/Field"))
            {
                if (sql.Length > 0)
                {
                    sql.Append(",");
                }
                sql.Append(field.GetAttribute("tableName")).Append(".").Append(field.GetAttribute("sysName"));
                if (field.GetAttribute("sort").Length > 0)
                {
                    sql.Append(" ").Append(field.GetAttribute("sort"));
                }
            }
            return sql.ToString();
        }
    }
}
