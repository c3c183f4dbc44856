/*
 * Lists warning items in a grid, and every load sets the banner title. On the first request
 * LoginLib.CheckDog("rs") runs; if it throws, the exception goes to RedirectErrorPage and the
 * method returns before the grid is set up or bound. Otherwise the column header is set and the
 * grid is bound. The grid's GetDataSource handler supplies PreviseProject.GetPreviseProjectList(),
 * keyed by "ID".
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.MessageCenter
{
	public class PreviseMain : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(PreviseMain));

            MyBanner1.text = HRResource.GetResource("事务预警", "009020036482");

            if (!this.IsPostBack)
            {
                try
                {
                    LoginLib.CheckDog("rs");
                }
                catch(Exception ex)
                {
                    RedirectErrorPage(this, ex);

                    return;
                }

                InitialGrid();

                dgItemList.DataBind();
            }
		}
		private void InitialGrid()
		{
			// Only column 1's header is localized here.
			dgItemList.Columns[1].HeaderText = HRResource.GetResource("事务名称", "009020036483");
		}
		protected ArrayList GetDatasource()
		{
			return PreviseProject.GetPreviseProjectList();
		}
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			// The sender is cast to KDGrid, so a sender of any other type would throw; here the
			// handler is attached only to dgItemList.
			KDGrid grd = (KDGrid)sender;
			grd.DataSource = this.GetDatasource();
			grd.DataKeyField = "ID";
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
	}
}
