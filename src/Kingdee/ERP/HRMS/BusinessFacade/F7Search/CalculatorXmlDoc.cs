/*
 * Builds XML lists of the items a formula calculator can use. GetXmlDoc turns the displayed fields
 * of an F7 query into Item elements under a Calculator root. GetEmployeeIndueCalculatorXmlDoc
 * reuses the employee list, renames its type, and appends JobLevel elements for the job of a
 * position.
 */
using System;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 计算器（公式编辑）可用的项目：&lt;Calculator type="类型"&gt;&lt;Item table="" field="" name="" showName="" valueType=""/&gt;…&lt;/Calculator&gt;，
    /// 项目为该类型F7的显示字段；职员转正的计算器另有所在职位的职务的各职级&lt;JobLevel id="" name=""/&gt;。
    /// </summary>
    public class CalculatorXmlDoc
    {
        /// <summary>类型（F7类型）的计算器项目；不是F7类型时没有项目</summary>
        public XmlDocument GetXmlDoc(string calculatorType)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Calculator");
            // A null type still yields a root, with an empty type attribute.
            root.SetAttribute("type", calculatorType ?? string.Empty);
            doc.AppendChild(root);
            F7Query query = F7Manager.Instance.GetF7Search(calculatorType) as F7Query;
            // F7Item, which GetF7Search returns for unregistered types, is skipped, so code tables
            // give a root with no items.
            if (query != null && !(query is F7Item))
            {
                foreach (F7Field f in query.Fields)
                {
                    // Data-only fields have no ShowName and are left out, e.g. the employee list's
                    // hidden PositionID.
                    if (f.ShowName == null)
                    {
                        continue;
                    }
                    XmlElement item = doc.CreateElement("Item");
                    item.SetAttribute("table", f.Table);
                    item.SetAttribute("field", f.Field);
                    item.SetAttribute("name", f.FieldName);
                    item.SetAttribute("showName", f.ShowName);
                    item.SetAttribute("valueType", f.ValueType);
                    root.AppendChild(item);
                }
            }
            return doc;
        }

        /// <summary>职员转正的计算器：职员的项目与职位（为空时没有）的职务的各职级</summary>
        public XmlDocument GetEmployeeIndueCalculatorXmlDoc(Guid positionId)
        {
            XmlDocument doc = GetXmlDoc("employee");
            // Overwrites the type that GetXmlDoc set to employee, so the result is recognised as
            // the indue calculator.
            doc.DocumentElement.SetAttribute("type", "EmployeeIndueCalculator");
            DataTable dt;
            // Levels come from the job of the given position, ordered by name; a position ID that
            // matches nothing adds no JobLevel elements.
            DbUtils.RunSelectCommand("SELECT l.ID, l.Name FROM ORG_JobLevel l JOIN ORG_Position p ON p.JobID = l.JobID WHERE p.ID = @position ORDER BY l.Name",
                out dt, DbUtils.MakeGuidInParam("position", positionId));
            foreach (DataRow row in dt.Rows)
            {
                XmlElement level = doc.CreateElement("JobLevel");
                level.SetAttribute("id", row["ID"].ToString());
                level.SetAttribute("name", DbUtils.GetStringValue(row["Name"]));
                doc.DocumentElement.AppendChild(level);
            }
            return doc;
        }
    }
}
