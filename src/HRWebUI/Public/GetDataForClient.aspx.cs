/*
 * Answers small script requests from browser pages. Page_Load reads the "source" request value,
 * calls the matching private handler, and writes that handler's string as the whole response body.
 * The handlers check and update filter-schema folders, save, move, update and delete schemas,
 * return calculator XML, and decide whether the current user may view an employee. Four handlers
 * (SaveSchemaItem, UpdateItem, UpdateSchemaItem and CheckEmployeeRight) load an XML document from
 * the request body. Results are plain strings such as "true", "false", digit codes, empty text or
 * error messages, and the calling script interprets them.
 */
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.HR.Base;
using System;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using System.Xml;

namespace HRWebUI.Public
{
    public class GetDataForClient : KDBasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(GetDataForClient));
            // A missing or unrecognised source leaves this empty, so the client receives an empty
            // body.
            string result = "";
            switch (Request["source"])
            {
                case "CheckItemData": //返回检查文件夹名是否重复结果
                    result = CheckItemData();
                    break;
                case "SaveSchemaItem"://保存方案，数据为xml
                    result = SaveSchemaItem();
                    break;
                case "UpdateItem":
                    result = UpdateItem();
                    break;
                case "DeleteItem":
                    result = DeleteItem();
                    break;
                case "UpdateSchema":
                    result = UpdateSchema();
                    break;
                case "DeleteSchema":
                    result = DeleteSchema();
                    break;
                case "UpdateSchemaItem":
                    result = UpdateSchemaItem();
                    break;
                case "GetCalCaculatorXml":
                    result = GetCalCaculatorXml();
                    break;
                case "CheckEmployeeRight":
                    result = CheckEmployeeRight();
                    break;
            }

            // Clearing drops any buffered page markup so the body holds only the result, and End
            // stops the rest of the page from rendering.
            Response.Clear();
            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// 创建方案内容
        /// </summary>
        /// <param name="xmlDoc"></param>
        private System.Xml.XmlDocument CreateSchemaContent(System.Xml.XmlDocument xmlDoc)
        {
            // Each lookup uses "//", so it takes the first matching element anywhere in the posted
            // document; a missing element yields null and throws here.
            string searchType = xmlDoc.SelectSingleNode("//searchType").OuterXml;
            string conditionField = xmlDoc.SelectSingleNode("//conditionField").OuterXml;
            string conditionFieldValue = xmlDoc.SelectSingleNode("//conditionFieldValue").OuterXml;
            string conditionInParam = xmlDoc.SelectSingleNode("//conditionInParam").OuterXml;
            string conditionSql = xmlDoc.SelectSingleNode("//conditionSql").InnerText;
            // OuterXml keeps the element tags, so conditionValue is the four elements joined as
            // XML text, e.g. "<searchType>..</searchType><conditionField>..</conditionField>...",
            // while conditionSql holds only the element's text.
            string conditionValue = searchType + conditionField + conditionFieldValue + conditionInParam;
            // Only the condition SQL and the joined condition XML are passed; every other argument
            // is an empty string.
            System.Xml.XmlDocument contentXmlDoc = SchemaFactory.Instance.CreateSchemaContentForF7SearchFavorites("", "", conditionSql, "", conditionValue, "", "", "");
            return contentXmlDoc;
        }

        /// <summary>
        /// 保存方案
        /// </summary>
        /// <returns></returns>
        private string SaveSchemaItem()
        {
            Guid UserID = WebUtils.CurrentUser.ID;
            string FName = Request["FName"];
            string FItemID = Request["FItemID"];
            string FItemClassKey = Request["FItemClassKey"];
            string searchType = Request["searchType"];

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, the loader does not fetch external resources that the posted XML
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(Request.InputStream);
            if (xmlDoc.InnerXml.Trim() == "")
            {
                return "false";
            }
            // conditionFields must be a direct child of root, unlike the condition parts that
            // CreateSchemaContent finds anywhere in the document.
            string ConditionFields = xmlDoc.SelectSingleNode("root/conditionFields").InnerText;
            System.Xml.XmlDocument contentXmlDoc = CreateSchemaContent(xmlDoc);
            string Content = contentXmlDoc.InnerXml;

            //保存方案内容;
            Guid schemaID = Guid.NewGuid();
            // The schema is stored under a freshly generated id for the current user before the
            // folder value is examined.
            FilterSchema.CreateSchema(schemaID, UserID, FName, FItemClassKey, false, false, false, Content, ConditionFields, "", "");

            //设置文件夹的使用状态;
            if (FItemID != null && FItemID != string.Empty)
            {
                // "root" (any letter case) means the top level, so the schema is saved without
                // being linked to a folder.
                if (FItemID.ToLower() != "root")
                {
                    // FItemID must parse as a GUID; otherwise the constructor throws after the
                    // schema has already been created.
                    FItem.RefItem(new Guid(FItemID), Guid.Empty, schemaID);
                }
                return "true";
            }
            else
            {
                return "false";
            }
        }

        /// <summary>
        /// 方案的文件夹是否存在相应的名存在
        /// </summary>
        /// <returns></returns>
        private string CheckItemData()
        {
            string FName = Request["FName"];
            string FNumber = Request["FNumber"];
            string FItemClassKey = Request["FItemClassKey"];
            string oldItemName = "";
            string oldItemNumber = "";
            // An absent or empty old name or number is normalised to "" before the duplicate
            // check.
            if (Request["oldItemName"] != null && Request["oldItemName"] != string.Empty)
                oldItemName = Request["oldItemName"];
            if (Request["oldItemNumber"] != null && Request["oldItemNumber"] != string.Empty)
                oldItemNumber = Request["oldItemNumber"];
            // The user is resolved from the authenticated identity name here, whereas
            // SaveSchemaItem uses WebUtils.CurrentUser.
            Guid UserID = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(HttpContext.Current.User.Identity.Name).ID;
            // CheckData's string is returned as-is; UpdateItem treats only the exact text "true"
            // as a pass.
            string result = FItem.CheckData(FName, oldItemName, FNumber, oldItemNumber, UserID, FItemClassKey);
            return result;
        }

        private string UpdateItem()
        {
            string ItemID = Request["ItemID"];
            string FName = Request["FName"];
            string FNumber = Request["FNumber"];
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(Request.InputStream);
            if (xmlDoc.InnerXml.Trim() == "")
            {
                return "false";
            }
            // The remark comes from the XML body, while the folder name and number come from
            // request values.
            string FRemark = xmlDoc.SelectSingleNode("root/FRemark").InnerText;
            string result = "";

            //检查文件夹保存的数据的重复性;
            result = CheckItemData();
            if (result != "true")
            {
                return result;
            }

            //更新文件夹分类;
            result = F7SchemaManager.UpdateFolder(new Guid(ItemID), FName, FNumber, FRemark);

            return result;
        }

        private string DeleteItem()
        {
            // ItemID must be a GUID string; the manager's result string goes straight to the
            // client.
            string ItemID = Request["ItemID"];
            string result = F7SchemaManager.DeleteFolder(new Guid(ItemID));
            return result;
        }

        private string UpdateSchema()
        {
            string SchemaID = Request["SchemaID"];
            string schemaName = Request["schemaName"];
            string newItemID = Request["newItemID"];
            string OldItemID = Request["OldItemID"];
            string result = "true";
            // "root" maps to Guid.Empty before parsing. This comparison is case-sensitive, unlike
            // the ToLower check in SaveSchemaItem, so "Root" reaches the Guid constructor and
            // throws.
            if (newItemID == "root")
            {
                newItemID = Guid.Empty.ToString();
            }
            if (OldItemID == "root")
            {
                OldItemID = Guid.Empty.ToString();
            }
            result = F7SchemaManager.UpdateSchema(new Guid(newItemID), new Guid(OldItemID), new Guid(SchemaID), schemaName);
            return result;
        }
        private string DeleteSchema()
        {
            string SchemaID = Request["SchemaID"];
            string OldItemID = Request["OldItemID"];
            string result = "true";
            // The same "root" to Guid.Empty mapping used by UpdateSchema applies to the folder the
            // schema is removed from.
            if (OldItemID == "root")
            {
                OldItemID = Guid.Empty.ToString();
            }
            result = F7SchemaManager.DeleteSchema(new Guid(OldItemID), new Guid(SchemaID));
            return result;
        }
        private string UpdateSchemaItem()
        {
            // Any exception from parsing, lookup or the update becomes its message text. Success
            // returns an empty string, so an empty body means success here, unlike the
            // "true"/"false" handlers.
            try
            {
                string schemaID = Request["schemaID"];
                string FName = Request["FName"];
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(Request.InputStream);
                if (xmlDoc.InnerXml.Trim() == "")
                {
                    return "false";
                }
                string ConditionFields = xmlDoc.SelectSingleNode("root/conditionFields").InnerText;
                System.Xml.XmlDocument contentXmlDoc = CreateSchemaContent(xmlDoc);
                string Content = contentXmlDoc.InnerXml;

                FilterSchema.UpdateSchema(new Guid(schemaID), FName, false, false, false, Content, ConditionFields, "", "");
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message.ToString();
            }
        }
        private string GetCalCaculatorXml()
        {
            // Type selects the calculator; a missing Type makes the ToLower call below throw.
            string itemcaltype = Request["Type"];
            string PositionID = Request["PositionID"];
            Guid positionID = Guid.Empty;
            CalculatorXmlDoc calxml = new CalculatorXmlDoc();
            System.Xml.XmlDocument xmlDoc = null;
            // PositionID is optional; when it is absent or empty, Guid.Empty is passed to the
            // in-due calculator.
            if (PositionID != null && PositionID.Length > 0)
            {
                positionID = new Guid(PositionID);
            }
            // The comparison ignores case, e.g. "EmployeeInDueCalculator" matches; any other name
            // is passed unchanged to GetXmlDoc.
            if (itemcaltype.ToLower() == "employeeinduecalculator")
            {
                xmlDoc = calxml.GetEmployeeIndueCalculatorXmlDoc(positionID);
            }
            else
            {
                xmlDoc = calxml.GetXmlDoc(itemcaltype);
            }
            return xmlDoc.InnerXml;

        }

        /// <summary>
        /// Returns "3" when the body holds no employee id, "1" when the current user owns that
        /// employee record or holds a range covering the employee's unit, and otherwise "0".
        /// </summary>
        private string CheckEmployeeRight()
        {
            string EmployeeID = "";
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(Request.InputStream);
            // The id is the whole text of the root element, e.g. "<root>guid</root>"; text that is
            // not a GUID throws at the parse below.
            EmployeeID = xmlDoc.DocumentElement.InnerText;
            if (EmployeeID == "")
            {
                return "3";
            }
            Guid empId = new Guid(EmployeeID);
            //当前员工
            Employee curEmp = new Employee(empId);
            string userName = HttpContext.Current.User.Identity.Name;
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User curUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);

            //如果是员工自己
            if (curUser.Owner != null && curUser.Owner.ID == empId)
            {
                // The ownership check comes before any range lookup, so users can always see their
                // own record.
                return "1";
            }

            //判断能否查看本范围内的员工
            //具有本影响范围权限
            string[] strReportRange = null;

            // Ranges are fetched for a fixed permission id, and each range is treated as a prefix
            // of organisational unit codes.
            strReportRange = WebUtils.GetUserPermissionRanges(new Guid("D6388136-CC5E-43D9-B5A2-393FF0D2D10C"));
            string employeeCode = curEmp.OrganizationalUnit.Code;
            //遍历具有的报影响范围
            bool flag = false;
            foreach (string range1 in strReportRange)
            {
                // An ordinal prefix match: range "01.02" matches unit codes "01.02" and "01.02.05"
                // but not "01.03". Null and empty ranges are skipped, because an empty prefix
                // would match every unit.
                if (range1 != null && range1 != string.Empty && employeeCode.StartsWith(range1, StringComparison.Ordinal))
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
