/*
 * Backs a dialog that edits one saved function shortcut. Page_Load reads the name, URL and code
 * passed in the query. The update link's click handler takes the edited values from hidden fields,
 * saves them through UpdateUserFunction, and emits script that records the result in m_dictReturn
 * and closes the window.
 */
namespace HrWebUIV92.Public
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.BusinessFacade.Library;
	using Kingdee.Web.UI.WebControls;
	using Kingdee.ERP.Web.UI.WebControls;
	using Kingdee.ERP.HRMS.Common;

	public partial class MyK3ShortcutUpdate : KDBasePage
	{
		public MyK3ShortcutUpdate()
		{
		}		
		protected string m_name;
		protected string m_url;
		protected string m_code;
		protected LinkButton lbUpdate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFNameValue;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFCode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFIcon;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUrl;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdItemId;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected KDErpButton imgBtnSure ;
		protected KDErpButton imgBtnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(MyK3ShortcutUpdate));
			// Cleared on every request so the closing script from an earlier postback is not sent
			// again.
			this.ltscript.Text = "";
			m_name =Server.UrlDecode(Request.QueryString["Name"]);
			m_url = Server.UrlDecode(Request.QueryString["Url"]);
			// The literal text "null" in Code means no code and becomes an empty string; Name and
			// Url are URL-decoded, while Code is taken as is.
			if (Request.QueryString["Code"] == "null")
			{
				m_code = "";
			}
			else
			{
				m_code = Request.QueryString["Code"];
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
			this.lbUpdate.Click += new System.EventHandler(this.lbUpdate_onclick);
			this.Load += new System.EventHandler(this.Page_Load);
			imgBtnSure.Text = HRResource.GetResource("确定","009020033598");//确定
			imgBtnCancel.Text = HRResource.GetResource("取消","009020033877");//取消	
		}
		#endregion

		private void lbUpdate_onclick(object sender,System.EventArgs e)
		{
			string itemId = this.hdItemId.Value;
			string fname = this.hdFNameValue.Value; 
			string fcode = this.hdFCode.Value; 
			string ficon = this.hdFIcon.Value; 
			string url   = this.hdUrl.Value;
			// Returns without writing any script, leaving the dialog open, when the item ID or the
			// name is empty.
			if (itemId == "" || fname == "" || fname == null)
			{
				return;
			}
				
			string fname1 = Server.UrlDecode(fname);
		    string url1 =Server.UrlDecode(url);
			// The Guid constructor throws on a malformed ID; Guid.Empty is rejected like a missing
			// ID.
			Guid itemid = new System.Guid(itemId);
			if (itemid == System.Guid.Empty)
			{
				return;
			}
			// Name and URL arrive URL-encoded and are decoded above; code and icon are passed
			// unchanged.
			if (MyK3Function.UpdateUserFunction(itemid,fname1,fcode,ficon,url1))
			{
				this.ltscript.Text = "m_dictReturn=true;window.close();";
			}
			else
			{
				this.ltscript.Text = "m_dictReturn=false;alert('"+HRResource.GetResource("修改功能失败！","009020035868")+"');window.close();";
			}
		}

	}
}
