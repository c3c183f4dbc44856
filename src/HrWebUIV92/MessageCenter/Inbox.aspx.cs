/*
 * Shows the signed-in user's personal inbox in a grid. Page_Load reads an optional emid query
 * value into m_emid and binds the grid on the first request. The bind raises
 * dgItemList_GetDataSource, which looks up the user by the request identity name and supplies the
 * messages of the personal inbox folder.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// Inbox 的摘要说明。
	/// </summary>
	public class Inbox : System.Web.UI.Page
	{
		protected Guid m_emid;	
		protected KDGrid dgItemList;

		public Inbox()
		{
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}

		#region Web 窗体设计器生成的代码
		private void Page_Init(object sender, System.EventArgs e)
		{
			InitializeComponent();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// emid is parsed only when present and non-empty, and it must then be a GUID string.
			if ( Request.QueryString["emid"] != null && Request.QueryString["emid"]!="" )
			{
				m_emid = new Guid(Request.QueryString["emid"]);
			}
			if(!IsPostBack)
			{
				//绑定数据
				this.dgItemList.DataBind();
			}
		}
		
		protected System.Collections.ICollection GetDatasource()
		{		
			// The user is found by the authenticated identity name, not by emid.
			string userId = HttpContext.Current.User.Identity.Name;
			MessageFolder folder;
			
			User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userId);
			//个人文件夹分为公共、个人两部分,此时应使用User.PersonalFolder属性成员
			folder = user.PersonalFolder.InBox;
			return folder.Messages;		
		}
		#endregion
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			KDGrid grd=(KDGrid)sender;
			grd.DataSource = GetDatasource();
			grd.DataKeyField = "ID";
		}
		#region 网格定义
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
			this.dgItemList.GetDataSource+= new EventHandler(dgItemList_GetDataSource);
		}
		#endregion
	}
}
