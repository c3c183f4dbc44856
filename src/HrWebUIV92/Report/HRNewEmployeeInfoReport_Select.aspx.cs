/*
 * Sets up the filter form for a report: a date range, an organizational unit, a set of grouping
 * checkboxes and a job system dropdown. On the first request only, Page_Load reads the user's
 * permission codes and stops the page if there are none. It stores the codes in RangesCode and
 * works out the user's own unit. Then it either restores a saved filter scheme named by the
 * SchemaId query value, through BindShowItem, or applies defaults. BindJobSystem runs last because
 * it needs the job system id taken from the scheme; postbacks skip all of this and rely on
 * ViewState.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Framework = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem; 

namespace HrWebUIV92.Report
{
    public partial class HRNewEmployeeInfoReport_Select : KDBasePage
    {
        /// <summary>
        /// The grouping checkboxes are ticked from saved scheme text by BindShowItem; on a first
        /// visit only cbxDept and cbxWorkPeriod start ticked.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxDept;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxStructure;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxEdu;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxWorkPeriod;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxCodeSpecialityCategory;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxAge;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSex;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxMarry;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxEnterType;
        /// <summary>
        /// Filled by BindJobSystem with one item per job system, valued by its ID as a string.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlJobSystem;
        //专业
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpeciality;
        //专业归类
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSepcialityCategory;
        //专业级别
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbxSpecialityLevel;
        /// <summary>
        /// Set to "0" when a saved scheme holds no job system id; otherwise it is left as it is.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowJobSys;
        /// <summary>
        /// Holds the chosen unit's code, while txtUnit shows the unit's name.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitCode;
        /// <summary>
        /// hdDate and hdDate1 hold the start and end of the date range as short date strings; by
        /// default they run from one month before today up to today.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
        protected System.Web.UI.WebControls.TextBox txtUnit;
        protected System.Web.UI.WebControls.TextBox txtEmpType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmpTypeCode;
        /// <summary>
        /// Comma-joined permission codes, kept in ViewState so they survive postbacks; reads as an
        /// empty string when never set.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return (this.ViewState["RangesCode"].ToString());
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }


        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(HrWebUIV92.Report.HRNewEmployeeInfoReport_Select));
            // All setup runs only on the first request, so postbacks keep what the user entered.
            if (!this.Page.IsPostBack)
            {
                this.cbxDept.Attributes.Add("onclick", "check()");
                this.cbxStructure.Attributes.Add("onclick", "check()");
                // AddMonths clamps to the month's length, so on the 31st, after a 30-day month,
                // the start date becomes the 30th.
                this.hdDate.Value = DateTime.Today.AddMonths(-1).ToShortDateString();
                this.hdDate1.Value = DateTime.Today.ToShortDateString();
                string jobSysId = string.Empty;
                // Each returned code is used below as a unit-code prefix and as a unit code that
                // can be looked up.
                string[] strrange = WebUtils.GetPermissionCode(new Guid("A221C8D0-C03F-441B-B206-F6CD2265AB70"));
                // With no codes, the script alerts the user and sends the parent frame back to the
                // report list; Response.End stops the page, so nothing after it runs.
                if (strrange.Length == 0)
                {
                    //您的权限范围为空，请与系统管理员联系。
                    string script = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034270")
                        + "');parent.self.location = 'WebReport_Main.aspx?ReportType=1';</script>";
                    Response.Write(script);
                    Response.End();
                    return;
                }
                // Joins the codes with commas, so {"01","02"} becomes "01,02".
                string strdept = string.Empty;
                foreach (string str in strrange)
                {
                    if (strdept != string.Empty)
                        strdept += ",";
                    strdept += str;
                }
                this.RangesCode = strdept;

                Guid ID = Framework.BaseFramework.ID;
                User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());
                string strcode = "";
                string strname = "";
                // The user's own unit comes from the department first, then the company, then unit
                // "KD01"; with no owner, strcode stays empty and the prefix tests below fall back
                // to the first permitted unit.
                if (user.Owner != null)
                {
                    if (user.Owner.Department != null)
                    {
                        strcode = user.Owner.Department.Code;
                        strname = user.Owner.Department.Name;
                    }
                    else if (user.Owner.Company != null)
                    {
                        strcode = user.Owner.Company.Code;
                        strname = user.Owner.Company.Name;
                    }
                    else
                    {
                        OrganizationalUnit OrganizationUnit = OrganizationalUnit.GetOrganizationalUnit(ID, "KD01");
                        strcode = OrganizationUnit.Code;
                        strname = OrganizationUnit.Name;
                    }
                }
                // A malformed SchemaId makes the Guid constructor throw a FormatException.
                if (base.Request["SchemaId"] != null && base.Request["SchemaId"] != "")
                {
                    FilterSchema filter = new FilterSchema(new Guid(base.Request["SchemaId"]));
                    string highlevels = filter.HighLevels;
                    // The scheme text is '~'-separated: [0] grouping names, [1] job system id, [2]
                    // unit code, [3] unit name, [4] start date, [5] end date; fewer parts than an
                    // index used makes the lookup throw.
                    string[] strarr = highlevels.Split('~');
                    if (strarr[1] != "")
                    {
                        jobSysId = strarr[1];
                    }
                    else
                    {
                        this.hdShowJobSys.Value = "0";
                    }
                    BindShowItem(strarr[0]);
                    // Non-default schemes restore the saved unit and dates, while the default
                    // scheme recomputes them from today and the user's permissions.
                    if (filter.SchemeType != FilterSchemeType.DefaultScheme)
                    {
                        this.txtUnit.Text = strarr[3];
                        this.hdUnitCode.Value = strarr[2];
                        this.hdDate.Value = strarr[4];
                        this.hdDate1.Value = strarr[5];
                    }
                    else
                    {
                        this.hdDate.Value = DateTime.Today.AddMonths(-1).ToShortDateString();
                        this.hdDate1.Value = DateTime.Today.ToShortDateString();
                        bool flag = false;
                        foreach (string str in strrange)
                        {
                            // The match is a case-insensitive prefix test, so permission code
                            // "01" accepts unit code "0102". With no match, the first permitted
                            // unit is used instead.
                            if (strcode.ToUpper().IndexOf(str.ToUpper()) == 0)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (flag)
                        {
                            this.txtUnit.Text = strname;
                            this.hdUnitCode.Value = strcode;
                        }
                        else
                        {
                            OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(ID, strrange[0]);
                            this.txtUnit.Text = org.Name;
                            this.hdUnitCode.Value = strrange[0];
                        }
                    }
                }
                else
                {
                    this.cbxDept.Checked = true;
                    this.cbxWorkPeriod.Checked = true;
                    bool flag = false;
                    foreach (string str in strrange)
                    {
                        if (strcode.ToUpper().IndexOf(str.ToUpper()) == 0)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag)
                    {
                        this.txtUnit.Text = strname;
                        this.hdUnitCode.Value = strcode;
                    }
                    else
                    {
                        OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(ID, strrange[0]);
                        this.txtUnit.Text = org.Name;
                        this.hdUnitCode.Value = strrange[0];
                    }
                }
                // Called after the scheme is read so that jobSysId is known; an empty id leaves no
                // item marked as selected.
                BindJobSystem(jobSysId);
            }
        }

        /// <summary>
        /// Adds each job system to the dropdown and selects the one whose ID matches jobId,
        /// ignoring case so that GUID strings in either case match.
        /// </summary>
        private void BindJobSystem(string jobId)
        {
            ArrayList jsylist = JobSystem.GetJobSystemList();
            foreach (JobSystem jsy in jsylist)
            {
                ListItem item = new ListItem();
                item.Text = jsy.JobSystemName;
                item.Value = jsy.JobSystemID.ToString();
                this.ddlJobSystem.Items.Add(item);
                if (jobId != string.Empty)
                {
                    if (jobId.ToLower() == jsy.JobSystemID.ToString().ToLower())
                    {
                        item.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ticks each checkbox whose name occurs anywhere in items; the test is a case-sensitive
        /// substring search, so separators do not matter.
        /// </summary>
        private void BindShowItem(string items)
        {
            if (items.IndexOf("Dept") != -1)
            {
                this.cbxDept.Checked = true;
            }
            if (items.IndexOf("Structure") != -1)
            {
                this.cbxStructure.Checked = true;
            }
            if (items.IndexOf("Edu") != -1)
            {
                this.cbxEdu.Checked = true;
            }
            if (items.IndexOf("WorkPeriod") != -1)
            {
                this.cbxWorkPeriod.Checked = true;
            }
            if (items.IndexOf("CodeSpecialityCategory") != -1)
            {
                this.cbxCodeSpecialityCategory.Checked = true;
            }
            if (items.IndexOf("Age") != -1)
            {
                this.cbxAge.Checked = true;
            }
            if (items.IndexOf("Sex") != -1)
            {
                this.cbxSex.Checked = true;
            }
            if (items.IndexOf("Marry") != -1)
            {
                this.cbxMarry.Checked = true;
            }
            // "Speciality" is also part of "SpecialityLevel" and "CodeSpecialityCategory", so
            // those names are removed before the test; for example "SpecialityLevel,Age" becomes
            // ",Age", so only the level and age boxes are ticked.
            if (items.Replace("SpecialityLevel", "").Replace("CodeSpecialityCategory", "").IndexOf("Speciality") != -1)
            {
                this.cbxSpeciality.Checked = true;
            }
            if (items.IndexOf("SpecialityLevel") != -1)
            {
                this.cbxSpecialityLevel.Checked = true;
            }
            // The spelling "SepcialityCategory" differs from "SpecialityCategory", so
            // "CodeSpecialityCategory" does not tick this box.
            if (items.IndexOf("SepcialityCategory") != -1)
            {
                this.cbxSepcialityCategory.Checked = true;
            }
            if (items.IndexOf("EnterType") != -1)
            {
                this.cbxEnterType.Checked = true;
            }
        }

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent attaches Page_Load to Load before base.OnInit runs, so the handler
        /// is in place for this request.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
