/*
 * Finds and loads a report type's filter definition file from the XML folder under the application
 * root, and records an optional exam type and scheme.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表（查询）类型的条件定义：站点XML文件夹中的“类型名.xml”，
    /// ReportList/Report[@currentInfo=语言]下有Condition、Sort、Project、HighLevel、StatisticMode与From/FromTable。
    /// 考核评分报表（examType 0绩效考核，1效能考核）取同一定义，记下考核类型与方案。
    /// </summary>
    public class FilterXmlDoc
    {
        public FilterXmlDoc()
        {
            // -1 marks an instance that is not tied to an exam type.
            ExamType = -1;
        }

        public FilterXmlDoc(int examType, Guid schemaId)
        {
            ExamType = examType;
            SchemaId = schemaId;
        }

        public int ExamType { get; private set; }

        public Guid SchemaId { get; private set; }

        /// <summary>报表类型的条件定义；没有该类型的定义文件时抛出异常</summary>
        public XmlDocument GetXmlDoc(string reportType, string userAccount)
        {
            // GetFileName keeps only the last path segment, so the file is always looked up
            // directly inside the XML folder. For example, a/b yields b.xml.
            string name = Path.GetFileName(reportType ?? string.Empty);
            string path = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, "XML"), name + ".xml");
            if (name.Length == 0 || !File.Exists(path))
            {
                throw new Exception("No filter definition for the report type " + reportType);
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(path);
            return doc;
        }
    }
}
