/*
 * Shows the current employee's leave records in a grid. On the first request, Page_Load sets the
 * banner text (business process selection) and the column headers, then binds the grid. Binding
 * raises GetDataSource, whose handler loads rows through VocationHandler.GetVacationList. When
 * that list is empty, the handler writes script into ltscript that shows an alert and closes the
 * window.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Base.Workflow;

namespace HrWebUIV92.MessageCenter
{
    public class VacationList : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// Receives the alert-and-close script, and only when the leave list comes back empty.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;



        protected System.Guid ServiceId;
        /// <summary>
        /// Holds the row count of the most recently loaded list, for use in the page markup.
        /// </summary>
        protected int processCounter;

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        private void Page_Load(object sender, System.EventArgs e)
        {

            this.PrepareResources(typeof(VacationList));
            this.MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("业务流程选择","009020036543");//业务流程选择
            
            // The headers are set and the grid is bound only on the first request.
            if (!IsPostBack)
            {
                InitialGrid();
                this.dgItemList.DataBind();

            }
        }

        /// <summary>
        /// Relabels grid columns 1 to 4 as requester, leave type, start time and end time.
        /// </summary>
        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("请假人","009020036571");//请假人
            dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("请假类型","009020033799");//请假类型
            dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("开始时间","009020034626");//开始时间
            dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("结束时间","009020034627");//结束时间
        }

        private void GetDataSource(object sender, System.EventArgs e)
        {
            KDGrid dg = ((KDGrid)sender);


            DataTable vacationList = VocationHandler.GetVacationList(WebUtils.CurrentEmployee);
            // A count of zero or less here means the list is empty; the grid is still bound to
            // that empty table.
            if (vacationList.Rows.Count <= 0)
            {
                ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource(" 没有需要销假的请假数据! ", "009020036572") + "');window.close();";//没有需要销假的请假数据
            }

            dg.DataSource = vacationList;

            processCounter = vacationList.Rows.Count;
            dg.DataKeyField = "ID";
            // Paging and the footer are turned off, so every row appears on a single page.
            dg.AllowPaging = false;
            dg.ShowKDGridFooter = false;
        }


    }
}
