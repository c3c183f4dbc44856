/*
 * Prepares a report filter form for employee records. Captions for the status and option
 * checkboxes are set on every request. On first load the user's permission range codes are read,
 * and with none the page alerts and sends the parent frame to the report main page. Otherwise the
 * form is filled either from a saved '~'-separated schema, whose status value SetEmpStatus and
 * SetSchemaEmpStatus decode, or from defaults: current employees checked, hdDate1 set to today,
 * deleted units shown. The default unit follows the department, company, shared-unit fallback and
 * is checked against the range prefixes. The range codes are finally joined into RangesCode in
 * view state.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report {
    public class EmployeeDetailAdvance : Kingdee.HR.Base.KDBasePage {
        /// <summary>
        /// Receives the fifth schema value; the default branch leaves it untouched.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
        /// <summary>
        /// Receives the sixth schema value, or, for a new filter, today's date in the current
        /// culture's short format.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
        protected System.Web.UI.WebControls.TextBox txtDept;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.TextBox txtjob;
        protected System.Web.UI.WebControls.CheckBox ckb1;
        protected System.Web.UI.WebControls.CheckBox ckb2;
        protected System.Web.UI.WebControls.CheckBox ckb3;
        /// <summary>
        /// Set only by the four-value status format, never by the single-number one.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox ckbOutOfPost;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.WebControls.CheckBox ckbShowPartTimeEmp;
        protected System.Web.UI.WebControls.CheckBox ckbShowDeletedUnit;

        #region 事件处理
        private void Page_Load(object sender, System.EventArgs e)
        {

            //加载资源文件
            base.PrepareResources(typeof(EmployeeDetailAdvance));

            //初始化界面
            ckb1.Text = HRResource.GetResource("在职员工", "009020034261");
            // Captions are assigned on postbacks too, from the resource entries keyed by these
            // ids.
            ckb2.Text = HRResource.GetResource("离职员工", "009020034262");
            ckb3.Text = HRResource.GetResource("离退休员工", "009020034263");
            ckbOutOfPost.Text = HRResource.GetResource("不在职员工", "009020034271");
            ckbShowPartTimeEmp.Text = HRResource.GetResource("显示兼职职员", "009020034591");
            ckbShowDeletedUnit.Text = HRResource.GetResource("显示删除的组织单元", "009020034272");

            //绑定过滤条件值
            if (!IsPostBack)
            {
                //读取权限信息 如果权限范围为空则返回返回报表查询界面 并且显示提示信息

                string[] ranges = WebUtils.GetPermissionCode(new System.Guid("49B8A403-6B54-4F7E-B64D-7387FD88C96E"));
                // Stored before the empty-range check, so the session records this menu id even
                // when the page ends with the alert.
                this.Session["CurrentSelectedMenuId"] = "49B8A403-6B54-4F7E-B64D-7387FD88C96E";

                //如果权限范围为空
                if (ranges.Length == 0)
                {
                    // With no range codes the parent frame is sent to the report main page, and
                    // Response.End stops the rest of the load.
                    string script = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034270") + "');parent.self.location = 'WebReport_Main.aspx?ReportType=1';</script>";
                    Response.Write(script);
                    Response.End();
                    return;
                }

                Guid shareOUID = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());

                //取得用户所在的部门，没有部门拿公司，两者都没有就拿集团(用户有可能没有雇员关系)
                string defaultUnitCode = "";
                string defaultUintName = "";
                // Without an employee record defaultUnitCode stays empty, so the prefix test below
                // fails for any non-empty range and ranges[0] is used.
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emp = user.Owner;
                if (emp != null)
                {
                    if (emp.Department != null)
                    {
                        defaultUnitCode = emp.Department.Code;
                        defaultUintName = emp.Department.Name;
                    }
                    else if (emp.Company != null)
                    {
                        defaultUnitCode = emp.Company.Code;
                        defaultUintName = emp.Company.Name;
                    }
                    else
                    {
                        Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit shareSetOU = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(shareOUID, "KD01");
                        defaultUnitCode = shareSetOU.Code;
                        defaultUintName = shareSetOU.Name;
                    }
                }


                //如果取到了方案那么绑定保存过的参数到界面
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {

                    // Values read are 0 status, 2 and 3 company text, 4 and 5 dates, 6 job, 8 and
                    // 9 unit code, and optional 10 and 11 booleans, so at least ten '~'-separated
                    // values are needed.
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema schema = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new System.Guid(Request["SchemaId"]));
                    string param = schema.HighLevels;
                    string[] paramItem = param.Split('~');

                    //在职管理状态是新增的 需要在转换控件都是try catch
                    try
                    {
                        SetEmpStatus(paramItem[0]);
                    }
                    catch
                    { }
                    // paramItem[3] is shown when non-empty, otherwise paramItem[2]; the unit code
                    // below prefers paramItem[9] over paramItem[8] in the same way.
                    if (paramItem[3] == "")
                    {
                        txtCompany.Text = paramItem[2];
                    }
                    else
                    {
                        txtCompany.Text = paramItem[3];
                    }
                    if (paramItem[9] == "")
                    {
                        this.unitcode.Value = paramItem[8];
                    }
                    else
                    {
                        this.unitcode.Value = paramItem[9];
                    }
                    hdDate.Value = paramItem[4];
                    hdDate1.Value = paramItem[5];
                    txtjob.Text = paramItem[6];
                    //判断是否取到了兼职员工参数
                    if (paramItem.Length > 10)
                    {
                        ckbShowPartTimeEmp.Checked = bool.Parse(paramItem[10]);
                    }

                    if (paramItem.Length > 11)
                    {
                        ckbShowDeletedUnit.Checked = bool.Parse(paramItem[11]);
                    }

                }
                else//如果没有方案绑定默认参数
                {
                    // New filter: only the first status box is checked, and deleted units are
                    // shown further down.
                    ckb1.Checked = true;
                    bool blCheck = false;
                    foreach (string strRanger in ranges)
                    {
                        // Case-insensitive prefix test: range "01.02" accepts unit "01.02.05" but
                        // not "01.03".
                        if (defaultUnitCode.ToUpper().IndexOf(strRanger.ToUpper()) == 0)
                        {
                            blCheck = true;
                            break;
                        }
                    }
                    if (blCheck)
                    {
                        txtCompany.Text = defaultUintName;
                        unitcode.Value = defaultUnitCode;
                    }
                    else
                    {
                        // ranges[0] always exists here because an empty range list ended the
                        // response above.
                        Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit row = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(shareOUID, ranges[0]);
                        txtCompany.Text = row.Name;
                        unitcode.Value = ranges[0];
                    }
                    // Uses the server clock and the current culture's short date format.
                    hdDate1.Value = DateTime.Now.ToShortDateString();
                    ckbShowDeletedUnit.Checked = true;

                }

                // Comma-joined, e.g. ["01", "02"] becomes "01,02", then kept in view state for
                // later requests.
                string tmprange = string.Empty;
                foreach (string str in ranges)
                {
                    if (tmprange != string.Empty)
                    {
                        tmprange += ",";
                    }
                    tmprange += str;
                }

                RangesCode = tmprange;

            }
        }

        /// <summary>
        /// Reads as an empty string until the first load stores it; view state carries it across
        /// postbacks, which skip rebuilding it.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["RangesCode"].ToString();
                }
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Maps one status number to a combination of the three status boxes: 1 to 3 check one box
        /// each, 4 checks the first two, 5 the first and third, 6 the second and third, and 7 all
        /// three. Any other number checks nothing. Boxes are only set, never cleared, and
        /// ckbOutOfPost is not touched.
        /// </summary>
        private void SetSchemaEmpStatus(int status)
        {
            #region EmpStatus
            switch (status)
            {
                case 1:
                    ckb1.Checked = true;
                    break;
                case 2:
                    ckb2.Checked = true;
                    break;
                case 3:
                    ckb3.Checked = true;
                    break;
                case 4:
                    ckb1.Checked = true;
                    ckb2.Checked = true;
                    break;
                case 5:
                    ckb1.Checked = true;
                    ckb3.Checked = true;
                    break;
                case 6:
                    ckb2.Checked = true;
                    ckb3.Checked = true;
                    break;
                case 7:
                    ckb1.Checked = true;
                    ckb2.Checked = true;
                    ckb3.Checked = true;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Accepts two formats: a plain number, handed to SetSchemaEmpStatus, or four '|'-separated
        /// booleans for the three status boxes plus ckbOutOfPost. For example,
        /// "True|False|False|True" checks ckb1 and ckbOutOfPost. Any other part count changes
        /// nothing, and parse errors propagate to the caller's empty catch.
        /// </summary>
        private void SetEmpStatus(string status)
        {
            string[] para = status.Split('|');
            if (para.Length == 1)
            {
                SetSchemaEmpStatus(int.Parse(status));
            }
            else if (para.Length == 4)
            {
                ckb1.Checked = bool.Parse(para[0]);
                ckb2.Checked = bool.Parse(para[1]);
                ckb3.Checked = bool.Parse(para[2]);
                ckbOutOfPost.Checked = bool.Parse(para[3]);
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event, so it has to run during init,
        /// before the page raises Load.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
