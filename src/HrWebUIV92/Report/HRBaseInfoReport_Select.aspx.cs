/*
 * Sets up the filter page for a statistics report on the first load only. Page_Load reads the
 * range codes the user may use for this report's permission category. If there are none, it stops
 * with an alert and redirects the parent frame; otherwise it stores the codes comma-joined in
 * ViewState. It then picks a default organizational unit from the user's department, company or
 * the unit coded KD01. With a SchemaId in the query string it restores shown items, job system and
 * unit from the saved schema's '~'-separated HighLevels string, and BindRangeWithoutScheme picks a
 * permitted unit when there is no schema or the schema has no unit code. BindJobSystem runs last
 * to fill the job-system list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 功能描述：基本情况统计表 筛选
    /// </summary>
    public class HRBaseInfoReport_Select : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbOneSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet2;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxDept;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxStructure;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxEdu;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxWorkPeriod;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxService;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxGroupService;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxAge;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSex;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxMarry;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpecialtyCtgy;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxPositionProperty;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxJobClass;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxGrade;
        /// <summary>
        /// Filled by BindJobSystem with one item per job system: the name is the text and the ID
        /// string is the value.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlJobSystem;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpeciality;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSepcialityCategory;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpecialityLevel;
        /// <summary>
        /// Set to "0" when a loaded schema stores no job system; otherwise it keeps its rendered
        /// value.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowJobSys;
        /// <summary>
        /// Code of the chosen unit, with txtUnit holding the matching display name; every place in
        /// this class that sets one also sets the other.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitCode;
        protected System.Web.UI.WebControls.TextBox txtUnit;
        protected System.Web.UI.WebControls.TextBox txtEmpType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmpTypeCode;

        /// <summary>
        /// Comma-joined permitted range codes, kept in ViewState so they survive postbacks; reading
        /// it before it has been set gives an empty string.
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on every request, postback or not, unlike the setup below.
            base.PrepareResources(typeof(HRBaseInfoReport_Select));

            // Setup runs only on the first request. On postbacks the controls keep their state
            // through ViewState, and rebinding would add the job-system items a second time.
            if (!this.Page.IsPostBack)
            {
                // Clicking any of these four checkboxes calls the client-side function check().
                cbxDept.Attributes.Add("onclick", "check()");
                cbxStructure.Attributes.Add("onclick", "check()");
                cbxJobClass.Attributes.Add("onclick", "check()");
                cbxGrade.Attributes.Add("onclick", "check()");

                // Stays empty unless a loaded schema supplies a job-system ID, which BindJobSystem
                // then preselects.
                string jobSysId = string.Empty;

                #region 根据分类主键获取用户权限（授权关系范围）
                string[] rangesCodeArray = WebUtils.GetPermissionCode(new Guid("9EEC379B-C320-438B-8F5F-DD7D979144CF"));

                // Stores the same permission GUID in session under CurrentSelectedMenuId.
                this.Session["CurrentSelectedMenuId"] = "9EEC379B-C320-438B-8F5F-DD7D979144CF";

                // Without a permitted range no unit can be offered. The page writes a script that
                // shows the localized message and points the parent frame at
                // WebReport_Main.aspx?ReportType=1, then ends the response.
                if (rangesCodeArray.Length == 0)
                {
                    string message = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034270") + "')" +
                        ";parent.self.location = 'WebReport_Main.aspx?ReportType=1';" +
                        "</script>";
                    Response.Write(message);
                    Response.End();
                    return;
                }
                else
                {
                    // Joins with commas and no trailing separator; for example, {"KD01","KD02"}
                    // becomes "KD01,KD02".
                    string rangesCodes = string.Empty;
                    foreach (string code in rangesCodeArray)
                    {
                        if (rangesCodes != string.Empty)
                        {
                            rangesCodes += ",";
                        }
                        rangesCodes += code;
                    }
                    this.RangesCode = rangesCodes;
                }
                #endregion

                //取得当前人所属组织单位，绑定为默认值
                Guid frameworkId = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;

                // The default unit comes from the user's owner: the department first, then the
                // company, then the unit coded KD01 in the base framework. If Owner is null,
                // unitCode and unitName stay as the empty strings set here.
                User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());
                string unitCode = "";
                string unitName = "";
                if (user.Owner != null)
                {
                    if (user.Owner.Department != null)
                    {
                        unitCode = ((OrganizationalUnit)user.Owner.Department).Code;
                        unitName = ((OrganizationalUnit)user.Owner.Department).Name;
                    }
                    else if (user.Owner.Company != null)
                    {
                        unitCode = ((OrganizationalUnit)user.Owner.Company).Code;
                        unitName = ((OrganizationalUnit)user.Owner.Company).Name;
                    }
                    else
                    {
                        OrganizationalUnit unit = OrganizationalUnit.GetOrganizationalUnit(frameworkId, "KD01");
                        unitCode = unit.Code;
                        unitName = unit.Name;
                    }
                }


                // A SchemaId must be a GUID. Split on '~', HighLevels holds the shown-item names
                // in field 1, the job-system ID in field 2, the unit code in field 3 and the unit
                // name in field 4; field 0 is not read here. For example,
                // "x~Dept,Edu~~KD0102~Sales" restores items "Dept,Edu", no job system, and unit
                // KD0102 shown as Sales. Fewer than five fields makes the indexing below throw.
                if ((Request["SchemaId"] != null && Request["SchemaId"] != ""))
                {
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    string[] arr = (schema.HighLevels).Split('~');

                    if (arr[2] != "")
                    {
                        jobSysId = arr[2];
                    }
                    else
                    {
                        // An empty job-system field sets hdShowJobSys to "0", and no list item is
                        // preselected.
                        hdShowJobSys.Value = "0";
                    }

                    BindShowItem(arr[1]);
                    // Trim makes a whitespace-only unit code count as missing. The page then takes
                    // the same default unit as a request without a schema and ignores field 4, and
                    // BindRangeWithoutScheme also checks Dept and Structure on top of the schema's
                    // items.
                    if (arr[3].Trim() == "")
                    {
                        BindRangeWithoutScheme(rangesCodeArray, unitCode, unitName, frameworkId);
                    }
                    else
                    {
                        hdUnitCode.Value = arr[3];
                        txtUnit.Text = arr[4];
                    }
                }
                else
                {
                    BindRangeWithoutScheme(rangesCodeArray, unitCode, unitName, frameworkId);
                }

                BindJobSystem(jobSysId);

            }
        }

        /// <summary>
        /// 加载独立范围界面
        /// </summary>
        /// <param name="ranges"></param>
        /// <param name="defalutRange"></param>
        /// <param name="unitName"></param>
        /// <param name="frameworkId"></param>
        private void BindRangeWithoutScheme(string[] ranges, string defalutRange, string unitName, Guid frameworkId)
        {
            // Dept and Structure start checked whenever this default is used, in addition to
            // anything BindShowItem already checked.
            cbxDept.Checked = true;
            cbxStructure.Checked = true;

            bool isMatch = false;
            // The default unit is in scope when its code starts with any permitted code, ignoring
            // case; e.g. "KD0102" starts with "KD01". ranges must be non-empty, which Page_Load
            // ensures before calling.
            foreach (string code in ranges)
            {
                if (defalutRange.ToUpper().IndexOf(code.ToUpper()) == 0)
                {
                    isMatch = true;
                    break;
                }
            }
            // A match keeps the user's own unit. Otherwise the first permitted code is used and
            // its name is looked up; for example, a default of "KD0201" with ranges {"KD01"} falls
            // back to KD01.
            if (isMatch)
            {
                txtUnit.Text = unitName;
                hdUnitCode.Value = defalutRange;
                return;
            }

            OrganizationalUnit lableUnit = OrganizationalUnit.GetOrganizationalUnit(frameworkId, ranges[0]);
            txtUnit.Text = lableUnit.Name;
            hdUnitCode.Value = ranges[0];
        }


        /// <summary>
        /// 绑定职员体系项
        /// </summary>
        /// <param name="jobId"></param>
        private void BindJobSystem(string jobId)
        {
            // Adds the job systems in list order. The ID comparison lowercases both sides, so an
            // ID stored in another case still matches. An empty jobId marks no item as selected.
            ArrayList al = JobSystem.GetJobSystemList();
            foreach (JobSystem js in al)
            {
                ListItem li = new ListItem();
                li.Text = js.JobSystemName;
                li.Value = js.JobSystemID.ToString();
                ddlJobSystem.Items.Add(li);

                if (jobId != string.Empty)
                {
                    if (jobId.ToLower() == js.JobSystemID.ToString().ToLower())
                    {
                        li.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 绑定项目，把选定的方案绑定至界面
        /// </summary>
        /// <param name="items"></param>
        private void BindShowItem(string items)
        {

            // Matches each name as a substring anywhere in the string, with no separator needed.
            // It only ever checks boxes: boxes whose names are absent keep their current state.
            if (items.IndexOf("Dept") != -1)
            {
                cbxDept.Checked = true;
            }
            if (items.IndexOf("Structure") != -1)
            {
                cbxStructure.Checked = true;
            }
            if (items.IndexOf("Edu") != -1)
            {
                cbxEdu.Checked = true;
            }
            if (items.IndexOf("WorkPeriod") != -1)
            {
                cbxWorkPeriod.Checked = true;
            }
            // GroupService is removed first so that it does not also check cbxService.
            // "Dept,GroupService" becomes "Dept," and leaves cbxService alone, while
            // "Service,GroupService" checks both boxes.
            if (items.Replace("GroupService", "").IndexOf("Service") != -1)
            {
                cbxService.Checked = true;
            }
            if (items.IndexOf("GroupService") != -1)
            {
                cbxGroupService.Checked = true;
            }
            if (items.IndexOf("Age") != -1)
            {
                cbxAge.Checked = true;
            }
            if (items.IndexOf("Sex") != -1)
            {
                cbxSex.Checked = true;
            }
            if (items.IndexOf("Marry") != -1)
            {
                cbxMarry.Checked = true;
            }
            // SpecialityLevel is removed in the same way so that it alone does not check
            // cbxSpeciality. SepcialityCategory and SpecialtyCtgy, as spelled, do not contain
            // "Speciality", so they need no removal.
            if (items.Replace("SpecialityLevel", "").IndexOf("Speciality") != -1)
            {
                cbxSpeciality.Checked = true;
            }
            if (items.IndexOf("SpecialityLevel") != -1)
            {
                cbxSpecialityLevel.Checked = true;
            }
            if (items.IndexOf("SepcialityCategory") != -1)
            {
                cbxSepcialityCategory.Checked = true;
            }
            if (items.IndexOf("SpecialtyCtgy") != -1)
            {
                cbxSpecialtyCtgy.Checked = true;
            }
            if (items.IndexOf("PositionProperty") != -1)
            {
                cbxPositionProperty.Checked = true;
            }
            if (items.IndexOf("JobClass") != -1)
            {
                cbxJobClass.Checked = true;
            }
            if (items.IndexOf("Grade") != -1)
            {
                cbxGrade.Checked = true;
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load; without it none of the setup above runs.
        /// </summary>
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
