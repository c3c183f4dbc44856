/*
 * Reads an XML document posted in the request body and, depending on its OpeType element, saves,
 * updates, deletes, lists, fetches or changes the public flag of page-setting schemes, then writes
 * one plain-text result as the entire response. The logged-in user's owner ID is looked up first
 * and used as the owner key when schemes are created or listed. Scheme rows go through
 * PageSetSchema, while LedgerSetup keeps the matching default-scheme record in step on update,
 * delete and savedefault. For save, update and delete, an empty response means no error code came
 * back, and a non-empty one is a localized error message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.BehaviorLibrary.Ledger
{
    /// <summary>
    /// Ldg5IEPageSave 的摘要说明。
    /// </summary>
    public class Ldg5IEPageSave : Page
    {
        #region Web 窗体设计器生成的代码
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
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            string strReturn = "";
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external entity and DTD references in the posted XML are not
            // fetched while the body is parsed.
            xmldoc.XmlResolver = null;
            // The whole request body must be one well-formed XML document, or Load throws before
            // any response text is written.
            xmldoc.Load(Request.InputStream);
            XmlElement ELRoot = xmldoc.DocumentElement;

            // If the OpeType element is missing, the indexer returns null and reading InnerText
            // throws. The same holds for every child element a case reads below.
            string strOpeType = xmldoc.DocumentElement["OpeType"].InnerText;

            PageSetSchema pstSchema = new PageSetSchema();
            LedgerSetup _ledgersetup = new LedgerSetup();

            // 取登录人信息；
            string strUserName = WebUtils.GetCurrentUserName();
            User tltUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUserName);
            // The key is the ID of the user's owner record, not the login name. The save and
            // getschemalist cases store and filter schemes by it.
            string strUserId = tltUser.Owner.ID.ToString();

            // Starts at 1 so that any result other than 0 or 2 produces no message. The setpublic
            // and cancelpublic cases store their result here but never report it.
            int intInfo = 1;
            switch (strOpeType)
            {
                case "save":
                    // Single quotes in the name and both XML payloads are doubled before being
                    // passed on, but the URL is passed unchanged. A result of 0 is reported as a
                    // statement failure and 2 as a duplicate scheme name.
                    intInfo = pstSchema.SaveSchema(strUserId, xmldoc.DocumentElement["URL"].InnerText, xmldoc.DocumentElement["Name"].InnerText.Replace("'", "''"), xmldoc.DocumentElement["XmlMain"].InnerText.Replace("'", "''"), xmldoc.DocumentElement["XmlElse"].InnerText.Replace("'", "''"));
                    if (intInfo == 0)
                    {
                        strReturn = HRResource.GetResource("SQL语句执行失败！", "009020053796");
                    }
                    if (intInfo == 2)
                    {
                        strReturn = HRResource.GetResource("方案名称重复！", "009020053795");
                    }
                    break;
                case "update":
                    intInfo = pstSchema.UpdateScheme(xmldoc.DocumentElement["ItemID"].InnerText, xmldoc.DocumentElement["URL"].InnerText, xmldoc.DocumentElement["Name"].InnerText.Replace("'", "''"), xmldoc.DocumentElement["XmlMain"].InnerText.Replace("'", "''"), xmldoc.DocumentElement["XmlElse"].InnerText.Replace("'", "''"));
                    // The default-scheme record is refreshed with the raw XmlElse text whatever
                    // UpdateScheme returned, so it runs even when the update reported 0 or 2.
                    _ledgersetup.SaveDefaultSchema(xmldoc.DocumentElement["XmlElse"].InnerText, xmldoc.DocumentElement["ItemID"].InnerText);
                    if (intInfo == 0)
                    {
                        strReturn = HRResource.GetResource("SQL语句执行失败！", "009020053796");
                    }
                    if (intInfo == 2)
                    {
                        strReturn = HRResource.GetResource("命名重复，该方案名称已经存在。", "009020053797");
                    }
                    break;
                case "delete":
                    intInfo = pstSchema.DeleteSchema(xmldoc.DocumentElement["ItemID"].InnerText);
                    // The public default record for the item is removed even when DeleteSchema
                    // returns 0.
                    _ledgersetup.DeletePublicDefaultSchema(xmldoc.DocumentElement["ItemID"].InnerText);
                    if (intInfo == 0)
                    {
                        strReturn = HRResource.GetResource("SQL语句执行错误，删除方案失败！", "009020053798");
                    }

                    break;
                case "savedefault":
                    // The response is "True" or "False" according to whether the default record
                    // was inserted. The scheme is rewritten only after a successful insert.
                    bool blAdd = _ledgersetup.InsertDefaultSchema(strUserId, xmldoc.DocumentElement["URL"].InnerText, xmldoc.DocumentElement["XmlElse"].InnerText, xmldoc.DocumentElement["ItemID"].InnerText);
                    if (blAdd == true)
                    {
                        // Unlike the update case, the values here are passed without doubling
                        // single quotes.
                        intInfo = pstSchema.UpdateScheme(xmldoc.DocumentElement["ItemID"].InnerText, xmldoc.DocumentElement["URL"].InnerText, xmldoc.DocumentElement["Name"].InnerText, xmldoc.DocumentElement["XmlMain"].InnerText, xmldoc.DocumentElement["XmlElse"].InnerText);
                        _ledgersetup.SaveDefaultSchema(xmldoc.DocumentElement["XmlElse"].InnerText, xmldoc.DocumentElement["ItemID"].InnerText);
                        strReturn = "True";
                    }
                    else
                    {
                        strReturn = "False";
                    }
                    break;
                case "getschemalist":
                    DataTable tblSchema = pstSchema.GetSchemas(strUserId, xmldoc.DocumentElement["URL"].InnerText);
                    for (int i = 0; i < tblSchema.Rows.Count; i++)
                    {
                        // FIsAll is compared as text in both capitalisations and emitted as 1 or
                        // 0.
                        if (tblSchema.Rows[i]["FIsAll"].ToString().Equals("True") || tblSchema.Rows[i]["FIsAll"].ToString().Equals("true"))
                        {
                            // Fields are separated by "~~", name and value by "||", and rows are
                            // ended by "^^". For example, two rows give
                            // "FItemID||7~~FName||A~~FIsAll||1^^FItemID||8~~FName||B~~FIsAll||0^^"
                            // before trimming.
                            strReturn = strReturn + "FItemID||" + tblSchema.Rows[i]["FItemID"].ToString() + "~~FName||" + tblSchema.Rows[i]["FName"].ToString() + "~~FIsAll||1^^";
                        }
                        else
                        {
                            strReturn = strReturn + "FItemID||" + tblSchema.Rows[i]["FItemID"].ToString() + "~~FName||" + tblSchema.Rows[i]["FName"].ToString() + "~~FIsAll||0^^";
                        }
                    }
                    if (strReturn.Length > 0)
                    {
                      // Drops the final "^^" of the last row. With no rows the response stays
                      // empty and nothing is trimmed.
                      strReturn = strReturn.Substring(0, strReturn.Length - 2);
                    }

                    break;

                case "GetSchemeByID":
                    // The scheme text from GetSchemeByID is returned as the response unchanged.
                    strReturn = pstSchema.GetSchemeByID(xmldoc.DocumentElement["ItemID"].InnerText);
                    break;
                case "setpublic":
                    intInfo = pstSchema.SetPublicSchema(xmldoc.DocumentElement["ItemID"].InnerText);
                    break;
                case "cancelpublic":
                    intInfo = pstSchema.CancelPublicSchema(xmldoc.DocumentElement["ItemID"].InnerText);
                    break;
            }
            // Clear discards any page output already buffered, and End stops the page, so the body
            // holds only strReturn.
            Response.Clear();
            Response.Write(strReturn);
            Response.End();
        }
    }
}
