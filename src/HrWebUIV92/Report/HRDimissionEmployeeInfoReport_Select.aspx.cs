/*
 * Sets up a report's filter page on the first load only: a default date span from one month before
 * today to today, the user's permitted range codes, a default organizational unit, the shown-item
 * checkboxes and the job-system list. With no permitted ranges it ends the response with an alert
 * and redirects the parent frame. A SchemaId in the query string restores a saved schema from its
 * '~'-separated HighLevels string. A SchemeGroup schema restores only the shown items and job
 * system, while other types also restore the unit and dates. Without a schema, a fixed set of
 * items is checked and the unit is chosen as for a group schema; BindJobSystem fills the
 * job-system list last.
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
    /// 功能描述：离职统计表 参数选项
    /// </summary>
    public class HRDimissionEmployeeInfoReport_Select : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxDimissionInfo;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxDimissionReason;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxService;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxGroupService;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxEnterType;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxDept;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxStructure;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxEdu;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxWorkPeriod;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxCodeSpecialityCategory;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxAge;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSex;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxMarry;
        /// <summary>
        /// Filled by BindJobSystem with one item per job system: the name is the text and the ID
        /// string is the value.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlJobSystem;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpeciality;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSepcialityCategory;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpecialityLevel;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowJobSys;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitCode;
        /// <summary>
        /// Start of the date span as a short date string in the current culture; hdDate1 holds the
        /// end.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
        protected System.Web.UI.WebControls.TextBox txtUnit;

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
            base.PrepareResources(typeof(HRDimissionEmployeeInfoReport_Select));

            // Setup runs only on the first request, so postbacks keep the user's edits and the
            // job-system items are not added twice.
            if (!this.Page.IsPostBack)
            {
                // Only Dept and Structure call the client-side function check() when clicked on
                // this page.
                cbxDept.Attributes.Add("onclick", "check()");
                cbxStructure.Attributes.Add("onclick", "check()");
                //取得默认时间段
                hdDate.Value = System.DateTime.Today.AddMonths(-1).ToShortDateString();
                // AddMonths above keeps the day of the month unless the earlier month is shorter,
                // in which case it clamps to that month's last day; for example, the 31st becomes
                // the 30th after a 30-day month.
                hdDate1.Value = System.DateTime.Today.ToShortDateString();

                // Stays empty unless a loaded schema supplies a job-system ID, which BindJobSystem
                // then preselects.
                string jobSysId = string.Empty;

                #region 根据分类主键获取用户权限（授权关系范围）
                // Uses its own permission GUID, and unlike HRBaseInfoReport_Select this page does
                // not record it in session.
                string[] rangesCodeArray = WebUtils.GetPermissionCode(new Guid("48758685-011A-4E18-A813-46EDB5D75DFF"));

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
                    RangesCode = rangesCodes;
                }
                #endregion

                Guid frameworkId = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;

                // The default unit comes from the user's owner: the department first, then the
                // company, then the unit coded KD01. If Owner is null, unitCode and unitName stay
                // as the empty strings set here.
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

                // A SchemaId must be a GUID. Here HighLevels holds the item names in field 0, the
                // job-system ID in field 1, the unit code in 2, the unit name in 3, the start date
                // in 4 and the end date in 5. For example, "Dept,Sex~~KD0102~Sales~d1~d2" restores
                // those items with no job system. A group schema needs only fields 0 and 1, but
                // other types need all six or the indexing throws.
                if ((Request["SchemaId"] != null && Request["SchemaId"] != ""))
                {
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    string[] arr = (schema.HighLevels).Split('~');

                    if (arr[1] != "")
                    {
                        jobSysId = arr[1];
                    }
                    else
                    {
                        // An empty job-system field sets hdShowJobSys to "0", and no list item is
                        // preselected.
                        hdShowJobSys.Value = "0";
                    }
                    BindShowItem(arr[0]);

                    // Only schemes that are not SchemeGroup carry their own unit and date span; a
                    // group scheme falls back to the defaults below.
                    if (schema.SchemeType != FilterSchemeType.SchemeGroup)
                    {
                        hdDate.Value = arr[4];
                        hdDate1.Value = arr[5];
                        txtUnit.Text = arr[3];
                        hdUnitCode.Value = arr[2];
                    }
                    else
                    {
                        // The user's unit is kept when its code begins, ignoring case, with a
                        // permitted code; for example, "kd0102" matches "KD01". Otherwise the
                        // first permitted code and its looked-up name are used.
                        bool isMatch = false;
                        foreach (string code in rangesCodeArray)
                        {
                            if (unitCode.ToUpper().IndexOf(code.ToUpper()) == 0)
                            {
                                isMatch = true;
                                break;
                            }
                        }
                        if (isMatch)
                        {
                            txtUnit.Text = unitName;
                            hdUnitCode.Value = unitCode;
                        }
                        else
                        {
                            OrganizationalUnit lableUnit = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangesCodeArray[0]);
                            txtUnit.Text = lableUnit.Name;
                            hdUnitCode.Value = rangesCodeArray[0];
                        }

                        // Resets the span to the same defaults set earlier, so a group schema
                        // never brings its own dates.
                        hdDate.Value = System.DateTime.Today.AddMonths(-1).ToShortDateString();
                        hdDate1.Value = System.DateTime.Today.ToShortDateString();
                    }
                }
                else
                {
                    // Without a schema these six items start checked, and the others stay as
                    // rendered.
                    cbxDimissionInfo.Checked = true;
                    cbxDimissionReason.Checked = true;
                    cbxStructure.Checked = true;
                    cbxDept.Checked = true;
                    cbxService.Checked = true;
                    cbxGroupService.Checked = true;

                    // Uses the same prefix rule as the group-schema branch above, so a change to
                    // how the unit is chosen has to be made in both places to keep them
                    // consistent.
                    bool isMatch = false;
                    foreach (string code in rangesCodeArray)
                    {
                        if (unitCode.ToUpper().IndexOf(code.ToUpper()) == 0)
                        {
                            isMatch = true;
                            break;
                        }
                    }
                    if (isMatch)
                    {
                        txtUnit.Text = unitName;
                        hdUnitCode.Value = unitCode;
                    }
                    else
                    {
                        OrganizationalUnit lableUnit = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangesCodeArray[0]);
                        txtUnit.Text = lableUnit.Name;
                        hdUnitCode.Value = rangesCodeArray[0];
                    }
                }

                // Runs in both branches, after any schema has set jobSysId.
                BindJobSystem(jobSysId);
            }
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
        /// 绑定项目
        /// </summary>
        /// <param name="items"></param>
        private void BindShowItem(string items)
        {
            // Matches each name as a substring anywhere in the string, with no separator needed.
            // It only ever checks boxes: boxes whose names are absent keep their current state.
            if (items.IndexOf("DimissionInfo") != -1)
            {
                cbxDimissionInfo.Checked = true;
            }
            if (items.IndexOf("DimissionReason") != -1)
            {
                cbxDimissionReason.Checked = true;
            }
            if (items.IndexOf("EnterType") != -1)
            {
                cbxEnterType.Checked = true;
            }
            // GroupService is removed first so that it does not also check cbxService.
            // "Dept,GroupService" leaves cbxService unchecked, while "Service,GroupService" checks
            // both boxes.
            if (items.Replace("GroupService", "").IndexOf("Service") != -1)
            {
                cbxService.Checked = true;
            }
            if (items.IndexOf("GroupService") != -1)
            {
                cbxGroupService.Checked = true;
            }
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
            if (items.IndexOf("CodeSpecialityCategory") != -1)
            {
                cbxCodeSpecialityCategory.Checked = true;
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
            // Both longer names containing "Speciality" are removed first. For example,
            // "CodeSpecialityCategory,SpecialityLevel" reduces to ",", so cbxSpeciality stays
            // unchecked while the two other boxes are checked.
            if (items.Replace("SpecialityLevel", "").Replace("CodeSpecialityCategory", "").IndexOf("Speciality") != -1)
            {
                cbxSpeciality.Checked = true;
            }
            if (items.IndexOf("SpecialityLevel") != -1)
            {
                cbxSpecialityLevel.Checked = true;
            }
            // SepcialityCategory, as spelled, is not a substring of CodeSpecialityCategory, so
            // only this exact name checks the box.
            if (items.IndexOf("SepcialityCategory") != -1)
            {
                cbxSepcialityCategory.Checked = true;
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
