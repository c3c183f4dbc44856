/*
 * Lists the warning rules named by the comma-separated GUIDs in the DeleteItemsID request
 * parameter inside a delete confirmation dialog, and deletes them when the dialog's delete button
 * is clicked. On first load each ID is resolved to a rule so its name can be shown. On the delete
 * postback the "source" parameter decides whether custom rule records or the rules themselves are
 * deleted. A failure sends the user to an error page, and the dialog window is closed at the end.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;


namespace HrWebUIV92.MessageCenter
{
    /// <summary>
    /// 删除预警规则
    /// </summary>
    public class PreviseRuleDrop : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Shared dialog control that supplies the question text, the item list literal, the delete
        /// button event, the error redirect and the window close.
        /// </summary>
        protected HrWebUIV92.UserControls.DeleteDialogBox deleteDialogBox1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(PreviseRuleDrop));
            // Runs on every request, including postbacks, so the question text is set each time
            // the page loads.
            deleteDialogBox1.ltQuestionInfo.Text = HRResource.GetResource("你真的要删除下列预警规则吗？", "009020036522");
            if (!IsPostBack)
            {
                // A missing or empty ID list makes the first load fail with an exception.
                if (Request.Params["DeleteItemsID"] == null || Request.Params["DeleteItemsID"] == "")
                    throw new Exception("DeleteItemsID is Null ");

                string currentDeleteItem = Request.Params["DeleteItemsID"];
                // For example "id1,,id2" splits into three parts, and the empty middle part is
                // skipped below.
                string[] deleteItemIDs = currentDeleteItem.Split(Convert.ToChar(","));
                foreach (string deleteID in deleteItemIDs)
                {
                    if (deleteID != null && deleteID != string.Empty)
                    {
                        //得到预警规则
                        PreviseRule report = PreviseRule.GetPreviseRule(new Guid(deleteID));
                        // A comma goes only before the second and later names, so rules A and B
                        // show as "A,B".
                        if (deleteDialogBox1.ltDeleteItemInfo.Text != "")
                            deleteDialogBox1.ltDeleteItemInfo.Text += ",";
                        // Rule names are HTML-encoded because the literal renders its text as
                        // markup.
                        deleteDialogBox1.ltDeleteItemInfo.Text += HttpUtility.HtmlEncode(report.Name);
                    }

                }

            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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
            this.deleteDialogBox1.DeleteButtonClick += new EventHandler(this.DeleteData);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteData(object sender, System.EventArgs e)
        {
            string currentDeleteItem;
            string[] deleteItemIDs;
            bool custom = false;
            // Only the exact value "previsecustomrule" selects custom deletion; a missing or
            // different value deletes the rules themselves.
            if (this.Page.Request["source"] != null && this.Page.Request["source"].ToString() == "previsecustomrule")
            {
                custom = true;
            }
            try
            {
                currentDeleteItem = Request.Params["DeleteItemsID"];
                deleteItemIDs = currentDeleteItem.Split(Convert.ToChar(","));
                if (custom)
                {
                    foreach (string deleteID in deleteItemIDs)
                    {
                        if (deleteID != null && deleteID != string.Empty)
                        {
                            // The custom record is found by its rule ID, so the same rule GUIDs
                            // drive both branches.
                            PreviseRuleCustom d = PreviseRuleCustom.GetRuleCustomByRuleID(new Guid(deleteID));
                            d.Delete();
                        }

                    }
                }
                else
                {
                    foreach (string deleteID in deleteItemIDs)
                    {


                        if (deleteID != null && deleteID != string.Empty)
                        {
                            PreviseRule d = PreviseRule.GetPreviseRule(new Guid(deleteID));
                            d.Delete();
                        }

                    }
                }



            }
            catch (Exception ex)
            {
                // A bad GUID or a failed lookup or delete lands here, after any earlier IDs have
                // already been deleted.
                deleteDialogBox1.RedirecErrorPage(HRResource.GetResource("删除预警规则失败！", "009020036523"), ex.Message.ToString());
            }
            // Runs after success and also after the error path.
            deleteDialogBox1.WindowClose();
        }


    }


}
