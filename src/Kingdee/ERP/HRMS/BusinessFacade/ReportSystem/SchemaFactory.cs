using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案内容的构建。方案内容为
    /// &lt;Schema&gt;&lt;Select&gt;字段&lt;/Select&gt;&lt;From&gt;表&lt;/From&gt;&lt;Where&gt;条件SQL&lt;/Where&gt;
    /// &lt;Order&gt;字段&lt;/Order&gt;&lt;Advance&gt;高级条件&lt;/Advance&gt;&lt;StatMode&gt;统计方式&lt;/StatMode&gt;&lt;/Schema&gt;，
    /// 字段为&lt;Field tableName="" sysName="" showName="" sort=""/&gt;。
    /// </summary>
    public class SchemaFactory
    {
        public static readonly SchemaFactory Instance = new SchemaFactory();

        /// <summary>
        /// 由过滤页的各部分构建方案内容：显示字段、来源表、排序字段为XML片段，条件、高级条件、统计方式为文本。
        /// 最后两个参数调用处都给空串，不入方案。
        /// </summary>
        public XmlDocument CreateSchemaContent(string projectXml, string fromXml, string condition, string sortXml,
            string highLevel, string statMode, string reserved1, string reserved2)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Schema");
            doc.AppendChild(root);
            AppendPart(root, "Select").InnerXml = projectXml ?? string.Empty;
            AppendPart(root, "From").InnerXml = fromXml ?? string.Empty;
            AppendPart(root, "Where").InnerText = condition ?? string.Empty;
            AppendPart(root, "Order").InnerXml = sortXml ?? string.Empty;
            AppendPart(root, "Advance").InnerText = highLevel ?? string.Empty;
            AppendPart(root, "StatMode").InnerText = statMode ?? string.Empty;
            return doc;
        }

        private static XmlElement AppendPart(XmlElement root, string name)
        {
            XmlElement part = root.OwnerDocument.CreateElement(name);
            root.AppendChild(part);
            return part;
        }

        /// <summary>
        /// F7收藏夹的方案内容：同CreateSchemaContent，但高级条件为XML片段（searchType、conditionField、conditionFieldValue、conditionInParam）
        /// </summary>
        public XmlDocument CreateSchemaContentForF7SearchFavorites(string projectXml, string fromXml, string condition, string sortXml,
            string highLevelXml, string statMode, string reserved1, string reserved2)
        {
            XmlDocument doc = CreateSchemaContent(projectXml, fromXml, condition, sortXml, string.Empty, statMode, reserved1, reserved2);
            doc.SelectSingleNode("/Schema/Advance").InnerXml = highLevelXml ?? string.Empty;
            return doc;
        }
    }
}
