/*
 * Picks the localized title for a shared lookup dialog page from the request's type value, and,
 * when type is employee, from its param value as well. Page_Load switches on type and calls
 * HRResource.GetResource with a Chinese default caption and a resource key. The text goes into the
 * protected title field, which the page markup can read when it renders.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HRWebUI.Public
{
    /// <summary>
    /// Holds no controls; all of its work is choosing the caption in Page_Load.
    /// </summary>
    public class DialogPost : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Assigned on every request, because each path through the switch, including default, sets
        /// it.
        /// </summary>
        protected string title;

        private void Page_Load(object sender, System.EventArgs e)
        {

            this.PrepareResources(typeof(DialogPost));

            // The Request indexer searches the query string, form, cookies and server variables in
            // turn, so type may arrive by GET or POST. A null value matches no case and goes to
            // default.
            string type = this.Request["type"];
            string param;
            // Case labels are exact, case-sensitive matches, e.g. "Employee" or "ORGUNIT" gets the
            // generic fallback caption.
            switch (type)
            {
                case "orgunit":
                    //部门querystring
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组织查询", "009020035469");//组织查询
                    break;
                // Only the employee type reads a second value, param, to choose a caption for
                // resigned, dismissed or transferred employees.
                case "employee":
                    param = this.Request["param"];
                    // A missing or unknown param lands in the inner default and gives the plain
                    // employee-query caption.
                    switch (param)
                    {
                        case "dimissionwithdraw":
                            {
                                title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("辞职职员查询", "009020035496");//辞职职员查询
                                break;
                            }
                        case "firewithdraw":
                            {
                                title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("辞退职员查询", "009020035497");//辞退职员查询
                                break;
                            }
                        case "redeploywithdraw":
                            {
                                title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("异动职员查询", "009020035498");//异动职员查询
                                break;
                            }
                        default:
                            {
                                title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员查询", "009020035470");//职员查询
                                break;
                            }
                    }
                    break;
                // The position lookup; the caption only names the query, and the comment below
                // describes a query-string format.
                case "position":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职位查询", "009020035471");//职位查询
                    //应聘职位qs=para0:id id(name/number)
                    break;
                // The caption for choosing an attendance period.
                case "attbizperiod":
                    //考勤周期
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("考勤周期", "009020035472");//考勤周期
                    break;
                case "job":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职务查询", "009020035473");//职务查询
                    break;
                case "jobcategory":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职务类别查询", "009020035474");//职务类别查询
                    break;
                case "grade":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职等查询", "009020035475");//职等查询
                    break;
                case "speciality":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职称查询", "009020035476");//职称查询
                    break;
                case "emptype":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("员工类别查询", "009020035477");//员工类别查询
                    break;
                case "specialitycategory":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职称类别查询", "009020035478");//职称类别查询
                    break;
                // The caption for choosing a reason code.
                case "INSReason":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择原因码", "009020035482");//选择原因码
                    break;
                // The caption for choosing a fee item.
                case "INSItem":
                    //非提出类的缴费项目
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择费用项目", "009020035479");//选择费用项目
                    break;
                case "specialitylevel":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职称级别查询", "009020035480");//职称级别查询
                    break;
                // These two captions name settings screens, not queries: team settings and HR
                // statistics indicator settings.
                case "MyTeamSetting":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("我的团队设置", "009020035483");//我的团队设置
                    break;
                case "MyHRISetting":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("HR统计指标设置", "009020035484");//HR统计指标设置
                    break;
                case "dimissionreason":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离职原因查询", "009020035485");//离职原因查询
                    break;
                // These four cases name different salary and salary-point item lookups; each has
                // its own resource key.
                case "salary_item":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("薪酬项目查询", "009020035486");//薪酬项目查询
                    break;
                case "salary_dot_data":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("薪点项目数据查询", "009020035487");//薪点项目数据查询
                    break;
                case "gz_salary_item":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("工资项目查询", "009020035488");//工资项目查询
                    break;
                case "salary_point_item":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("薪点项目查询", "009020035489");//薪点项目查询
                    break;
                case "unitobjective":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组织目标查询", "009020035490");//组织目标查询
                    break;
                case "employeeobjective":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("个人目标查询", "009020035493");//个人目标查询
                    break;
                // The caption for looking up data dictionary tables.
                case "table":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("数据字典表查询", "009020035491");//数据字典表查询
                    break;
                // The caption for looking up retired employees.
                case "reengage":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离退休职员查询", "009020035492");//离退休职员查询
                    break;
                case "outerlinkman":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("外部联系人查询", "009020035494");//外部联系人查询
                    break;
                // Uses an "applied position" caption with its own key, separate from the position
                // case.
                case "planposition":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("应聘职位", "009020035495");//应聘职位
                    break;
                // The caption for choosing a performance objective.
                case "selectObjectByName":
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择绩效目标", "009020035502");//选择绩效目标
                    break;
                // The fallback caption for any type not listed above, including a missing type.
                default:
                    title = Kingdee.ERP.HRMS.Common.HRResource.GetResource("F7查询", "009020035481");//F7查询
                    break;
            }

        }

        #region Web Form Designer generated code

        /// <summary>
        /// Registers Page_Load before base initialization, so the title is set during the page's
        /// Load stage.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Only the Load handler is wired, because the page has no controls with events.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
