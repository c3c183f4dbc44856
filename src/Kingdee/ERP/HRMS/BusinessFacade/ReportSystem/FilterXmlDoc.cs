using System;
using System.IO;
using System.Web;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表（查询）类型的条件定义：站点XML文件夹中的“类型名.xml”，
    /// ReportList/Report[@currentInfo=语言]下有Condition、Sort、Project、HighLevel、StatisticMode与From/FromTable。
    /// </summary>
    public class FilterXmlDoc
    {
        /// <summary>报表类型的条件定义；没有该类型的定义文件时抛出异常</summary>
        public XmlDocument GetXmlDoc(string reportType, string userAccount)
        {
            string name = Path.GetFileName(reportType ?? string.Empty);
            string path = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, "XML"), name + ".xml");
            if (name.Length == 0 || !File.Exists(path))
            {
                throw new Exception("No filter definition for the report type " + reportType);
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            return doc;
        }
    }
}
