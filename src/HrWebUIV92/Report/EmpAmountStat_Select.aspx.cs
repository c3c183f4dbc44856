/*
 * Prepares a report filter form. On first load it reads the user's permission range codes, and if
 * there are none it shows an alert and closes the window. Otherwise it fills the unit, level and
 * show-self-unit fields, either from a saved '|'-separated filter schema or from defaults. The
 * default unit is the employee's department, else the company, else the unit found under code
 * "KD01". It is kept only if its code starts with one of the range codes; otherwise the first
 * range code is used. The range codes are then joined into RangesCode, and BindStatLevel runs last
 * because it reads statLevel to choose the selected dropdown item.
 */
using System;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report {
    public class EmpAmountStat_Select : Kingdee.HR.Base.KDBasePage {
        protected System.Web.UI.WebControls.TextBox txtCompany;
        /// <summary>
        /// Holds the code of the unit chosen as the report scope, filled from the saved schema or
        /// from the default or first permitted unit.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        /// <summary>
        /// Carries the chosen level from the schema or default into BindStatLevel, which compares
        /// it with each generated level number.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        /// <summary>
        /// Receives the fourth schema value, or "0" when the saved string has fewer than four
        /// values.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowSelfUnit;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ckbShowSelfUnit;

        #region 事件处理
        private void Page_Load(object sender, System.EventArgs e)
        {

            //加载资源文件
            base.PrepareResources(typeof(EmpAmountStat_Select));

            //绑定过滤条件值
            if (!this.Page.IsPostBack)
            {
                //读取权限信息 如果权限范围为空则返回返回报表查询界面 并且显示提示信息

                string[] ranges = WebUtils.GetPermissionCode(new System.Guid("40B0A7A9-15F4-44F2-9E1D-4C2B34FC9E91"));

                //如果权限范围为空
                if (ranges.Length == 0)
                {
                    string script = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034344") + "');window.close();</script>";
                    Response.Write(script);
                    // Response.End stops the page after the script is written, so nothing below
                    // runs when the user has no range codes.
                    Response.End();
                    return;
                }

                Guid shareOUID = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());

                //取得用户所在的部门，没有部门拿公司，两者都没有就拿集团(用户有可能没有雇员关系)
                string defaultUnitCode = "";
                string defaultUintName = "";
                // Without an employee record defaultUnitCode stays empty, so the prefix test below
                // fails for every non-empty range code and the first range is used.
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
                        // Reached only when the employee has neither department nor company; the
                        // unit is looked up in the shared framework by the fixed code "KD01".
                        Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit shareSetOU = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(shareOUID, "KD01");
                        defaultUnitCode = shareSetOU.Code;
                        defaultUintName = shareSetOU.Name;
                    }
                }


                //如果取到了方案那么绑定保存过的参数到界面
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // new Guid throws unless SchemaId is a GUID string; HighLevels is split into
                    // unit code, unit name, level and an optional fourth value.
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema schema = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new System.Guid(Request["SchemaId"]));
                    string param = schema.HighLevels;
                    string[] paramItem = param.Split('|');
                    this.unitcode.Value = paramItem[0];
                    this.txtCompany.Text = paramItem[1];
                    statLevel.Value=paramItem[2];
                    // A saved string with only three values makes paramItem[3] throw, and the
                    // catch turns that into "0".
                    try
                    {
                        this.hdShowSelfUnit.Value = paramItem[3];
                    }
                    catch
                    {
                        this.hdShowSelfUnit.Value = "0";
                    }
                }
                else//如果没有方案绑定默认参数
                {
                    bool blCheck = false;
                    // Case-insensitive prefix test: range "01.02" accepts department "01.02.05"
                    // but not "01.03".
                    foreach (string strRanger in ranges)
                    {
                        if (defaultUnitCode.ToUpper().IndexOf(strRanger.ToUpper()) == 0)
                        {
                            blCheck = true;
                            break;
                        }
                    }
                    if (blCheck)
                    {
                        this.txtCompany.Text = defaultUintName;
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
                    // Default level for a new filter; an item is preselected only if this equals
                    // one of the numbers BindStatLevel generates.
                    statLevel.Value = "200";
                }

                // Joins the range codes with commas, e.g. ["01", "02"] becomes "01,02".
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
                // Must come after the statLevel assignments above, since BindStatLevel reads
                // statLevel to pick the selected item.
                this.BindStatLevel();
            }
        }
        /// <summary>
        /// Kept in view state so the joined codes survive postbacks, which skip rebuilding them;
        /// reads as an empty string until first set.
        /// </summary>
        protected string RangesCode
        {
            get {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["RangesCode"].ToString();
                }
            }
            set { this.ViewState["RangesCode"] = value; }
        }

        /// <summary>
        /// 绑定统计层级
        /// </summary>
        private void BindStatLevel()
        {
            //取当前存在的最大层级
            string maxLength = OrganizationalUnit.GetMaxLengthCode();
            // The level count is the number of '.'-separated segments in the longest code, e.g.
            // "01.02.03" gives items "1", "2" and "3".
            string[] maxLengthArr = maxLength.Split('.');
            int len = maxLengthArr.Length;
            for (int index = 0; index < len; index++)
            {
                ListItem newItem = new ListItem((index + 1).ToString(),(index+1).ToString());
                this.ddlStatLevel.Items.Add(newItem);
                // Items are appended in order, so Items[index] is the one just added; when no
                // number matches statLevel, the dropdown shows its first item.
                if (statLevel.Value == (index + 1).ToString())
                {
                    ddlStatLevel.Items[index].Selected = true;
                }
            }
            ddlStatLevel.DataBind();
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
