/*
 * Lists employees returned by GetNotCodeEmployees that have no primary position, and lets the user
 * assign one. A position is assigned from a comma-separated string that client script puts in the
 * psinfo hidden field. A second button passes a file path and a sheet name to Employee.DataImport.
 * After a successful assignment or import, initdg rebinds the grid, so its rows reflect the
 * current data. Message literals are cleared at each Load, so only text set by the current
 * request's click handler is shown.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

namespace Kingdee.ERP.HRMS.WebUI.DataImport
{
    public class EmployeeDataImport : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected Table tbData;
        protected LinkButton lbsubmit;
        protected TextBox txtFilePath;
        protected TextBox txtSheetName;
        protected Literal ltscript;
        protected DataGrid dgItemList;
        protected HtmlInputHidden psinfo;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        protected Literal errmsg;

        /// <summary>
        /// Wires Page_Init from the constructor, so InitializeComponent attaches the handlers
        /// during Init, before Load and the click events.
        /// </summary>
        public EmployeeDataImport()
        {
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(EmployeeDataImport));
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("导入数据", "009020036694");
            // Grid styling, headers and the first binding run only on the first request.
            if (!IsPostBack)
            {
                dgItemList.CssClass = "solidborder datalist content";
                dgItemList.BorderColor = Color.FromName("#bfbfbf");
                dgItemList.BorderWidth = new Unit("1px");
                dgItemList.HorizontalAlign = HorizontalAlign.Center;
                dgItemList.HeaderStyle.CssClass = "DataListTitle";
                dgItemList.CellPadding = 0;
                dgItemList.CellSpacing = 0;
                InitialGrid();
                initdg();
            }
            // Click handlers run after Load, so clearing here drops old messages while still
            // letting the current handler set new ones.
            ltscript.Text = "";
            errmsg.Text = "";
        }

        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020033890");
            dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("员工姓名", "009020033797");
            dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择", "009020035225");
        }

        private void initdg()
        {
            BusinessFacade.HumanSystem.EmployeeCollection emps = BusinessFacade.HumanSystem.Employee.GetNotCodeEmployees();
            BusinessFacade.HumanSystem.EmployeeCollection empss = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmployeeCollection();
            for (int i = 0; i < emps.Count; i++)
            {
                BusinessFacade.HumanSystem.Employee emp = emps[i];
                // Only employees without a primary position reach the grid.
                if (emp.PrimaryPosition == null)
                {
                    empss.Add(emp);
                }
            }
            dgItemList.DataSource = empss;
            // DataKeyField must be set before DataBind, so that DataKeys holds each employee's ID
            // by row index.
            dgItemList.DataKeyField = "ID";
            dgItemList.DataBind();
            // Each rendered row gets its key in an itemid attribute, so client script can read the
            // row's employee ID.
            for (int i = 0; i < dgItemList.Items.Count; i++)
            {
                DataGridItem item = dgItemList.Items[i];
                item.Attributes.Add("itemid", dgItemList.DataKeys[i].ToString());
            }
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
            InitializeComponent();
        }

        #region Web Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbsubmit.Click += new System.EventHandler(this.lbsubmit_onclick);
            this.imgBtnSure.Click += new System.EventHandler(this.ImageButton1_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgBtnSure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
        }

        #endregion

        private void lbsubmit_onclick(object sender, System.EventArgs e)
        {
            System.Collections.ArrayList primarypos = new System.Collections.ArrayList();
            string psid = psinfo.Value;
            // psinfo must have at least four comma-separated parts, with Guid text at index 0
            // (employee) and index 3 (position). Parsing happens before the try block, so a
            // malformed value is not caught here.
            string[] mps = psid.Split(',');
            Guid posid = new Guid(mps[3]);
            Guid empid = new Guid(mps[0]);
            BusinessFacade.HumanSystem.Employee emp = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee(empid);
            // Both a false return and an exception from AddPrimaryPosition show the same capacity
            // message.
            try
            {
                if (emp.AddPrimaryPosition(posid))
                {
                    ltscript.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("设职成功！", "009020036697");
                    // Rebinding after success lets the employee leave the list once their primary
                    // position is set.
                    initdg();
                }
                else
                {
                    ltscript.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("设职失败，请确认职位编制是否已满！", "009020036698");
                }
            }
            catch
            {
                ltscript.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("设职失败，请确认职位编制是否已满！", "009020036698");
            }
        }

        private void ImageButton1_Click(object sender, System.EventArgs e)
        {
            string file = txtFilePath.Text;
            string sheet = txtSheetName.Text;
            try
            {
                // Any exception from the import shows the localized path or sheet hint, and puts
                // the exception's own message in errmsg.
                BusinessFacade.HumanSystem.Employee.DataImport(file, sheet);
                initdg();
            }
            catch (Exception e1)
            {
                ltscript.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("数据导入有误，请确认文件路径或工作表名是否有误！", "009020036699");
                errmsg.Text = e1.Message;
            }
        }
    }
}
