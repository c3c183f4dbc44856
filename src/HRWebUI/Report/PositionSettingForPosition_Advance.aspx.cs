/*
 * Builds the filter page for the report by position, but only on first load. It reads the user's
 * permission range codes and stops with an alert when there are none. Otherwise it fills the
 * org-unit name box and the hidden unit code, either from a saved filter schema or from the user's
 * own unit checked against the ranges. It keeps the ranges, joined by commas, in view state as
 * RangesCode so they survive postbacks, and it sets the localized labels of the four checkboxes.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.HR.Base;

namespace HRWebUI.Report
{
	/// <summary>
	/// 按职位查询报表设置条件
	/// 创建时间：2006-07-19
	/// </summary>
	public class PositionSettingForPosition_Advance : KDBasePage
	{
		protected System.Web.UI.WebControls.CheckBox ckbInPosition;
		protected System.Web.UI.WebControls.CheckBox ckbPartTime;
		protected System.Web.UI.WebControls.CheckBox ckbTempTransOut;
		protected System.Web.UI.WebControls.CheckBox ckbTempTransIn;

		protected System.Web.UI.WebControls.TextBox txtOrgUnit;

		protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;

		/// <summary>
		/// Backed by ViewState, so the value set in Init_Page is still there on postbacks; it reads
		/// as an empty string until it is first assigned.
		/// </summary>
		protected string RangesCode
		{
			get
			{
				if(this.ViewState["RangesCode"] == null)
				{
					return string.Empty;
				}
				return this.ViewState["RangesCode"].ToString();
			}
			set
			{
				this.ViewState["RangesCode"]=value;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(PositionSettingForPosition_Advance));
			if (!IsPostBack)
			{
				// An empty array means the user has no permission scope for this report, and the
				// page goes no further.
				string[] ranges = WebUtils.GetPermissionCode(new Guid("48A60F4A-0653-47FC-BBD3-E4CE9A978ED9"));
				if (ranges.Length == 0)
				{
					string strScript = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！","009020034344") + "');</script>";
					Response.Write(strScript);
					// Ending the response here means Init_Page never runs with an empty range
					// list, so later code can index ranges[0] without a check.
					Response.End();
					return;
				}
                Init_Page(ranges);
			}
		}

        private void Init_Page(string[] ranges)
        {
            Guid _boId = BaseFramework.ID;
            // The default unit is the owner employee's department, then the company, then unit
            // "KD01" looked up under BaseFramework.ID. If the user has no owner employee, both
            // code and name stay empty.
            User _user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());
            string sUnitCode = "";
            string sUnitName = "";
            Employee _emp = _user.Owner;
            if (_emp != null)
            {
                if (_emp.Department != null)
                {
                    sUnitCode = _emp.Department.Code;
                    sUnitName = _emp.Department.Name;
                }
                else if (_emp.Company != null)
                {
                    sUnitCode = _emp.Company.Code;
                    sUnitName = _emp.Company.Name;
                }
                else
                {
                    OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(_boId,"KD01");
                    sUnitCode = ou.Code;
                    sUnitName = ou.Name;
                }

            }
            // A saved schema stores six '~'-separated fields in HighLevels: code, name, then the
            // InPosition, PartTime, TempTransOut and TempTransIn flags. For example,
            // "0102~Sales~True~False~False~True". bool.Parse throws on any flag that is not "True"
            // or "False", and fewer than six fields throws an index error.
            if (Request["SchemaId"]!=null && Request["SchemaId"]!="")
			{
				Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema schema=new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema (new Guid(Request["SchemaId"]));
				string OUCode = schema.HighLevels;
				string[] TempString=OUCode.Split('~');
				unitcode.Value=TempString[0];
				txtOrgUnit.Text=TempString[1];
				ckbInPosition.Checked=bool.Parse(TempString[2]);
				ckbPartTime.Checked=bool.Parse(TempString[3]);
				ckbTempTransOut.Checked=bool.Parse(TempString[4]);
				ckbTempTransIn.Checked=bool.Parse(TempString[5]);
			}
            else
            {
                // With no schema, the user's own unit is kept only if it lies inside one of the
                // ranges. Otherwise the first range code is used and its name is looked up.
                bool isExist = false;
                foreach (string range in ranges)
                {
                    // This is a prefix match and ignores case: range "0102" accepts unit
                    // "010203". An empty unit code never matches a non-empty range.
                    if (sUnitCode.ToUpper().IndexOf(range.ToUpper()) == 0)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist)
                {
                    txtOrgUnit.Text = sUnitName;
                    unitcode.Value = sUnitCode;
                }
                else
                {
                    OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(_boId,ranges[0]);
                    txtOrgUnit.Text = ou.Name;
                    unitcode.Value = ranges[0];
                }
            }
            //初始化页面样式
            string sRanges = string.Empty;
            // Joins the ranges with commas and no trailing separator; for example, {"01","0203"}
            // becomes "01,0203".
            foreach (string range in ranges)
            {
                if (sRanges != string.Empty)
                {
                    sRanges += ",";
                }
                sRanges += range;
            }
            RangesCode = sRanges;

            ckbInPosition.Text = HRResource.GetResource("任职","009020034935");
            ckbPartTime.Text =  HRResource.GetResource("兼职","009020034594");
            ckbTempTransOut.Text = HRResource.GetResource("借调调出","009020034725");
		    ckbTempTransIn.Text =   HRResource.GetResource("借调调入","009020034726");
            
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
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
