/*
 * Code-behind for a message delete page that runs no server logic of its own. Page_Load is empty,
 * and setup only gives the advanced and OK buttons their localized captions.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// MessageDelete 的摘要说明。
	/// </summary>
	public class MessageDelete : KDBasePage
	{
		
	    protected KDErpButton imgHightLevel;
	    protected Label lbShowText;
	    protected KDErpButton btnSave;
	    protected Literal ltDeleteItemInfo;
		
		#region Private methods

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// ASP.NET calls this during initialization. It wires Page_Load and sets the button
		/// captions before the base page initializes.
		/// </summary>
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
			//资源初始化
			imgHightLevel.Text=HRResource.GetResource("高级>>", "009020034986");
			btnSave.Text=HRResource.GetResource("确定", "009020033598");
		}
		#endregion
	}
}
