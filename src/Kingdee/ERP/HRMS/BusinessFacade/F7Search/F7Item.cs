using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// F7（选择框）的取数项目：按表名给出可作条件、可显示的字段
    /// </summary>
    public class F7Item
    {
        /// <summary>F7所选数据的表名</summary>
        public string TableName { get; set; }

        /// <summary>
        /// F7的定义：&lt;ReportList&gt;&lt;Report currentInfo="当前语言"&gt;&lt;Condition&gt;字段&lt;/Condition&gt;&lt;Project&gt;字段&lt;/Project&gt;&lt;/Report&gt;&lt;/ReportList&gt;，
        /// 字段为该表的各列（&lt;Field tableName="" sysName="" showName=""/&gt;；表不存在时没有字段）
        /// </summary>
        public XmlDocument GetXmlDoc()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = lower(@table)"
                + " ORDER BY ordinal_position", out dt, DbUtils.MakeVarCharInParam("table", TableName ?? string.Empty, 100));
            string[][] fields = new string[dt.Rows.Count][];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string column = dt.Rows[i]["column_name"].ToString();
                fields[i] = new string[] { column, column };
            }
            return CreateXmlDoc(TableName, fields);
        }

        /// <summary>由表名与（列名, 显示名）构建F7的定义，条件与显示用同样的字段</summary>
        internal static XmlDocument CreateXmlDoc(string tableName, string[][] fields)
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
                foreach (string[] f in fields)
                {
                    XmlElement field = doc.CreateElement("Field");
                    field.SetAttribute("tableName", tableName);
                    field.SetAttribute("sysName", f[0]);
                    field.SetAttribute("showName", f[1]);
                    element.AppendChild(field);
                }
            }
            return doc;
        }
    }
}
