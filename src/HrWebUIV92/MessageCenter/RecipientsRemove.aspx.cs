/*
 * Confirms and carries out the deletion of message recipients in a dialog. On the first load, the
 * ID list posted in hdParam is kept in view state, and the matching recipient names are shown in
 * the dialog. When the dialog's delete button is clicked on postback, DeleteData removes the
 * stored IDs, sets hdPageReturnValue to "ok" and closes the window. On any other request the
 * return value stays "cancel".
 */
using System;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;


namespace HrWebUIV92.MessageCenter
{
    public class RecipientsRemove : Kingdee.HR.Base.KDBasePage
    {
        #region 窗体的控件声明
        protected HrWebUIV92.UserControls.DeleteDialogBox deleteDialogBox1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdPageReturnValue;
        #endregion

        /// <summary>
        /// View state carries the IDs across the postback that the delete button causes, because
        /// hdParam is only read on the first load. An unset value reads as an empty string.
        /// </summary>
        protected string IDList
        {
            get
            {
                return (string)(ViewState["IDList"] ?? string.Empty);
            }
            set
            {
                ViewState["IDList"] = value;
            }
        }

        #region 事件处理
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Set to "cancel" on every request. Only DeleteData, which as a postback event handler
            // runs after Page_Load, replaces it with "ok".
            hdPageReturnValue.Value = "cancel";

            if (!IsPostBack)
            {
                //加载资源文件
                deleteDialogBox1.ltQuestionInfo.Text = HRResource.GetResource("你真的要删除下列收件人吗？", "009020053746");
                string idList = Request.Form["hdParam"];
                IDList = idList;
                if (string.IsNullOrEmpty(idList))
                {
                    deleteDialogBox1.ltDeleteItemInfo.Text = string.Empty;
                    return;
                }

                DataTable dt = RecipientList.GetRecipient(idList);
                StringBuilder sbfChecker = new StringBuilder();
                foreach (DataRow dr in dt.Rows)
                {
                    // Each name is HTML-encoded before display and followed by ", ".
                    sbfChecker.AppendFormat("{0}, ",Server.HtmlEncode(dr["RecipientName"].ToString()));
                }

                //仅删除分隔符
                if (sbfChecker.Length > 0)
                {
                    // Drops the trailing two characters; for example, "A, B, " becomes "A, B".
                    deleteDialogBox1.ltDeleteItemInfo.Text = sbfChecker.ToString(0, sbfChecker.Length-2);
                }
                else
                {
                    deleteDialogBox1.ltDeleteItemInfo.Text = string.Empty;
                }
            }
        }
        #endregion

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
            deleteDialogBox1.DeleteButtonClick += new EventHandler(DeleteData);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Handles the dialog's delete button. An exception from DeleteRecipient is passed to
        /// RedirecErrorPage together with a localized failure title and the exception message.
        /// </summary>
        private void DeleteData(object sender, System.EventArgs e)
        {
            try
            {
              RecipientList.DeleteRecipient(IDList);
            }
            catch (Exception er)
            {
                deleteDialogBox1.RedirecErrorPage(HRResource.GetResource("删除收件人失败！", "009020053747"), er.Message.ToString());
            }
            hdPageReturnValue.Value = "ok";
            deleteDialogBox1.WindowClose();
        }
    }
}
