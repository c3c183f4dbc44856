/*
 * Sets up a report's advanced filter panel. On the first request it reads the user's permission
 * codes and stops with an alert when there are none. Otherwise it fills the unit box and four
 * category check boxes, either from a saved filter schema named by the SchemaId query parameter or
 * from the user's own unit, falling back to the first permitted code. The codes are also joined
 * into RangesCode in ViewState, because Init_Page runs only once per page visit and later
 * postbacks still need them.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace HRWebUI.Report
{
    /// <summary>
    /// 任职情况一览表统计高级窗体
    /// </summary>
    public class PositionSettingForUnit_Advance : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// 任职
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox ckbInPosition;
        /// <summary>
        /// 兼职
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox ckbPartTime;
        /// <summary>
        /// 借调调出
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox ckbTempTransOut;
        /// <summary>
        /// 借调调入
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox ckbTempTransIn;
        /// <summary>
        /// 机构
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtOrgUnit;
        /// <summary>
        /// 机构编码
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;

        /// <summary>
        /// 权限范畴
        /// </summary>
        protected string RangesCode
        {
            get
            {
                // Reads back the comma-joined codes stored by Init_Page; a missing entry, as on a
                // fresh ViewState, yields an empty string rather than null.
                if (ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return ViewState["RangesCode"].ToString();
            }
            set
            {
                ViewState["RangesCode"] = value;
            }
        }
        
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(PositionSettingForUnit_Advance));
            // Setup runs only on the first request; on postbacks the controls keep their values
            // through ViewState.
            if (!(Page.IsPostBack))
            {
                //取得操作范围
                string[] ranges = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new System.Guid("ED7ED9CA-C831-40DC-AA11-491EA14F91C4"));
                // With no permission codes there is no unit to default to, so an alert script is
                // written and the response ends here.
                if (ranges.Length == 0) {
                    //您的权限范围为空，请与系统管理员联系！
                    string sRe = @"<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034344") + "');</script>";
                    Response.Write(sRe);
                    Response.End();
                    return;
                }
                Init_Page(ranges);
            }        
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="ranges">权限编码</param>
        private void Init_Page(string[] ranges)
        {
            
            System.Guid rootunitid = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName());
            // Both stay empty when the user has no owning employee, which makes the later prefix
            // check fail unless a permission code is itself empty.
            string unitcode = "";
            string unitname = "";
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = user.Owner;

            //取得用户所属职能机构
            if (employee != null)
            {
                // The department takes precedence over the company; with neither, a unit with a
                // fixed code under the root is looked up.
                if (employee.Department != null)
                {
                    unitcode = employee.Department.Code;
                    unitname = employee.Department.Name;
                }
                else
                    if (employee.Company != null)
                    {
                        unitcode = employee.Company.Code;
                        unitname = employee.Company.Name;
                    }
                    else
                    {
                        Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit ou = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(rootunitid, "KD01");
                        unitcode = ou.Code;
                        unitname = ou.Name;
                    }
            }
            
            //高级页面设置
            //如果存在方案，则取得方案的内容
            if (Request["SchemaId"] != null && Request["SchemaId"] != "")
            {
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema filterschema = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new Guid(Request["SchemaId"]));
                string schemaValueSession = filterschema.HighLevels;

                // The saved value is read as six '~'-separated fields: unit code, unit name, then
                // the four check box flags in order, e.g. "01~Sales~True~False~False~True";
                // bool.Parse throws on any flag that is not true or false text.
                string[] strArys = schemaValueSession.Split('~');

                this.unitcode.Value = strArys[0];
                txtOrgUnit.Text = strArys[1];
                ckbInPosition.Checked = bool.Parse(strArys[2]);
                ckbPartTime.Checked = bool.Parse(strArys[3]);
                ckbTempTransOut.Checked = bool.Parse(strArys[4]);
                ckbTempTransIn.Checked = bool.Parse(strArys[5]);
            }
            else
            {
                //如果存在当前用户所在的机构，则将机构编码设为当前用户所在机构;如果不存在当前用户所在机构，则将机构编码设为权限内的第一个机构
                bool isUnitOk = false;
                foreach (string tmp in ranges)
                {
                    // Case-insensitive prefix match: the user's unit qualifies when its code
                    // starts with a permitted code, e.g. unit "0102" against code "01" gives
                    // IndexOf 0 and matches, while "0201" gives -1.
                    if (unitcode.ToUpper().IndexOf(tmp.ToUpper()) == 0)
                    {
                        isUnitOk = true;
                        break;
                    }
                }
                //是当前用户所在机构
                if (isUnitOk)
                {
                    txtOrgUnit.Text = unitname;
                    this.unitcode.Value = unitcode;
                }
                else
                {
                    //取权限范围内的第一个机构设为组织机构
                    Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit dept = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(rootunitid, ranges[0]);
                    // Otherwise the first permission code becomes the default unit, with its name
                    // looked up under the root.
                    txtOrgUnit.Text = dept.Name;
                    this.unitcode.Value = ranges[0];
                }
            }

            //权限范畴
            {
                // Joins the codes with commas and no leading separator, e.g. {"01","03"} gives
                // "01,03".
                string rangString = string.Empty;
                foreach(string tmp in ranges)
                {
                    if (rangString != string.Empty)
                    {
                        rangString += ",";
                    }
                    rangString += tmp;
                }
                RangesCode = rangString;

                //任职
                ckbInPosition.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("任职", "009020034935");
                //兼职
                ckbPartTime.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("兼职", "009020034594");
                //借调调出
                ckbTempTransOut.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调出", "009020034725");
                //借调调入
                ckbTempTransIn.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调入", "009020034726");
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Wires Page_Load to the Load event during Init, so the handler is attached before Load
        /// fires.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
