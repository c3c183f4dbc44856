/*
 * Fills the filter form of an employee-change statistics report on its first load. Page_Load
 * resolves the user's permission range for one fixed permission point. When that range is empty,
 * it alerts and closes the window. Otherwise it defaults the organization fields to every unit in
 * the range and the period to last month. A SchemaId in the request loads a saved schema whose
 * HighLevels string overrides those defaults, and ltscript carries the client-side function the
 * markup runs to sync the period controls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
	public class EmpChangeStatisticAdvance : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitCodes;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitIds;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdPositionTypeIds;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdStartDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdEndDate;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbToDisplayUnit;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbToUnDisplayUnit;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbToYearMonth;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbToDatePeriod;
		protected System.Web.UI.WebControls.TextBox txtUnitName;
		protected System.Web.UI.WebControls.TextBox txtPositionType;
		protected System.Web.UI.WebControls.DropDownList ddlDisplayLevelNum;
		protected System.Web.UI.WebControls.DropDownList ddlMonth;
		protected System.Web.UI.WebControls.DropDownList ddlYear;

		/// <summary>
		/// Kept in view state so the range found on the first load is still available on postbacks,
		/// when Page_Load skips the lookup.
		/// </summary>
		protected string RangesCode
		{
			get
			{
				if(this.ViewState["RangesCode"]==null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["RangesCode"];
			}
			set
			{
				this.ViewState["RangesCode"]=value;
			}
		}
		/// <summary>
		/// 根据报表取外键权限点ID,影响二级子菜单权限
		/// </summary>
		protected string PermissionString
		{
			get
			{
				if(this.ViewState["PermissionString"]!=null)
				{
					return this.ViewState["PermissionString"] as string;
				}
				return "";
			}
			set
			{
				this.ViewState["PermissionString"]=value;
			}
		}
		protected System.Web.UI.WebControls.Literal ltscript;

		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(EmpChangeStatisticAdvance));//获取数据项资源 
			//智能客户端需要的script;
			ltscript.Text="";
			if (!IsPostBack)
			{
				PermissionString="E81160C4-CFF7-403B-A647-885A6116ABFC";
				System.Guid[] permissionCode =new Guid[1]
				{					
					new Guid(PermissionString)
				};
				RangesCode=Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(permissionCode);
				// An empty range ends the response after writing the alert script, so no further
				// form setup runs.
				if(RangesCode.Length==0)
				{
					string script = "<script>alert('"+HRResource.GetResource( "您的权限范围为空，请与系统管理员联系！","009020034512" )+"');window.close();</script>";
					Response.Write(script);
					Response.End();
					return;
				}

				System.Data.DataTable data = EmpChangeStatistic.GetUnitNamesByCodes(RangesCode);
				string unitName = "";
				string unitCode = "";
				string unitIds = "";
				// Builds three parallel comma lists in row order, so the n-th name, code and ID
				// belong to the same unit; rows A and B give "A,B" with no trailing comma.
				for(int i=0;i<data.Rows.Count;i++)
				{
					if(i>0)
					{
						unitName+=",";
						unitCode+=",";
						unitIds+=",";
					}
					unitName+=data.Rows[i]["Name"].ToString();
					unitCode+=data.Rows[i]["Code"].ToString();
					unitIds+=data.Rows[i]["ID"].ToString();
				}
				txtUnitName.Text=unitName;
				hdUnitCodes.Value=unitCode;
				hdUnitIds.Value=unitIds;

				// Defaults to the previous calendar month; AddMonths(-1) crosses the year, so in
				// January the year drops by one and the month becomes 12.
				this.ddlYear.SelectedValue=System.DateTime.Now.AddMonths(-1).Year.ToString();
				this.ddlMonth.SelectedValue=System.DateTime.Now.AddMonths(-1).Month.ToString();
				// The date range runs from one month ago to today, in the server's short date
				// format.
				this.hdStartDate.Value=System.DateTime.Now.AddMonths(-1).ToShortDateString();
				this.hdEndDate.Value=System.DateTime.Now.ToShortDateString();

				ltscript.Text = "f_chkDatePeriod();";

				//读取缓存
				if (Request["SchemaId"]!=null&&Request["SchemaId"]!="")
				{
					FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
					string highlevels = schema.HighLevels;
					string[] tlevels;
					// HighLevels holds four '~'-separated sections: organization, display
					// dimension, position type and period; an empty section keeps the defaults set
					// above.
					tlevels = highlevels.Split('~');
					//组织
					if(tlevels[0]!="")
					{
						string[] org;
						// The organization section is name!codes!ids, matching the three fields
						// filled above.
						org = tlevels[0].Split('!');
						txtUnitName.Text = org[0];
						hdUnitCodes.Value = org[1];
						hdUnitIds.Value = org[2];
					}
					//显示纬度
					if(tlevels[1]!="")
					{
						string[] displayUnit;
						// The display section is "DisplayUnit,<level>" to select the display
						// option with its level; any other first value selects the other option
						// and disables the level list.
						displayUnit = tlevels[1].Split(',');
						if(displayUnit[0] == "DisplayUnit")//是否统计显示
						{
							this.ckbToDisplayUnit.Checked = true;
							this.ddlDisplayLevelNum.SelectedValue = displayUnit[1];
						}
						else
						{
							this.ckbToUnDisplayUnit.Checked = true;
							this.ddlDisplayLevelNum.Enabled = false;
						}
					}
					//职位类别
					if(tlevels[2]!="")
					{
						string[] pos;
						pos = tlevels[2].Split('!');
						this.txtPositionType.Text = pos[0];
						this.hdPositionTypeIds.Value = pos[1];
					}
					//期间
					if(tlevels[3]!="")
					{
						string[] period;
						// The period section is kind,a,b. YearMonth stores year and month and
						// swaps the client script. DatePeriod stores start and end dates and
						// disables the year and month lists. Any other kind leaves the defaults.
						period = tlevels[3].Split(',');
						if(period[0] == "YearMonth")
						{
							this.ddlYear.SelectedValue = period[1];
							this.ddlMonth.SelectedValue = period[2];

							ltscript.Text = "f_chkYearMonthForServer();";
						}
						else if(period[0] == "DatePeriod")
						{
							this.ddlYear.Enabled = false;
							this.ddlMonth.Enabled = false;
							this.hdStartDate.Value = period[1];
							this.hdEndDate.Value = period[2];
						}
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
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
