/*
 * On first load, reads the user's permission codes from the web utility; if there are none, it
 * writes an alert-and-close script and ends the response. Otherwise it joins the codes into a
 * comma list kept in ViewState through RangesCode, and picks a starting unit. It then fills the
 * year, month and statistics-level dropdowns, using either a saved FilterSchema named by the
 * SchemaId query value or defaults. BindStatLevel runs last because it marks the item that matches
 * statLevel.Value, which both branches set first. Postbacks skip all of this, so the controls rely
 * on their own view state.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Report
{
	public class GroupHRStatAdv : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.TextBox txtCompany;
		protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit; //不含下级
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;	//1级
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;//2级
		protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
		protected System.Web.UI.WebControls.DropDownList dllFromYear;
		protected System.Web.UI.WebControls.DropDownList ddlFromMonth;
		protected System.Web.UI.WebControls.DropDownList dllToYear;
		protected System.Web.UI.WebControls.DropDownList ddlToMonth;

		/// <summary>
		/// Kept in ViewState so the comma-joined permission list set on first load is still there
		/// on postbacks; it reads as an empty string until it has been set.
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
		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(GroupHRStatAdv));//获取数据项资源 

			if (!Page.IsPostBack)
			{
				string[] permissionCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid("6C09601F-D3F9-4511-91C9-4B790F9BC9BE"));	//权限取集团化人力资源权限
				// An empty permission array shows the message and closes the window, and
				// Response.End stops the request, so nothing below runs.
				if(permissionCode.Length==0)
				{
					string script = "<script>alert('"+HRResource.GetResource("您的权限范围为空，请与系统管理员联系！","009020034344")+"');window.close();</script>";
					Response.Write(script);
					Response.End();
					return;
				}

				// Joins the codes with commas and no trailing separator, e.g. {"01", "02.03"}
				// becomes "01,02.03".
				string permissionCodes=string.Empty;
				foreach(string pcode in permissionCode)
				{
					if(permissionCodes!=string.Empty)
					{
						permissionCodes+=",";
					}
					permissionCodes+=pcode;
				}
				RangesCode=permissionCodes;

				//组织权限
				string unitCode = string.Empty;
				string unitName = string.Empty;
				// Used only when the user's own unit fails the permission match, to look up the
				// unit of the first permission code.
				Guid frameworkId = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
				Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user= Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName());	// 获取当前用户
				Employee emp = user.Owner;	// 获取当前用户员工对象
				// With no owning employee, unitCode stays empty, so the containment test below
				// fails for any non-empty permission code and the first permission code's unit is
				// used.
				if (emp != null)
				{
					OrganizationalUnit unit=emp.OrganizationalUnit;
					unitCode = unit.Code;
					unitName = unit.Name;
				}

				if (Request["SchemaId"]!=null && Request["SchemaId"]!="")
				{
					#region
					// A SchemaId that is not a GUID makes the Guid constructor throw a
					// FormatException before any control is filled.
					FilterSchema schme=new FilterSchema(new Guid(Request["SchemaId"]));
					string HighLevels =schme.HighLevels;
					// HighLevels is read as unit code~unit name~from year~from month~to year~to
					// month~level. Index 6 is read for every scheme type, so even OtherPara
					// schemes need at least seven fields.
					string[] param=HighLevels.Split(new Char[]{'~'});
					// OtherPara schemes take only the level from the saved string; unit and period
					// are rebuilt as if no scheme were given.
					if(schme.SchemeType!=FilterSchemeType.OtherPara)
					{
						unitcode.Value = param[0];
						txtCompany.Text= param[1];
						BindFromYear(int.Parse(param[2]));
						BindFromMonth(int.Parse(param[3]));
						BindToYear(int.Parse(param[4]));
						BindToMonth(int.Parse(param[5]));
					}
					else
					{
						bool hasPermission=false;
						foreach( string pcode in permissionCode )
						{
							// The test is case-insensitive containment, not prefix matching:
							// permission "01.02" matches unit "01.02.05", and permission "02" also
							// matches unit "01.02".
							if( unitCode.ToUpper().IndexOf( pcode.ToUpper() ) != -1 )
							{
								hasPermission=true;
								break;
							}
						}

						if( hasPermission )
						{
							txtCompany.Text=unitName;
							unitcode.Value=unitCode;
						}
						else
						{
							OrganizationalUnit unit=OrganizationalUnit.GetOrganizationalUnit(frameworkId,permissionCode[0]);
							txtCompany.Text=unit.Name;
							unitcode.Value=permissionCode[0];
						}

						// Both ends of the default period are the month before now's month, with
						// the year taken from now.
						System.DateTime nowmonth = System.DateTime.Now;
						BindFromYear(nowmonth.Year);
						BindToYear(nowmonth.Year);
						BindFromMonth(nowmonth.AddMonths(-1).Month);
						BindToMonth(nowmonth.AddMonths(-1).Month);
					}
					statLevel.Value=param[6];
					#endregion					
				}
				else
				{
					#region					
					bool hasPermission=false;
					foreach( string pcode in permissionCode )
					{
						if( unitCode.ToUpper().IndexOf( pcode.ToUpper() ) != -1 )
						{
							hasPermission=true;
							break;
						}
					}

					if( hasPermission )
					{
						txtCompany.Text=unitName;
						unitcode.Value=unitCode;
					}
					else
					{
						OrganizationalUnit unit=OrganizationalUnit.GetOrganizationalUnit(frameworkId,permissionCode[0]);
						txtCompany.Text=unit.Name;
						unitcode.Value=permissionCode[0];
					}

					// Without a scheme the level is "0". BindStatLevel creates values from "1"
					// upward, so no item is marked and the dropdown shows its first item.
					statLevel.Value="0";
					System.DateTime now = System.DateTime.Now;
					BindFromYear(now.Year);
					BindToYear(now.Year);
					BindFromMonth(now.AddMonths(-1).Month);
					BindToMonth(now.AddMonths(-1).Month);
					#endregion
				}
				BindStatLevel();
			}
		}

		/// <summary>
		/// Adds one level per dot-separated segment of the longest unit code, e.g. "0001.0002.0003"
		/// gives items 1, 2 and 3. Items[i] points at the item just added only while the list
		/// starts out empty.
		/// </summary>
		private void BindStatLevel()
		{
			string s= OrganizationalUnit.GetMaxLengthCode();
			string[] codeArray=s.Split('.');
			int count=codeArray.Length;
			for(int i=0;i<count;i++)
			{
				var item =new ListItem((i+1).ToString(),(i+1).ToString());
				ddlStatLevel.Items.Add(item);
				if(statLevel.Value==(i+1).ToString())
				{
					ddlStatLevel.Items[i].Selected=true;
				}
			}
			ddlStatLevel.DataBind();
		}

		/// <summary>
		/// Offers the years 1990 to 2049. A selectedYear outside that range leaves no item marked,
		/// so the list shows 1990.
		/// </summary>
		private void BindFromYear(int selectedYear)
		{
			for(int i=1990;i<2050;i++)
			{
				var item=new ListItem(i.ToString(),i.ToString());
				if(selectedYear==i)
				{
					item.Selected=true;
				}
				this.dllFromYear.Items.Add(item);
			}
		}

		private void BindToYear(int selectedYear)
		{
			for(int i=1990;i<2050;i++)
			{
				var item=new ListItem(i.ToString(),i.ToString());
				if(selectedYear==i)
				{
					item.Selected=true;
				}
				this.dllToYear.Items.Add(item);
			}
		}

		/// <summary>
		/// Offers months 1 to 12. Any other value marks no item.
		/// </summary>
		private void BindFromMonth(int selectedMonth)
		{
			for(int i=1;i<13;i++)
			{
				var item=new ListItem(i.ToString(),i.ToString());
				if(selectedMonth==i)
				{
					item.Selected=true;
				}
				this.ddlFromMonth.Items.Add(item);
			}
		}

		private void BindToMonth(int selectedMonth)
		{
			for(int i=1;i<13;i++)
			{
				var item=new ListItem(i.ToString(),i.ToString());
				if(selectedMonth==i)
				{
					item.Selected=true;
				}
				this.ddlToMonth.Items.Add(item);
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs.
		/// </summary>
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
