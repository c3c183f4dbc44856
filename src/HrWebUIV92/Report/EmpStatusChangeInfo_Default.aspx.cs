using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 员工状态变动分布表：条件页（Public/ReportFilter.aspx?Type=EmpStatusChangeInfo，高级条件EmpStatusChangeInfo_Select、
    /// 统计方式StatAnalysisPlan_StatSet）提交后打开的报表，各单元所选各类状态变动的人数，经HRPrint台账显示
    /// </summary>
    public class EmpStatusChangeInfo_Default : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected Kingdee.ERP.HRMS.VALRINORWebControls.HRPrint myLedger;
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>各类状态变动的名称，依次为第1至13类</summary>
        private static readonly string[][] Kinds = new string[][]
        {
            new string[] { "入司", "009020034710" }, new string[] { "转正", "009020034711" }, new string[] { "离职", "009020034712" },
            new string[] { "离退休", "009020034713" }, new string[] { "内部异动", "009020034714" }, new string[] { "异动调入", "009020034721" },
            new string[] { "异动调出", "009020034722" }, new string[] { "在职转不在职", "009020034723" }, new string[] { "不在职转在职", "009020034724" },
            new string[] { "借调调出", "009020034725" }, new string[] { "借调调入", "009020034726" }, new string[] { "借调调回", "009020034727" },
            new string[] { "职级变动", "009020034728" }
        };

        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(EmpStatusChangeInfo_Default));
            MyBanner1.text = "员工状态变动分布表";
            if (IsPostBack)
            {
                return;
            }
            string[] ranges = WebUtils.GetPermissionCode(new Guid("C6227DBB-BDF4-4864-8236-E551DE40470C"));
            XmlDocument content = SchemaSessionFactory.Instance.GetSchemaContentFromSession("EmpStatusChangeInfo");
            if (content == null)
            {
                Response.Redirect("../Public/ReportFilter.aspx?IsReport=true&Type=EmpStatusChangeInfo&path=../Report/EmpStatusChangeInfo_Default.aspx", false);
                return;
            }
            SchemaContentParser parser = new SchemaContentParser(content, false);
            // 高级条件：各类是否选中（!分隔）~开始日期~截止日期~组织单元编码~组织单元名称
            string[] advance = parser.Advance.InnerText.Split('~');
            // 统计方式：分布（0不分 1公司 2部门 3公司与部门）~统计级次~显示已停用的单元~统计调动中的职级
            string[] statMode = parser.StatMode.InnerText.Trim().Split('~');
            string units = FunctionUtils.getRangesIntesection(advance[3], ranges);
            if (units == string.Empty)
            {
                ltscript.Text = "alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');";
                return;
            }
            List<int> kinds = new List<int>();
            string[] flags = advance[0].Split('!');
            string fields = "FUnitName", headers = "组织单元|", widths = "200", aligns = "L";
            for (int i = 0; i < flags.Length && i < Kinds.Length; i++)
            {
                if (flags[i] == "1")
                {
                    kinds.Add(i + 1);
                    fields += "|K" + (i + 1);
                    headers += HRResource.GetResource(Kinds[i][0], Kinds[i][1]) + "|";
                    widths += "|80";
                    aligns += "|R";
                }
            }
            DataTable dt = WebReport.GetEmpStatusChangeInfo(units, DateTime.Parse(advance[1]), DateTime.Parse(advance[2]), kinds.ToArray(),
                int.Parse(statMode[0]), statMode.Length > 1 ? int.Parse(statMode[1]) : 200, statMode.Length > 2 && statMode[2] == "1", statMode.Length > 3 && statMode[3] == "1");
            myLedger.DataSource = dt;
            myLedger.ShowOrder = true;
            myLedger.SetItemTextTrim = false;
            myLedger.Tag = "员工状态变动分布表" + "（" + advance[1] + HRResource.GetResource("－－", "009020050354") + advance[2] + "）";
            myLedger.FieldText = fields;
            myLedger.HeaderText = headers;
            myLedger.ItemWidthText = widths;
            myLedger.ItemAlignText = aligns;
            myLedger.FixedCols = 2;
        }

        #region Web 窗体设计器生成的代码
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
