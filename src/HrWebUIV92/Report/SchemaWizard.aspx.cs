/*
 * Shows the schemas of the current employee and user in a grid and lets the user choose whether
 * the query wizard appears on every entry. The grid gets its rows through
 * dgItemList_GetDataSource, which calls GetDatasource and keys the rows by ID. The checkbox starts
 * from the saved setting on first load, and each change is saved back through SetIsDisplay.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Report
{
	public class SchemaWizard : KDBasePage
	{
        protected System.Web.UI.WebControls.CheckBox cbxIsDisplay;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

        private void InitialGrid()
        {
            // Relies on the grid having at least two columns; column 1 holds the schema name.
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("查询方案名称", "009020034996");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources( typeof (SchemaWizard));
            if (!this.IsPostBack)
            {
                this.InitialGrid();
                this.cbxIsDisplay.Text = HRResource.GetResource("每次进入都显示查询向导", "009020034997");                
                dgItemList.ShowKDGridFooter =false;
                // A page size of 10000 together with the hidden footer shows the whole list as one
                // page.
                dgItemList.PageSize = 10000;
                dgItemList.DataBind();
                // Set only on first load, so on a postback the user's new checkbox state is kept
                // for the CheckedChanged handler.
                cbxIsDisplay.Checked =  SchemaFactory.Instance.IsDisplaySchemaWizard(WebUtils.CurrentEmployee);
            }
        }

        protected ArrayList GetDatasource()
        {            
            // Filters by both the employee ID and the user ID.
            ArrayList infoList = SchemaFactory.Instance.GetSchemaListByEmployee(WebUtils.CurrentEmployee.ID, 
                                                                                       WebUtils.CurrentUser.ID);

            return infoList;
        }
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {            
            Kingdee.Web.UI.WebControls.KDGrid grid = (Kingdee.Web.UI.WebControls.KDGrid)sender;
            grid.DataSource = GetDatasource();
            // Rows are keyed by the ID property of each list entry.
            grid.DataKeyField = "ID";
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
			this.cbxIsDisplay.CheckedChanged += new System.EventHandler(this.cbxIsDisplay_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void cbxIsDisplay_CheckedChanged(object sender, System.EventArgs e)
        {
            // Saves the setting straight away when the change is handled on postback; no other
            // save step is needed.
            SchemaFactory.Instance.SetIsDisplay(WebUtils.CurrentEmployee,cbxIsDisplay.Checked);
        }
    }
}
