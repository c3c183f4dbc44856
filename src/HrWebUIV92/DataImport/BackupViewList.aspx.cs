/*
 * Shows the list of saved history-data backups in a KDGrid. On first load it runs the license
 * check SystemManager.LoginLib.CheckDog("cx"); a failure redirects to the error page and stops
 * setup. Otherwise it marks the hidden isHistoryVersion field when the session flag
 * IsHistoryVersion is true, sets localized column headers and binds the grid. Rows come through
 * the grid's GetDataSource event, which the page answers with HistoryData.List() keyed on the ID
 * column.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using System.Web.Configuration;
using System.Data.SqlClient;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.HR.Base;

namespace HrWebUIV92.DataImport
{
    public class BackupViewList : Kingdee.HR.Base.KDBasePage
    {
        #region 声明
        //控件声明
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected KDGrid dgItemList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden isHistoryVersion;
        #endregion
        #region 方法
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on every request before any resource text is read for the banner.
            base.PrepareResources(typeof(BackupViewList));
            //初始化
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("历史数据列表", "009020036651");
            if (!IsPostBack)
            {
                #region 验证许可
                try
                {
                    // Done only on first load; a thrown exception is treated as a failed license
                    // check.
                    SystemManager.LoginLib.CheckDog("cx");
                }
                catch (Exception ex)
                {

                    KDBasePage.RedirectErrorPage(this, ex);
                    // Returning here leaves the grid unbound, so no backup rows are shown after a
                    // redirect.
                    return;
                }
                #endregion
                // The key is tested before unboxing, because casting a missing session value to
                // bool would throw; when the flag is absent or false, the field keeps its markup
                // value.
                if (this.Session.Contents["IsHistoryVersion"] != null && (bool)this.Session["IsHistoryVersion"] == true)
                {
                    this.isHistoryVersion.Value = "yes";
                }
                // Headers are set before binding, so the first render already shows localized
                // titles.
                InitialGrid();
                this.dgItemList.DataBind();
            }
        }
        //初始化列表表头名称
        private void InitialGrid()
        {
            // Indexes 1 to 4 must exist in the grid markup, or the Columns indexer throws; column
            // 0 is left as declared.
            this.dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("备份名称", "009020036652");
            this.dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("备份时间", "009020036653");
            this.dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("备份人", "009020036654");
            this.dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("描述", "009020036655");
        }
        //从数据库取得数据源
        private DataTable GetDataSource()
        {
            DataTable dtResult = HistoryData.List();
            return dtResult;
        }
        #endregion

        /// <summary>
        /// Handler for the grid's GetDataSource event. It casts the sender to KDGrid, so it only
        /// suits KDGrid sources, and it configures the grid on each call.
        /// </summary>
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {

            KDGrid dg = (KDGrid)sender;
            dg.DisplayIndexColumn = false;
            dg.DataSource = this.GetDataSource();
            // Requires the table from HistoryData.List to contain an ID column, which becomes each
            // row's data key.
            dg.DataKeyField = "ID";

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
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
