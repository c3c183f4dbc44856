/*
 * On every load, checks the current user's permission for a fixed function GUID. When the check
 * fails, it writes script into ltscript that sends the browser to the error page, passing the
 * URL-encoded message in ErrorText.
 */
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
namespace HrWebUIV92.WorkflowExcute
{
	public class BizMainInfoList : KDBasePage
	{
		protected System.Web.UI.WebControls.Literal ltscript;
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(BizMainInfoList));
			if (!WebUtils.ValidatePermission(new System.Guid("60036620-0F1B-4090-8112-47940DF3052D")))
			{
				string strUrl = "../ErrHandle/ErrorInfoNoBanner.aspx?ErrorText=";
				strUrl += base.Server.UrlEncode(Kingdee.ERP.HRMS.Common.HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
				this.ltscript.Text = "location.href = \"" + strUrl + "\";";
			}
		}
		protected override void OnInit(System.EventArgs e)
		{
			this.InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
