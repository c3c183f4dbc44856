/*
 * Displays a success message. On the first request the msg query value is HTML-encoded into a
 * label, and the close button caption is set from resources during Init.
 */
using System;
using System.Web;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.ErrHandle
{
	public class HumanSystemSuccess : Kingdee.HR.Base.KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnClose;
        protected System.Web.UI.WebControls.Label normalMsg;
        
        private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(HumanSystemSuccess));

            if (!IsPostBack)
            {
                // Only the first request reads msg; a postback keeps the label text from view
                // state.
                string msg = Request.QueryString["msg"];
                this.normalMsg.Text = HttpUtility.HtmlEncode(msg);  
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
			this.Load += new System.EventHandler(this.Page_Load);

            imgBtnClose.Text = HRResource.GetResource("关闭", "009020033831");

		}
		#endregion

    }
}
