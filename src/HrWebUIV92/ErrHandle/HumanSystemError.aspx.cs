/*
 * Shows an error page. It takes the detailed message from the session key HumanSystemError,
 * displays it once and then clears it. Button captions and messages are localized through
 * CurrentCultureInfo, which prefers a culture stored in view state, then the currentlanguage
 * request value, then the default culture. A linkName of doredployinfo, in any letter case, sets
 * isLink.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using System.Globalization;

namespace HrWebUIV92.ErrHandle
{
	/// <summary>
	/// HumanSystemError 的摘要说明。
	/// </summary>
	public class HumanSystemError : System.Web.UI.Page
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgHightLevel;
        protected System.Web.UI.WebControls.Label normalMsg;
        protected System.Web.UI.WebControls.Label advanceMsg;
	    protected bool isLink;

		public HumanSystemError()
		{
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}

		#region Web 窗体设计器生成的代码
		private void Page_Init(object sender, System.EventArgs e)
		{
			InitializeComponent();
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Runs on every request, including postbacks, so the captions set without a culture in
            // InitializeComponent are always replaced by the culture-aware ones.
            GetImageText();
			if (!IsPostBack)
			{
				// The session entry is cleared right after it is read, so a refresh or a later
				// error page does not show the same error again.
				if(Session["HumanSystemError"] != null && Session["HumanSystemError"].ToString() != string.Empty)
				{
					this.advanceMsg.Text = Session["HumanSystemError"].ToString();
					//在读完错误之后应该立即销毁上一次的错误队列
					Session["HumanSystemError"] = null;
				}
                // Matching is case-insensitive, so DoRedployInfo also sets isLink; any other value
                // or a missing value leaves it false.
                if (this.Request["linkName"] != null && this.Request["linkName"].ToString() != string.Empty && this.Request["linkName"].ToString().ToLower() == "doredployinfo")
                {
                    isLink = true;
                }
			}
            
		}

        protected void GetImageText()
        {
            this.imgSure.Text = HRResource.GetResource("确定", "009020033598", this.CurrentCultureInfo);
            this.imgHightLevel.Text = HRResource.GetResource("高级>>", "009020034986", this.CurrentCultureInfo);
        }

        /// <summary>
        /// The ids 1010001 and 1010002 both give the workflow link text, 457638 gives the detailed
        /// error text in the current culture, and any other id gives an empty string.
        /// </summary>
        protected string GetMessage(string msgId)
        {
            string ret = "";
            switch (msgId)
            {
                case "1010001":
                    ret = HRResource.GetResource("查看相关的工作流业务", "009020057892");
                    break;
                case "1010002":
                    {
                        ret = HRResource.GetResource("查看相关的工作流业务", "009020057892");
                        break;
                    }
                case "457638":
                    ret = HRResource.GetResource("详细错误", "009020036630", this.CurrentCultureInfo);
                    break;
            }
            return ret;
        }
        protected System.Globalization.CultureInfo CurrentCultureInfo
        {
            get
            {
                // The getter never writes into view state, so without the setter the culture is
                // worked out again on each read. A currentlanguage value that is not a valid
                // culture name makes the CultureInfo constructor throw.
                System.Globalization.CultureInfo ci = this.ViewState["cultureInfo"] as System.Globalization.CultureInfo;
                if (ci == null)
                {
                    if (this.Request["currentlanguage"] == null)
                    {
                        ci = Kingdee.ERP.HRMS.Common.HRResource.GetCultureInfo();
                    }
                    else
                    {

                        ci = new CultureInfo(this.Request["currentlanguage"]);
                    }
                }
                return ci;
            }
            set
            {
                this.ViewState["cultureInfo"] = value;
            }
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgSure.Text = HRResource.GetResource("确定", "009020033598");
            this.imgHightLevel.Text = HRResource.GetResource("高级>>", "009020034986");
        }
	}
}
