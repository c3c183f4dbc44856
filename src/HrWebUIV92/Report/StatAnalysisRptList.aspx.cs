/*
 * Lists the fixed statistical reports available to the current user. Page_Load sets the banner
 * title on every request. On the first request it calls LoginLib.CheckDog("cx") and then binds the
 * grid; if that check throws, it redirects to the error page without binding. The grid's
 * GetDataSource event, wired in InitializeComponent, supplies the data. KDGrid1_GetDataSource sets
 * the localized header of the second column, loads the user's report table, and sets FID as the
 * row key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 固定报表列表
    /// </summary>
	public class StatAnalysisRptList : Kingdee.HR.Base.KDBasePage
	{
        /// <summary>
        /// banner
        /// </summary>
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// 固定报表列表
        /// </summary>
        protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;


        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(StatAnalysisRptList));
            // The banner title is set on every request, including postbacks.
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("固定统计报表列表", "009020035029");
            if (!(Page.IsPostBack))
            {
                try
                {
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("cx");
                }
                catch(Exception ex)
                {
                    // When the check fails, control goes to the shared error page and the grid is
                    // never bound.
                    Kingdee.HR.Base.KDBasePage.RedirectErrorPage(this, ex);
                    return;
                }


                // Binding is what leads the grid to raise GetDataSource, so the data loads only on
                // the first request here.
                KDGrid1.DataBind();
            }
        }

        /// <summary>
        /// 初始化数据源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KDGrid1_GetDataSource(object sender, EventArgs e)
        {
            //设置标题
            KDGrid1.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("报表名称", "009020035031");
            KDGrid1.DataSource = GetDataSource();
            // The table returned by GetStatAnalysisRptList must contain an FID column for the key
            // field to resolve.
            KDGrid1.DataKeyField = "FID";
        }
        /// <summary>
        /// 取得查询datasource数据源
        /// </summary>
        /// <returns></returns>
        private System.Data.DataTable GetDataSource()
        {
            string currentUserName = (WebUtils.GetCurrentUserName());

            System.Guid id = WebUtils.CurrentUser.ID;

            // The list is filtered by the current user's ID, not by the user name read above.
            return Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetStatAnalysisRptList(id);
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            KDGrid1.GetDataSource += new EventHandler(this.KDGrid1_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
	}
}
