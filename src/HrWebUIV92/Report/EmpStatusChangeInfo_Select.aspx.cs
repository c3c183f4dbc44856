/*
 * Builds the filter page for the employee status change report. On first load it reads the user's
 * permission range codes for this report, and it stops with an alert and a redirect of the parent
 * frame if there are none. It then fills a checkbox list with thirteen change kinds and picks a
 * default unit and a date range that runs from one month back to today. A SchemaId in the request
 * restores a saved filter from that schema's HighLevels string. Postbacks skip all of this, so the
 * controls and RangesCode keep what view state holds.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report {
    /// <summary>
    /// EmpStatusChangeInfo_Select 的摘要说明。
    /// </summary>
    public class EmpStatusChangeInfo_Select : KDBasePage {
        /// <summary>
        /// Holds the earlier date of the range and hdDate1 the later one, both as short date
        /// strings; hdunitcode and txtCompany carry the chosen unit's code and display name.
        /// </summary>
        protected HtmlInputHidden hdDate;
        protected HtmlInputHidden hdDate1;
        protected TextBox txtCompany;
        protected CheckBoxList rdEmployeeStatus;
        protected HtmlInputHidden hdunitcode;
        //人员表控制初始化
        protected string RangesCode {
            // Returns an empty string when nothing has been stored yet, so callers never get null.
            get {
                if (ViewState["RangesCode"] == null) {
                    return string.Empty;
                }

                return ViewState["RangesCode"].ToString();
            }

            set {
                ViewState["RangesCode"] = value;
            }
        }

        private void Page_Load(object sender, System.EventArgs e) {
            base.PrepareResources(typeof(EmpStatusChangeInfo_Select));
            

            if (!IsPostBack) {


                // Each returned code acts as a unit code prefix in the checks below.
                string[] m_ranges = WebUtils.GetPermissionCode(new Guid("C6227DBB-BDF4-4864-8236-E551DE40470C"));
                if (m_ranges.Length == 0) {
                    string strScript = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034719") + "');parent.self.location = 'WebReport_Main.aspx?ReportType=1';</script>";
                    Response.Write(strScript);
                    // Response.End stops the page, and the return keeps the setup code from
                    // running if execution continues.
                    Response.End();
                    return;
                }

                // Every branch below overwrites this placeholder.
                txtCompany.Text = HRResource.GetResource("默认查看范围", "009020034242");

                rdEmployeeStatus.RepeatColumns = 4;
                rdEmployeeStatus.RepeatDirection = RepeatDirection.Horizontal;

                // Order matters: a saved schema's flags are applied by position, so the i-th flag
                // maps to the i-th item here, and reordering or inserting items shifts saved
                // filters. Only the first item starts selected.
                ListItem item = new ListItem();
                item.Text = HRResource.GetResource("入司", "009020034710");
                item.Value = "1";
                item.Selected = true;
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("转正", "009020034711");
                item.Value = "2";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("离职", "009020034712");
                item.Value = "3";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("离退休", "009020034713");
                item.Value = "4";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("内部异动", "009020034714");
                item.Value = "5";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("异动调入", "009020034721");
                item.Value = "6";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("异动调出", "009020034722");
                item.Value = "7";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("在职转不在职", "009020034723");
                item.Value = "8";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("不在职转在职", "009020034724");
                item.Value = "9";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("借调调出", "009020034725");
                item.Value = "10";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("借调调入", "009020034726");
                item.Value = "11";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("借调调回", "009020034727");
                item.Value = "12";
                rdEmployeeStatus.Items.Add(item);

                item = new ListItem();
                item.Text = HRResource.GetResource("职级变动", "009020034728");
                item.Value = "13";
                rdEmployeeStatus.Items.Add(item);


                Guid rootOfUnit = BaseFramework.ID;
                string unitCode = "";
                string unitName = "";
                // If the user has no owning employee, unitCode stays empty, and the prefix test
                // below then fails for every non-empty range, which forces the first-range
                // fallback.
                User user = User.GetUser(WebUtils.GetCurrentUserName());
                Employee emp = user.Owner;
                if (emp != null) {
                    OrganizationalUnit unit = emp.OrganizationalUnit;
                    unitCode = unit.Code;
                    unitName = unit.Name;
                }
                if (Request["SchemaId"] != null && Request["SchemaId"] != "") {
                    // A malformed SchemaId makes the Guid constructor throw.
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));

                    string strExt = schema.HighLevels;

                    // HighLevels is split on '~': field 0 holds the status flags, fields 1 and 2
                    // hold the dates, field 3 the unit code and field 4 the unit name.
                    string[] str = strExt.Split('~');

                    string[] ss = str[0].Split('!');

                    // Flags are split on '!' and "1" means selected. For example, "1!0!1" selects
                    // items one and three and clears item two, and later items keep their
                    // defaults. More than thirteen flags would index past the list.
                    for (int i = 0; i < ss.Length; i++) {
                        rdEmployeeStatus.Items[i].Selected = ss[i] == "1" ? true : false;
                    }
                    // Non-private schemas restore their saved dates and unit. Private ones restore
                    // only the status flags and recompute the unit and dates just as the no-schema
                    // branch does.
                    if (schema.SchemeType != FilterSchemeType.PrivateSchema) {
                        hdDate.Value = str[1];
                        hdDate1.Value = str[2];
                        hdunitcode.Value = str[3];
                        txtCompany.Text = str[4];
                    } else {
                        bool isRight = false;
                        foreach (string s in m_ranges) {
                            // IndexOf == 0 means the unit code starts with the range code,
                            // ignoring case. For example, range "01" matches unit "0103" but not
                            // "1001".
                            if (unitCode.ToUpper().IndexOf(s.ToUpper()) == 0) {
                                isRight = true;
                                break;
                            }
                        }
                        if (isRight) {
                            txtCompany.Text = unitName;
                            hdunitcode.Value = unitCode;
                           
                        } else {
                            // The fallback uses the first permitted range, which the empty check
                            // above guarantees exists, and looks its unit up under the framework
                            // root.
                            OrganizationalUnit tmpUnit = OrganizationalUnit.GetOrganizationalUnit(rootOfUnit,
                                                                      m_ranges[0]);
                            txtCompany.Text = tmpUnit.Name;
                            hdunitcode.Value = m_ranges[0];
                        }
                        hdDate1.Value = DateTime.Now.ToShortDateString();
                        // AddMonths keeps the day where it can and clamps it to the shorter
                        // month's last day where it cannot.
                        hdDate.Value = DateTime.Now.AddMonths(-1).ToShortDateString();

                    }
                } else {
                    // Same unit selection as the private-schema branch.
                    bool isRight = false;
                    foreach (string s in m_ranges) {
                        if (unitCode.ToUpper().IndexOf(s.ToUpper()) == 0) {
                            isRight = true;
                            break;
                        }
                    }
                    if (isRight) {
                        txtCompany.Text = unitName;
                        hdunitcode.Value = unitCode;
                    } else {
                        OrganizationalUnit tmpUnit = OrganizationalUnit.GetOrganizationalUnit(rootOfUnit,
                                                                                              m_ranges[0]);
                        txtCompany.Text = tmpUnit.Name;
                        hdunitcode.Value = m_ranges[0];
                    }
                    hdDate1.Value = DateTime.Now.ToShortDateString();
                    hdDate.Value = DateTime.Now.AddMonths(-1).ToShortDateString();
                }

                //设置人员构造范围
                string rangesCode = string.Empty;
                // Joins the ranges with commas, so {"01","02"} becomes "01,02", and a single range
                // gets no comma.
                foreach (string ranges in m_ranges) {
                    if (rangesCode != string.Empty) {
                        rangesCode += ",";
                    }
                    rangesCode += ranges;
                }
                RangesCode = rangesCode;
            }
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that Page_Load is attached to Load before
        /// the page lifecycle reaches it.
        /// </summary>
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
