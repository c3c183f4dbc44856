/*
 * Lists the system preset common functions in a grid with localized headers for system, function
 * and shortcut code. The banner text is set on every request, but the grid is only bound on the
 * first load. Binding raises GetDataSource, which fills the grid from
 * MyK3Function.GetSysFunctionList.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using Kingdee.Web.UI.WebControls;
using System.Data.SqlClient;
using Kingdee.ERP.HRMS.WebUI;

using Kingdee.HR.Base;

namespace HrWebUIV92.Public
{
	/// <summary>
	/// Myk3SysFunctionList 的摘要说明。
	/// </summary>
	public class Myk3SysFunctionList : KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		
		private void InitialGrid()
		{	

			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("所属系统","009020035871");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("常用功能","009020033708");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("快捷代码","009020035848");
		}
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			base.PrepareResources(typeof(Myk3SysFunctionList));
			this.MyBanner1.text =HRResource.GetResource("系统预设常用功能","009020035870");
			// Postbacks skip rebinding, so the grid keeps the rows it had from the first load.
			if(!IsPostBack)
			{
				this.InitialGrid();
				this.dgItemList.DataBind();	
			}
		}

		protected System.Data.DataTable dgItemList_DataSource()
		{		
			return MyK3Function.GetSysFunctionList();
		}

		/// <summary>
		/// The handler sets no DataKeyField, so rows have no data key.
		/// </summary>
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			KDGrid dg = (KDGrid)sender;
			dg.DataSource=dgItemList_DataSource();
		}

		#region Web Form Designer generated code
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
