/*
 * Builds schema XmlDocuments from strings supplied by the condition editor or by F7 search
 * favourites, and reads and writes an employee's setting for showing the query wizard. Both
 * builders start from an empty Schema root and append Select, From, Where, Order, Advance,
 * StatMode, Group and Having in that order. Editor builds turn Variable elements into Field
 * elements through AddFields, while favourites keep Select, Where and Order as plain text.
 * SetXmlOrText keeps well-formed fragments as child nodes and otherwise stores the value as text.
 * One shared instance is exposed through Instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案的建立。方案内容（Schema XML）：
    /// &lt;Schema&gt;&lt;Select/&gt;&lt;From/&gt;&lt;Where/&gt;&lt;Order/&gt;&lt;Advance/&gt;&lt;StatMode/&gt;&lt;Group/&gt;&lt;Having/&gt;&lt;/Schema&gt;，
    /// Select、Where、Order下为Field元素（tableName、sysName、showName，以及sort、left、compare、value、right、logic、valueType），
    /// From为报表定义的FromTable内容（JoinTable元素）。Where也可以是SQL条件文本（没有Field元素）。条件编辑器给出的显示项目、条件、排序为Variable元素
    /// （table、field、fieldName，排序另有sort，条件另有left、compare、value、right、last、valueType）。
    /// </summary>
    public class SchemaFactory
    {
        /// <summary>
        /// Created once with the type; the private constructor leaves Instance as the only way to
        /// reach it.
        /// </summary>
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
            // Each call passes the ID to a new FilterSchema; no schema is cached here.
            return new FilterSchema(id);
        }

        /// <summary>
        /// 由条件编辑器的显示项目、条件、排序（Variable元素）与报表定义的FromTable内容、高级条件、统计方式建立方案内容
        /// </summary>
        public XmlDocument CreateSchemaContent(string select, string from, string where, string sort, string advance, string statMode, string group, string having)
        {
            XmlDocument doc = NewContent();
            AddFields(doc, "Select", select);
            // From and Advance may hold XML such as JoinTable elements, so they go through
            // SetXmlOrText. Group and Having are always stored as text.
            SetXmlOrText(Append(doc, "From"), from);
            // Where may be either Variable elements or plain SQL condition text; AddFields stores
            // the latter as text.
            AddFields(doc, "Where", where);
            AddFields(doc, "Order", sort);
            SetXmlOrText(Append(doc, "Advance"), advance);
            SetXmlOrText(Append(doc, "StatMode"), statMode);
            Append(doc, "Group").InnerText = group ?? string.Empty;
            Append(doc, "Having").InnerText = having ?? string.Empty;
            return doc;
        }

        /// <summary>
        /// F7搜索收藏的方案内容：Where为搜索的SQL条件（文本），Advance为搜索参数（XML元素）
        /// </summary>
        public XmlDocument CreateSchemaContentForF7SearchFavorites(string select, string from, string where, string sort, string advance, string statMode, string group, string having)
        {
            XmlDocument doc = NewContent();
            // Favourites keep Select, Where and Order as text. Because Where then has no Field
            // children, SchemaConvert.GetSqlWhere returns this text as the SQL condition.
            Append(doc, "Select").InnerText = select ?? string.Empty;
            SetXmlOrText(Append(doc, "From"), from);
            Append(doc, "Where").InnerText = where ?? string.Empty;
            Append(doc, "Order").InnerText = sort ?? string.Empty;
            SetXmlOrText(Append(doc, "Advance"), advance);
            Append(doc, "StatMode").InnerText = statMode ?? string.Empty;
            Append(doc, "Group").InnerText = group ?? string.Empty;
            Append(doc, "Having").InnerText = having ?? string.Empty;
            return doc;
        }

        private static XmlDocument NewContent()
        {
            XmlDocument doc = new XmlDocument();
            // Each build starts from a fresh document whose root is Schema, so Append can always
            // attach to DocumentElement.
            doc.LoadXml("<Schema/>");
            return doc;
        }

        private static XmlElement Append(XmlDocument doc, string name)
        {
            XmlElement element = doc.CreateElement(name);
            // Every element goes directly under the Schema root, so the order of the calls decides
            // the order of the children.
            doc.DocumentElement.AppendChild(element);
            return element;
        }

        /// <summary>合式的XML片段作为子节点，否则作为文本</summary>
        private static void SetXmlOrText(XmlElement element, string value)
        {
            // A null value becomes an empty element rather than an error.
            value = value ?? string.Empty;
            try
            {
                // Assigning InnerXml parses the value as a fragment. On XmlException the same
                // string is stored as escaped text instead, e.g. a < b becomes text rather than
                // failing the build.
                element.InnerXml = value;
            }
            catch (XmlException)
            {
                element.InnerText = value;
            }
        }

        /// <summary>Variable元素改为Field元素；不是元素的（如SQL条件文本）作为文本</summary>
        private static void AddFields(XmlDocument doc, string name, string variables)
        {
            XmlElement parent = Append(doc, name);
            // The parent element is appended before the empty check, so a null or blank input
            // still leaves an empty element in the schema.
            if (variables == null || variables.Trim().Length == 0)
            {
                return;
            }
            XmlDocument source = new XmlDocument();
            try
            {
                // Wrapping the input in a root element lets several sibling Variable elements
                // parse as one document; malformed input is kept as text.
                source.LoadXml("<root>" + variables + "</root>");
            }
            catch (XmlException)
            {
                parent.InnerText = variables;
                return;
            }
            // Input that parses but has no child element, such as plain SQL condition text, is
            // also kept as text.
            if (source.DocumentElement.SelectSingleNode("*") == null)
            {
                parent.InnerText = variables;
                return;
            }
            foreach (XmlNode node in source.DocumentElement.ChildNodes)
            {
                // Text, comments and other non-element nodes between the Variables are dropped.
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                XmlElement field = doc.CreateElement("Field");
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    // Editor attribute names are renamed to the schema ones: table becomes
                    // tableName, field becomes sysName, fieldName becomes showName and last
                    // becomes logic. Every other attribute, such as compare, value or sort, is
                    // copied unchanged. The element name of each Variable is not checked.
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

        #region 查询向导
        /// <summary>职员可用的方案（FilterSchema）</summary>
        public ArrayList GetSchemaListByEmployee(Guid employeeId, Guid userId)
        {
            // The availability filter SQL comes from FilterSchema and receives the user and emp
            // parameters; results are ordered by schema name.
            return FilterSchema.ToList(FilterSchema.Select("WHERE " + FilterSchema.AvailableCondition + " ORDER BY s.Name",
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeGuidInParam("emp", employeeId)));
        }

        /// <summary>职员是否每次进入都显示查询向导（没有设置时显示）</summary>
        public bool IsDisplaySchemaWizard(Employee employee)
        {
            object value = DbUtils.RunScalarCommand("SELECT IsDisplay FROM HR_RPT_WizardSetting WHERE EmployeeID = @emp",
                DbUtils.MakeGuidInParam("emp", employee.ID));
            // A null scalar, as when the employee has no setting row, counts as showing the
            // wizard.
            return value == null || DbUtils.GetBoolValue(value);
        }

        public void SetIsDisplay(Employee employee, bool isDisplay)
        {
            // Upserts on EmployeeID: the first call inserts, and later calls overwrite IsDisplay
            // on the same row. The same display parameter serves both the insert and the update.
            DbUtils.RunCommand("INSERT INTO HR_RPT_WizardSetting (EmployeeID, IsDisplay) VALUES (@emp, @display)"
                + " ON CONFLICT (EmployeeID) DO UPDATE SET IsDisplay = @display",
                DbUtils.MakeGuidInParam("emp", employee.ID), DbUtils.MakeIntInParam("display", isDisplay ? 1 : 0));
        }
        #endregion
    }
}
