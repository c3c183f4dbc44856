/*
 * Builds the filter page for an employee salary statistics report. Every request first checks the
 * session's user-group type through `CheckDog` and sends the user to an error page if that call
 * throws. On first load it reads the user's permitted range codes and stops with a script redirect
 * when there are none. It then fills the unit, period and statistic-level fields, either from a
 * saved filter schema named in the query string or from defaults: the user's own unit and the
 * current payroll period. Last, it stores the joined range codes in view state and builds the
 * level dropdown.
 */
using System;
using System.Web.UI.WebControls;
using KDBusinessFacade = Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Framework = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;

namespace HRWebUI.Report
{
    /// <summary>
    /// 人员工资统计 类定义文件
    /// </summary>
    public class EmployeeSalaryViewCondition : KDBasePage
    {
        #region 页面控件
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected System.Web.UI.HtmlControls.HtmlInputText YearFrom;
        protected System.Web.UI.HtmlControls.HtmlInputText MonthFrom;
        protected System.Web.UI.HtmlControls.HtmlInputText TimesFrom;
        protected System.Web.UI.HtmlControls.HtmlInputText YearTo;
        protected System.Web.UI.HtmlControls.HtmlInputText MonthTo;
        protected System.Web.UI.HtmlControls.HtmlInputText TimesTo;         
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(EmployeeSalaryViewCondition));
            
            #region 处理只有指定用户组才能访问
            // The session value, when present, replaces this fixed default before the check, and
            // the check runs on postbacks as well as on first load.
            string userGroupType = "jlr";
            if (this.Session["UserGroupType"] != null)
            {
                userGroupType = this.Session["UserGroupType"].ToString();
            }

            try
            {
                SystemManager.LoginLib.CheckDog(userGroupType);
            }
            catch (Exception ex)
            {
                // Any exception from the check ends `Page_Load` here, so no defaults are set.
                RedirectErrorPage(this, ex);
                return;
            }
            #endregion
            
            // Defaults are filled only on first load; on postback the fields keep their posted
            // values.
            if (!Page.IsPostBack)
            {
                string currentUserName = WebUtils.GetCurrentUserName();
                new UserInfo();

                #region 获取权限
                // Each returned code is a unit-code prefix the user may report on; the list
                // decides the default unit and feeds `RangesCode`.
                string[] rangesCode = WebUtils.GetPermissionCode(new Guid("867CE51C-BFEC-42F8-9E71-042A80CF10BF"));

                if (rangesCode.Length == 0)
                {
                    // The script sends the parent frame to the error page with the message
                    // URL-encoded into the query string; `Response.End` stops the response, so
                    // nothing below runs.
                    string s = "<script>parent.self.location = '../ErrHandle/ErrorInfo.aspx?ErrorText=" + Server.UrlEncode(HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034344"))
                        + "';</script>";
                    Response.Write(s);
                    Response.End();
                    return;
                }
                #endregion

                #region 获取默认选择

                Guid frameworkId = Framework.BaseFramework.ID;
                User user = KDBusinessFacade.UserSystem.User.GetUser(currentUserName);
                string unitCode,unitName;

                // The default unit is chosen in order: the owner's department, then the owner's
                // company, then the unit coded "KD01" in the base framework.
                Employee employee = user.Owner;
                if (employee.Department != null)
                {
                    unitCode = employee.Department.Code;
                    unitName = employee.Department.Name;
                }
                else if (employee.Company != null)
                {
                    unitCode = employee.Company.Code;
                    unitName = employee.Company.Name;
                }
                else
                {
                    OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(frameworkId, "KD01");
                    unitCode = org.Code;
                    unitName = org.Name; 
                }
                #endregion
                #region 处理URL传来的SchemaID来恢复用户上次选择
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // `HighLevels` is split on '~': index 0 is the unit code, 1 the unit name, 2
                    // the start period, 3 the stop period and 4 the statistic level.
                    FilterSchema filter = new FilterSchema(new Guid(Request["SchemaId"]));
                    string highLevels = filter.HighLevels;
                    string[] sourceString = highLevels.Split('~');

                    unitcode.Value = sourceString[0];
                    txtCompany.Text = sourceString[1];
                    statLevel.Value = sourceString[4];

                    string startDate = sourceString[2];
                    string stopDate = sourceString[3];

                    // A period is either "0" for unset, which leaves the fields blank, or a
                    // YYYYMMTT string; for "YYYY0312" the month becomes "3" and the run number
                    // becomes "12", because `Convert.ToInt32` drops leading zeros.
                    if (startDate != "0")
                    {
                        YearFrom.Value = startDate.Substring(0, 4);
                        MonthFrom.Value = Convert.ToInt32(startDate.Substring(4, 2)).ToString();
                        TimesFrom.Value = Convert.ToInt32(startDate.Substring(6, 2)).ToString();
                    }

                    if (stopDate != "0")
                    {
                        YearTo.Value = stopDate.Substring(0, 4);
                        MonthTo.Value = Convert.ToInt32(stopDate.Substring(4, 2)).ToString();
                        TimesTo.Value = Convert.ToInt32(stopDate.Substring(6, 2)).ToString();
                    }
                }
                #endregion
                else
                {
                    #region 初始条件
                    // Without a saved schema, the user's own unit is used only if it falls inside
                    // a permitted range.
                    bool isCurrentUnitRange = false;
                    //检查当前责任人是否在当前报表可用范围
                    foreach (string userRangeCode in rangesCode)
                    {
                        // This is a case-insensitive prefix test, so a unit whose code starts with
                        // any permitted range code counts as within range.
                        if (unitCode.ToUpper().IndexOf(userRangeCode.ToUpper()) == 0)
                        {
                            isCurrentUnitRange = true;
                            break;
                        }
                    }

                    if (isCurrentUnitRange)
                    {
                        txtCompany.Text = unitName;
                        unitcode.Value = unitCode;
                    }
                    else
                    {
                        // Otherwise the first permitted range code becomes the default, and its
                        // name is looked up in the base framework.
                        OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangesCode[0]);
                        txtCompany.Text = org.Name;
                        unitcode.Value = rangesCode[0];
                    }

                    //得到当前会计年月期，设置查询期间的默认值
                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    try
                    {
                        EmployeeSalaryViewXmlDoc empSal = new EmployeeSalaryViewXmlDoc();
                        // The hashtable supplies year, period and run number, and both ends of the
                        // query range are set to that same current period; if the lookup or a key
                        // fails, the empty catch leaves the period fields blank.
                        ht = empSal.GetPaCurClsYearPeriod(currentUserName);

                        YearFrom.Value = ht["CurrentYear"].ToString();
                        MonthFrom.Value = ht["CurrentPeriod"].ToString();
                        TimesFrom.Value = ht["CurrentPutNo"].ToString();

                        YearTo.Value = ht["CurrentYear"].ToString();
                        MonthTo.Value = ht["CurrentPeriod"].ToString();
                        TimesTo.Value = ht["CurrentPutNo"].ToString();
                    }
                    catch
                    {
                    }

                    // Levels in the dropdown start at 1, so "0" matches no item and
                    // `BindStatLevel` marks none as selected.
                    statLevel.Value = "0";
                    #endregion
                }
                {
                    //获取权限范围编码
                    string rangesTemp = string.Empty;
                    // Runs after either branch; for example, {"01","02.03"} becomes "01,02.03".
                    foreach (string userRangeCode in rangesCode)
                    {
                        if (rangesTemp != string.Empty)
                        {
                            rangesTemp += ",";
                        }
                        rangesTemp += userRangeCode;
                    }
                    RangesCode = rangesTemp;

                    // This must run after `statLevel.Value` is set, because the selection is
                    // matched against it.
                    BindStatLevel();
                }
            }
        
        }

        #region 属性定义
        /// <summary>
        /// Kept in `ViewState` so the joined range codes survive postbacks; it reads as an empty
        /// string until it is first set.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["RangesCode"].ToString();
                }
            }
            set { ViewState["RangesCode"] = value; }
        }
        #endregion

        /// <summary>
        /// Adds one numbered item per '.'-separated segment of the longest unit code; for
        /// "01.02.03" the items are "1", "2" and "3". It selects the item equal to
        /// `statLevel.Value`, if any.
        /// </summary>
        private void BindStatLevel()
        {
            string maxLength = OrganizationalUnit.GetMaxLengthCode();

            string[] codes = maxLength.Split('.');

            for ( int i = 0,length = codes.Length; i < length; i ++)
            {
                ListItem listItem = new ListItem((i + 1).ToString(),(i + 1).ToString());
                ddlStatLevel.Items.Add(listItem);

                if (statLevel.Value == (i + 1).ToString())
                {
                    ddlStatLevel.Items[i].Selected = true;
                }
            }

            this.ddlStatLevel.DataBind();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// `InitializeComponent` hooks `Page_Load` to `Load` before `base.OnInit` runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
