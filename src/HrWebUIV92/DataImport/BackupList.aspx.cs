/*
 * Lists history data backups in a grid after a check call. On the first request Page_Load sets the
 * banner, calls LoginLib.CheckDog with "gr", and only when that does not throw sets the column
 * headers and binds. The bind raises GetDataSource, which loads HistoryData.List into the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.DataImport
{
	/// <summary>
	/// BackupList 的摘要说明。
	/// </summary>
	public class BackupList : Kingdee.HR.Base.KDBasePage
	{
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        protected KDGrid dgItemList;

		#region Web 窗体设计器生成的代码
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//沙盒需要的代码
			PrepareResources(typeof(BackupList));
			
			MyBanner1.text = HRResource.GetResource("历史数据列表","009020036651");			
			if (!IsPostBack)
			{
				try
				{
					// If this call throws, the user is sent to the error page and the method
					// returns, so the grid is never bound.
					Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("gr");
				}
				catch(Exception ex)
				{
					RedirectErrorPage(this, ex);
					return;
				}
				InitialGrid();
				this.dgItemList.DataBind();
			}
		}
		
		private void InitialGrid()
		{
			// Indices 1 to 4 must match the column order in the markup, and column 0 is left as
			// declared there.
			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("备份名称","009020036652");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("备份时间","009020036653");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("备份人","009020036654");
			this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("描述","009020036655");
		}
		#endregion

		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
 			KDGrid grd=(KDGrid)sender;
			// The row-number column is hidden, and rows are keyed by the ID field of the table
			// returned by HistoryData.List.
			grd.DisplayIndexColumn = false;
			grd.DataSource = GetDataSource();
			grd.DataKeyField = "ID";
		}

		private DataTable GetDataSource()
		{
			return HistoryData.List();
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
			this.dgItemList.GetDataSource+= new EventHandler(dgItemList_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
