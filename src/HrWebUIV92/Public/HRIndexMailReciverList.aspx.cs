/*
 * Shows a grid of the employees returned by UserGrantManager.GetAllMailedUser. On the first
 * request the page sets localized headers for columns 1 to 4, registers the employee id, name,
 * unit, position and sex fields as generated row attributes, and binds the grid. The grid's
 * GetDataSource event supplies the data, keyed on employeeid. GetSexName turns the stored sex code
 * into display text for the grid template.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
 
namespace HrWebUIV92.Public
{
	/// <summary>
	/// HRIndexMailReciverList 的摘要说明。
	/// </summary>
    public class HRIndexMailReciverList : KDBasePage
	{
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden emid;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgCancel;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        protected string Flag;
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent subscribes Page_Load and the grid's GetDataSource handler and sets
        /// the button captions before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.dgItemList.GetDataSource += new EventHandler(this.dgItemList_GetDataSource);
            this.imgCancel.Text = HRResource.GetResource("取消", "009020033877");
            this.btnOK.Text = HRResource.GetResource("确定", "009020034896");
        }

        #endregion
        #region"Page_load"
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(HRIndexMailReciverList));
            // Headers, row attributes and binding are set only on the first request, not on
            // postbacks.
            if (!IsPostBack)
            {
                InitialGrid();
                // These are registered before DataBind, so the generated attributes are in place
                // when the grid renders its rows.
                dgItemList.RequireGenerateAttributes.Add("employeeid", "employeeid");
                dgItemList.RequireGenerateAttributes.Add("employeename", "employeename");
                dgItemList.RequireGenerateAttributes.Add("unitname", "unitname");
                dgItemList.RequireGenerateAttributes.Add("positionname", "positionname");
                dgItemList.RequireGenerateAttributes.Add("sex", "sex");
                dgItemList.DataBind();
            }
        }
        private void InitialGrid()
        {
            // Column 0 is left untouched and columns 1 to 4 get localized headers, so the grid
            // markup must define at least five columns.
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("姓名", "009020033823");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位", "009020034042");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("组织单元", "009020035750");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("性别", "009020035546");
        }
        #endregion
        #region 逻辑处理
        //得到数据源
        protected DataTable GetDatasource()
        {
            DataTable dt = UserGrantManager.GetAllMailedUser();
            return dt;
        }
        #endregion
         
        #region 界面事件

        /// <summary>
        /// The grid raises this event when it needs data; DataKeyField names the employeeid column
        /// of the table that GetAllMailedUser returns.
        /// </summary>
        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            dgItemList.DataSource = GetDatasource();
            dgItemList.DataKeyField = "employeeid";
        }
        #endregion
        
        #region"界面字段转换"
        /// <summary>
        /// A null argument makes sex.ToString() throw, while DBNull becomes an empty string before
        /// it reaches CodeConvert.GetSexName.
        /// </summary>
        protected string GetSexName(object sex)
        {
            return CodeConvert.GetSexName(sex.ToString());
        }
        #endregion
    }
   
}
