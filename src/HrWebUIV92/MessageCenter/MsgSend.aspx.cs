/*
 * Sends an internal message from the current user to each employee chosen on the page, then shows
 * a success alert and closes the pop-up window. The click handler reads the recipient list from a
 * hidden field. It copies mail and SMS settings from NoticeSettings into static fields on Message,
 * then calls Message.SendMessageForSingle once for each recipient. Window_Close writes script into
 * a literal, and Page_Load clears that literal on every request.
 */
namespace HrWebUIV92.MessageCenter
{
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using System;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class MsgSend : KDBasePage
    {
        protected KDErpButton btn_sure_1;
        protected KDErpButton btn_cancel_1;
        protected System.Web.UI.WebControls.TextBox txtInnerUser;
        protected System.Web.UI.WebControls.TextBox txtContent;
        protected System.Web.UI.WebControls.TextBox txtTitle;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdInnerUserString;

        /// <summary>
        /// Backed by ViewState so it survives postbacks; returns an empty string when nothing has
        /// been stored yet.
        /// </summary>
        protected string _rangCodes
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return this.ViewState["RangesCode"].ToString();
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            string innerUserString = this.hdInnerUserString.Value;
            string subject = this.txtTitle.Text;
            string body = this.txtContent.Text;
            Guid currentUserid = WebUtils.CurrentUser.ID;
            // These are static members of Message, so they are refreshed from NoticeSettings on
            // every send, before the first SendMessageForSingle call reads them.
            Message.m_stmp = NoticeSettings.SMTPADDRESS;
            Message.m_account = NoticeSettings.SMTP_Account;
            Message.m_password = NoticeSettings.SMTP_Password;
            Message.m_authenType = NoticeSettings.SMTP_AuthenType;
            Message.m_sendemai = NoticeSettings.IsSendEmail;
            Message.m_sendsms = NoticeSettings.IsSendSms;
            Message.m_adminEmail = NoticeSettings.AdminEmail;
            // An empty hidden field sends nothing, but execution still reaches Window_Close, so
            // the success alert appears anyway.
            if (innerUserString.Length > 0)
            {
                // Entries are separated by ';'. Empty pieces, such as the one after a trailing
                // ';', are skipped by the length check below.
                string[] strArray = innerUserString.Split(new char[] { ';' });
                foreach (string str4 in strArray)
                {
                    if (str4.Length >= 1)
                    {
                        // Only the first piece before "#`" is used. It must parse as an employee
                        // Guid, so an entry like "<guid>#`..." sends one message to that
                        // employee's user ID.
                        string[] strArray2 = Regex.Split(str4, @"#`");
                        // If the first piece is not a valid Guid, the Guid constructor throws, and
                        // the remaining recipients and the closing script are skipped.
                        Employee emplyee = new Employee(new Guid(strArray2[0]));
                        Message.SendMessageForSingle(emplyee.userID, currentUserid, subject, body);
                    }
                }
            }
            this.Window_Close();
        }

        private void InitializeComponent()
        {
            this.btn_sure_1.Click += new EventHandler(this.btnSend_Click);
            this.Load += new EventHandler(this.Page_Load);
            this.btn_sure_1.Text = HRResource.GetResource("发送", "009020036168");
            this.btn_cancel_1.Text = HRResource.GetResource("取消", "009020033877");
        }

        private void Page_Load(object sender, EventArgs e)
        {
            base.PrepareResources(typeof(MsgSend));
            // Clearing the literal here keeps an earlier alert from rendering again. Load runs
            // before the button's Click event, so Window_Close can still set the script during a
            // send postback.
            this.ltscript.Text = "";
        }

        private void Window_Close()
        {
            this.ltscript.Text = "alert('" + HRResource.GetResource("信息发送成功！", "009020036301") + "');window.close();";
        }
    }
}
