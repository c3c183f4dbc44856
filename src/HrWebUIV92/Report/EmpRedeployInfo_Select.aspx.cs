/*
 * Builds the filter page for the personnel-change analysis reports. On first load it picks the
 * permission object by the `Type` query value and closes the window with an alert when the user
 * has no range codes. It then sets a default unit, the year/quarter/month time-type list and a
 * start/stop date window chosen by the `advance` query value. After that it either restores a
 * saved filter schema or applies the initial defaults. Finally it stores the comma-joined range
 * codes in view state and builds the statistic-level dropdown from the longest unit code.
 */
using System;
using System.Web.UI.WebControls;
using KDBusinessFacade = Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using KDHumnSystemFrameWork = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Framework = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 人事异动情况分析 类定义文件
    /// </summary>
    public class EmpRedeployInfo_Select : KDBasePage
    {
        #region 页面控件
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rbnNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rbnSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rbnAllSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ckbAllSubUnitHomeEmp;
        protected System.Web.UI.WebControls.CheckBox cbxShowDetail;
        protected System.Web.UI.WebControls.DropDownList ddlTimeType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdStopDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdStartDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        #endregion

        #region 属性定义
        /// <summary>
        /// Held in `ViewState` so the joined range codes survive postbacks; it returns an empty
        /// string until first set.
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

        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
        {         
            PrepareResources(typeof(EmpRedeployInfo_Select));
            
            // All setup runs only on first load; postbacks keep the posted field values.
            if (!IsPostBack)
            {
                //报表字典转移2008-2-14
                cbxShowDetail.Text = HRResource.GetResource("显示明细", "009020034637");
            
                #region 获取权限
                string[] rangesCode;
                // A `Type` of "EmpRedeployInfo" selects one permission object; any other value,
                // including a missing one, selects the other.
                if (Request["Type"] == "EmpRedeployInfo")
                {
                    rangesCode = WebUtils.GetPermissionCode(new Guid("ECCAF6C2-4E45-4E7E-BF38-8FA565D04476"));
                }
                else
                {
                    rangesCode = WebUtils.GetPermissionCode(new Guid("E4808C18-CF8E-463A-B81D-8D546C8FA4ED"));
                }

                if (rangesCode.Length == 0)
                {
                    // The alert closes the window, and `Response.End` stops the rest of the page.
                    string s = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034632") + "');window.close();</script>";
                    Response.Write(s);
                    Response.End();
                    return;
                }
                #endregion
                #region 获取默认选择
                //报表字典转移2008-2-14
                cbxShowDetail.Text = HRResource.GetResource("显示明细", "009020034637");

                Guid frameworkId = Framework.BaseFramework.ID;
                string currentUserName=WebUtils.GetCurrentUserName();
                User user = KDBusinessFacade.UserSystem.User.GetUser(currentUserName);
                // If the user has no owner employee, `unitCode` stays empty. The prefix test below
                // then fails for every non-empty range code, and the first range code becomes the
                // default.
                string unitCode = string.Empty;
                string unitName = string.Empty;
                Employee employee = user.Owner;
                if (employee != null)
                {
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
                }
                ddlTimeType.Items.Clear();
                // Item values "0", "1" and "2" match their indexes, which is what a restored
                // schema stores and sets back through `SelectedIndex`.
                ddlTimeType.Items.Add(new ListItem(HRResource.GetResource("年份", "009020034585"), "0"));
                ddlTimeType.Items.Add(new ListItem(HRResource.GetResource("季度", "009020034586"), "1"));
                ddlTimeType.Items.Add(new ListItem(HRResource.GetResource("月份", "009020034587"), "2"));

                // With "weight" the view is yearly and starts one year back; otherwise it is
                // monthly and starts three months back. The dates use the current culture's short
                // date format.
                if (Request.QueryString["advance"] == "weight")
                {     //加权平均法
                    ddlTimeType.SelectedIndex = 0;
                    hdStartDate.Value = DateTime.Today.AddYears(-1).ToShortDateString();
                }
                else
                {          //移动平均法
                    ddlTimeType.SelectedIndex = 2;
                    hdStartDate.Value = DateTime.Today.AddMonths(-3).ToShortDateString();
                }
                
                hdStopDate.Value = DateTime.Today.ToShortDateString();
                cbxShowDetail.Checked = false;
                ckbAllSubUnitHomeEmp.Checked = false;
                #endregion

                #region 查询载入先前条件
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    #region 修改指定条件
                    FilterSchema filter = new FilterSchema(new Guid(Request["SchemaId"]));
                    string highLevels = filter.HighLevels;
                    // `HighLevels` is split on '~': index 0 is the unit code, 1 the unit name, 2
                    // and 3 the start and stop dates, 4 the time-type index, 5 show-detail, 6 the
                    // statistic level and 7 the all-sub-unit flag.
                    string[] sourceString = highLevels.Split('~');

                    // A user schema restores the unit and dates. A system schema ignores them and
                    // uses the user's default unit, with a one-month window ending today.
                    if (filter.SchemeType != FilterSchemeType.System)
                    {
                        unitcode.Value = sourceString[0];
                        txtCompany.Text = sourceString[1];
                        hdStartDate.Value = sourceString[2];
                        hdStopDate.Value = sourceString[3];
                    }
                    else
                    {
                        bool isCurrentRange = false;
                        foreach (string userRangeCode in rangesCode)
                        {
                            // This is a case-insensitive prefix test. Unit "01.02.03" matches
                            // range "01.02", and so does any code starting with "01.02".
                            if (unitCode.ToUpper().IndexOf(userRangeCode.ToUpper()) == 0)
                            {
                                isCurrentRange = true;
                                break;
                            }
                        }

                        if (isCurrentRange)
                        {
                            txtCompany.Text = unitName;
                            unitcode.Value = unitCode;
                        }
                        else
                        {
                            OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangesCode[0]);
                            txtCompany.Text = org.Name;
                            unitcode.Value = rangesCode[0];
                        }
                        // This replaces the three-month or one-year window set above.
                        hdStartDate.Value = DateTime.Today.AddMonths(-1).ToShortDateString();
                        hdStopDate.Value = DateTime.Today.ToShortDateString();
                    }
                    // Parts 4 to 7 are restored for both schema types; `Int32.Parse` and
                    // `Boolean.Parse` throw on malformed text, and a string with fewer than eight
                    // parts throws on indexing.
                    ddlTimeType.ClearSelection();
                    ddlTimeType.SelectedIndex = Int32.Parse(sourceString[4]);
                    cbxShowDetail.Checked = Boolean.Parse(sourceString[5]);
                    statLevel.Value = sourceString[6];
                    ckbAllSubUnitHomeEmp.Checked = Boolean.Parse(sourceString[7]);
                    #endregion
                }
                else
                {
                    #region 初始条件
                    bool isCurrentUnitRange = false;
                    foreach (string userRangeCode in rangesCode)
                    {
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
                        OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangesCode[0]);
                        txtCompany.Text = org.Name;
                        unitcode.Value = rangesCode[0];
                    }
                    // Default statistic level when no schema is restored; `BindStatLevel` selects
                    // a numbered item only if one has this value.
                    statLevel.Value = "200";
                    #endregion
                }
                #endregion

                {
                    //获取权限范围编码
                    string rangesTemp = string.Empty;                    
                    // For example, {"01","02"} becomes "01,02"; this runs for both the restored
                    // and the default branch.
                    foreach (string userRangeCode in rangesCode)
                    {
                        if (rangesTemp != string.Empty)
                        {
                            rangesTemp += ",";
                        }
                        rangesTemp += userRangeCode;
                    }
                    RangesCode = rangesTemp;

                    // This must follow the branches above, because the selection is matched
                    // against `statLevel.Value`.
                    BindStatLevel();
                }
            }
        }
        #endregion

        #region 绑定统计级次

        /// <summary>
        /// Adds one item "1".."n" per '.'-separated segment of the longest unit code; "01.02" gives
        /// "1" and "2". It marks selected the item whose value equals `statLevel.Value`.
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

        #endregion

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
