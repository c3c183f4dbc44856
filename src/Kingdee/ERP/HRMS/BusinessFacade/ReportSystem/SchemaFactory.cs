using System;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案的建立。方案内容（Schema XML）：
    /// &lt;Schema&gt;&lt;Select/&gt;&lt;From/&gt;&lt;Where/&gt;&lt;Order/&gt;&lt;Advance/&gt;&lt;StatMode/&gt;&lt;Group/&gt;&lt;Having/&gt;&lt;/Schema&gt;，
    /// Select、Where、Order下为Field元素（tableName、sysName、showName，以及sort、left、compare、value、right、logic、valueType），
    /// From为报表定义的FromTable内容（JoinTable元素）。条件编辑器给出的显示项目、条件、排序为Variable元素
    /// （table、field、fieldName，排序另有sort，条件另有left、compare、value、right、last、valueType）。
    /// </summary>
    public class SchemaFactory
    {
        private static readonly SchemaFactory instance = new SchemaFactory();

        private SchemaFactory()
        {
        }

        public static SchemaFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取方案</summary>
        public ISchema CreateSchema(Guid id)
        {
            return new FilterSchema(id);
        }

        /// <summary>
        /// 由条件编辑器的显示项目、条件、排序（Variable元素）与报表定义的FromTable内容、高级条件、统计方式建立方案内容
        /// </summary>
        public XmlDocument CreateSchemaContent(string select, string from, string where, string sort, string advance, string statMode, string group, string having)
        {
            XmlDocument doc = NewContent();
            AddFields(doc, "Select", select);
            SetXmlOrText(Append(doc, "From"), from);
            AddFields(doc, "Where", where);
            AddFields(doc, "Order", sort);
            SetXmlOrText(Append(doc, "Advance"), advance);
            SetXmlOrText(Append(doc, "StatMode"), statMode);
            Append(doc, "Group").InnerText = group ?? string.Empty;
            Append(doc, "Having").InnerText = having ?? string.Empty;
            return doc;
        }

        private static XmlDocument NewContent()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Schema/>");
            return doc;
        }

        private static XmlElement Append(XmlDocument doc, string name)
        {
            XmlElement element = doc.CreateElement(name);
            doc.DocumentElement.AppendChild(element);
            return element;
        }

        /// <summary>合式的XML片段作为子节点，否则作为文本</summary>
        private static void SetXmlOrText(XmlElement element, string value)
        {
            value = value ?? string.Empty;
            try
            {
                element.InnerXml = value;
            }
            catch (XmlException)
            {
                element.InnerText = value;
            }
        }

        /// <summary>Variable元素改为Field元素</summary>
        private static void AddFields(XmlDocument doc, string name, string variables)
        {
            XmlElement parent = Append(doc, name);
            if (variables == null || variables.Trim().Length == 0)
            {
                return;
            }
            XmlDocument source = new XmlDocument();
            source.LoadXml("<root>" + variables + "</root>");
            foreach (XmlNode node in source.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                XmlElement field = doc.CreateElement("Field");
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "table":
                            field.SetAttribute("tableName", attribute.Value);
                            break;
                        case "field":
                            field.SetAttribute("sysName", attribute.Value);
                            break;
                        case "fieldName":
                            field.SetAttribute("showName", attribute.Value);
                            break;
                        case "last":
                            field.SetAttribute("logic", attribute.Value);
                            break;
                        default:
                            field.SetAttribute(attribute.Name, attribute.Value);
                            break;
                    }
                }
                parent.AppendChild(field);
            }
        }
    }
}
