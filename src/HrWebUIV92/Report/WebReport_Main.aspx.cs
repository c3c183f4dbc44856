/*
 * Lists the reports available to the current user for one report type, given by the ReportType
 * query value. On first load Page_Load checks the session connection, the license and the
 * permission tied to that type, then scans the permitted organizational units to set ShowReport,
 * stores the localized type name in ViewState, configures and binds KDGrid1 and records whether
 * the user is a group user. The grid gets its rows through KDGrid1_GetDataSource, while the
 * built-in employee report list is rebuilt into ltEmployReports on every request from the IsCCUser
 * flag. The lbwebreport button forwards hidden-field parameters to WebReport.aspx.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;


namespace HrWebUIV92.Report
{
	/// <summary>
	/// WebReport_Main 的摘要说明。
	/// </summary>
	public class WebReport_Main : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ReportType;
		/// <summary>
		/// Hidden field holding "True" or "False" as text, set on first load from the
		/// organizational unit scan.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden ShowReport;
		/// <summary>
		/// Read by click_webreport as the query string for WebReport.aspx; hdpreportname must also
		/// be non-empty for the redirect to happen.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdparma;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdpreportname;
		protected System.Web.UI.WebControls.LinkButton lbwebreport;
		protected System.Web.UI.WebControls.LinkButton lbWizard;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdIsDisplay;
		protected System.Web.UI.WebControls.Literal initm;
		protected System.Web.UI.WebControls.Literal ltEmployReports;
		/// <summary>
		/// Kept in ViewState so it survives postbacks; it reads as "0" until SetUserType has run
		/// and is "1" only for users of the Group type, which switches BuildEmpReportList to the
		/// group query.
		/// </summary>
		protected string IsCCUser
		{
			get
			{
				if(this.ViewState["IsCCUser"] !=null)
				{
					return  this.ViewState["IsCCUser"].ToString();
				}
				else
				{
					return "0";
				}
			}
			set
			{
				this.ViewState["IsCCUser"]= value;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbwebreport.Click += new System.EventHandler(this.click_webreport);
			this.KDGrid1.GetDataSource+=new System.EventHandler(this.KDGrid1_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Handles the grid's data request: localizes the header of column 1, supplies the
		/// permission-filtered rows from GetDataSource and keys rows by their ID column.
		/// </summary>
		private void KDGrid1_GetDataSource(object sender, System.EventArgs e)
		{
			((DataGrid)KDGrid1).Columns[1].HeaderText=HRResource.GetResource("报表名称","009020035031");
			((System.Web.UI.WebControls.BaseDataList)KDGrid1).DataSource = GetDataSource();
			KDGrid1.DataKeyField="ID";
		}

		/// <summary>
		/// Permission range codes for the current report type; filled only on the first load and
		/// used there to decide ShowReport.
		/// </summary>
		private string[] m_ranges;
		/// <summary>
		/// Localized report type name, set on the first load and restored from ViewState on
		/// postbacks.
		/// </summary>
		protected string m_reportTypeName;
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(WebReport_Main));
			//标题
			MyBanner1.text=HRResource.GetResource("报表列表","009020035239");
			// Both literals are cleared on each request; ltEmployReports is refilled by
			// BuildEmpReportList at the end of Page_Load.
			initm.Text="";
			ltEmployReports.Text = "";
			if(ViewState["ReportTypeName"]!=null && ViewState["ReportTypeName"].ToString()!="")
			{
				m_reportTypeName = ViewState["ReportTypeName"].ToString();				
			}
			if(!Page.IsPostBack)
			{
				// Without a connection string in session the page writes an alert script and
				// Response.End stops the request, so no checks or binding run.
				if(this.Session.Contents["ConnectionString"]==null)
				{
					string script="<script>alert('"+HRResource.GetResource("数据库连接已断开，请重新连接！","009020035197")+"');</script>";
					Response.Write(script);
					Response.End();
				}
				else
				{				
					try
					{
                        // A failed license check sends the user to the error page and returns
                        // before any permission check or binding.
                        Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("cx");
					}
					catch(Exception ex)
					{
						Kingdee.HR.Base.KDBasePage.RedirectErrorPage(this, ex);
						return;
					}
					//验证权限
					bool isHeadSystem = false;
					// ReportType must be present, because a missing value makes Trim throw. Each
					// known type is gated by its own permission GUID, and a user without it is
					// redirected to the error page, where Response.Redirect ends the request; any
					// other type value passes this switch unchecked.
					string reportType = Request.QueryString["ReportType"].Trim();
                    switch (reportType)
                    {
                        case "1":
                            //如果没有职员管理的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "2":
                            //如果没有绩效管理的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("3d183818-b506-4b70-b468-344b07e0a730")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "3":
                            //如果没有招聘管理的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("ef919f24-ba62-4c8b-a0d6-1bc4c6c26216")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "4":
                            //如果没有培训发展的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("87caf59a-4cf7-4408-8bc4-18c593cb077a")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "5":
                            //如果没有考勤管理的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("be3f31b5-abbd-40a2-976a-cacc15c200db")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "6":
                            //如果没有社保福利的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("7ff5bcee-b973-4be0-972c-967953c2c11d")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "91":
                            //如果没有薪酬设计的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("6353972C-486F-4500-A608-6B2AE94E271F")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "93":
                            //如果没有薪资发放的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("fd49716a-a249-4a41-b07e-dc99cb544fdd")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "92":
                            //如果没有薪资计算的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("0ee0f30d-3e47-48a2-b299-0549108f3955")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "7":
                            //如果没有素质模型的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("f24fd5db-e5e2-43b3-b263-cfa5f802918a")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                        case "8":
                            //如果没有后备人才的权限，则不允许进入类型页面
                            if (!WebUtils.ValidatePermission(new Guid("9ce07db4-f2ef-4210-889b-38a1d58ead7a")))
                            {
                                string error1 = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
                                error1 += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                                Response.Redirect(error1);
                            }
                            break;
                    }

					
					// The same GUIDs fetch the user's permission range codes for the type; unknown
					// type values fall back to the GUID used for type 1.
					switch (reportType)
					{
                        case "1":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
                            break;
                        case "2":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("3d183818-b506-4b70-b468-344b07e0a730"));
                            break;
                        case "3":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("ef919f24-ba62-4c8b-a0d6-1bc4c6c26216"));
                            break;
                        case "4":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("87caf59a-4cf7-4408-8bc4-18c593cb077a"));
                            break;
                        case "5":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("be3f31b5-abbd-40a2-976a-cacc15c200db"));
                            break;
                        case "6":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("7ff5bcee-b973-4be0-972c-967953c2c11d"));
                            break;
                        case "91":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("6353972C-486F-4500-A608-6B2AE94E271F"));
                            break;
                        case "92":
                             m_ranges = WebUtils.GetPermissionCode(new Guid("0ee0f30d-3e47-48a2-b299-0549108f3955"));
                            break;
                        case "93":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("fd49716a-a249-4a41-b07e-dc99cb544fdd"));
                            break;
                        case "7":
                             m_ranges = WebUtils.GetPermissionCode(new Guid("f24fd5db-e5e2-43b3-b263-cfa5f802918a"));
                            break;
                        case "8":
                            m_ranges = WebUtils.GetPermissionCode(new Guid("9ce07db4-f2ef-4210-889b-38a1d58ead7a"));
                            break;
                        default:
                            m_ranges = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
							break;
					}


					//遍历权限内的行政管理组织							
					for(int i=0;i<m_ranges.Length;i++)
					{
						string id = m_ranges[i];
						// Empty or null range entries are skipped. The first unit whose Category
						// is 1 or 2 sets isHeadSystem and ends the scan, so with no such unit, or
						// no ranges at all, ShowReport becomes False.
						if(id!=null && id!="")
						{
							Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit ou = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID,id);
							int category = (int)ou.Category;
							if(category == 1 || category == 2)
							{
								isHeadSystem = true;
								break;
							}
						}
					}
					if(!isHeadSystem)
					{
						ShowReport.Value = "False";
					}
					else
					{
						ShowReport.Value = "True";
					}

					// The raw query value is parsed here, so a non-numeric ReportType throws. The
					// resulting name goes to ViewState for postbacks, while the raw value goes to
					// the ReportType hidden field.
					string reportTypeName = Request.QueryString["ReportType"];
					m_reportTypeName = GetReportTypeName(int.Parse(reportTypeName));
					this.ViewState["ReportTypeName"]=m_reportTypeName;
					ReportType.Value = reportTypeName;

					// Registers attribute names on the grid paired with the Name, ID and
					// ReportType columns of the bound data.
					this.KDGrid1.RequireGenerateAttributes.Add("reportName","Name");
					this.KDGrid1.RequireGenerateAttributes.Add("reportId","ID");
					this.KDGrid1.RequireGenerateAttributes.Add("reportType","ReportType");
					this.KDGrid1.DataBind();
					// SetUserType runs before BuildEmpReportList below, so the first render
					// already uses the group or non-group report query that matches the user.
					SetUserType();
				}
			}
			//人事报表
			BuildEmpReportList();
			
		}

		/// <summary>
		/// 员工报表列表
		/// </summary>
		private void BuildEmpReportList()
		{
			// Builds one HTML table row for each built-in employee report the user may see,
			// numbering the rows and making a double-click navigate to the filter URL for that
			// report's internal name.
			StringBuilder stb = new StringBuilder();						
			Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = WebUtils.CurrentUser ;
						
			//获取内置报表				
			DataTable dtReports;
			// Group users are queried by their own ID and other users by their owner's ID, in the
			// display language from GetLanguageType.
			if(IsCCUser == "1")
			{
				dtReports = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetGroupBuildInPemissionReports(user.ID,new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"),GetLanguageType());
			}
			else
			{
				dtReports = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetBuildInPemissionReports(user.Owner.ID,new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"),GetLanguageType());
			}
		
			
			if(dtReports.Rows.Count > 0)
			{
				for(int i=0; i<dtReports.Rows.Count;i++)
				{
					// The row ID goes through GetEmployeeReportName, so an ID without a mapping
					// passes an empty name to GetFilterUrl.
					stb.Append("<tr bgcolor=\"#FFFFFF\" ondblclick=\"javascript:location.href('" + HRWebUI.Report.SchemeUrl.GetFilterUrl(GetEmployeeReportName(dtReports.Rows[i]["ID"].ToString())) +"');\">");					
					// Row numbers start at 1: the row at index 0 shows 1.
					stb.Append(string.Format("<td width=8% align=\"center\" bgcolor=\"#DFE3E6\">{0}</td>",(i+1).ToString()));
					stb.Append(("<td>" + dtReports.Rows[i]["Name"].ToString() + "</td>"));
					stb.Append("</tr>");
				}
				ltEmployReports.Text = stb.ToString();
			}
			else
			{
				ltEmployReports.Text = "";
			}
			
		}

		/// <summary>
		/// Maps a built-in report ID to its internal report name. The ID is upper-cased first so
		/// lower-case GUID text still matches, and any ID not listed yields an empty string.
		/// </summary>
		private string GetEmployeeReportName(string reportID)
        {
            string reportName="";
            switch (reportID.ToUpper())
            {
                case "9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F":
                    //职员增补计划报表
                    reportName="HRPlanRpt";
                    break;
                case "6C09601F-D3F9-4511-91C9-4B790F9BC9BE":
                    //"人事统计":
                    reportName="GroupHRStat";
                    break;
                case "308A3E97-3A19-477E-B5FA-5C0565AEB49C":
                    //每月增减明细统计
                    reportName="UnitMonthlyEmpAmountRpt";
                    break;
				case "40B0A7A9-15F4-44F2-9E1D-4C2B34FC9E91":
					//当前各部门人员数列表;
					reportName="CurrUnitEmpAmountRpt";
					break;
                case "E4808C18-CF8E-463A-B81D-8D546C8FA4ED":
                    //人员分布统计
                    reportName="EmpCountByWeight";
                    break;
				case "ED7ED9CA-C831-40DC-AA11-491EA14F91C4":
                    //"职位设置汇总表（按部门）":
                    reportName="PositionSettingForUnitInfo";
                    break;
                case "48A60F4A-0653-47FC-BBD3-E4CE9A978ED9":
                    //"职位设置汇总表（按职位）":
                    reportName="PositionSettingForPositionInfo";
                    break;
                case "9EEC379B-C320-438B-8F5F-DD7D979144CF":
                    //"员工基本信息":
                    reportName="EmpBaseInfoRpt";
                    break;
                case "A221C8D0-C03F-441B-B206-F6CD2265AB70":
                    //"新员工登记表":
                    reportName="EmpNewInfoRpt";
                    break;
                case "48758685-011A-4E18-A813-46EDB5D75DFF":
                    //"离职员工登记表":
                    reportName="EmpDimissionInfoRpt";
                    break;
                case "C6227DBB-BDF4-4864-8236-E551DE40470C":
                    //"人员状态调整表":
                    reportName="EmpStatusChangeInfo";
                    break;
                case "ECCAF6C2-4E45-4E7E-BF38-8FA565D04476":
                    //"人员异动登记表":
                    reportName="EmpRedeployInfo";
                    break;
                case "E81160C4-CFF7-403B-A647-885A6116ABFC":
                    //"人员异动月统计表":
                    reportName="EmpChangeStatisticInfo";
                    break;
                case "49B8A403-6B54-4F7E-B64D-7387FD88C96E":
                    //"职员明细表":
                    reportName="EmployeeDetailInfo";
                    break;
                case "38101A2E-ECCB-45F9-80CC-8F746CE09CF7":
                    //"自定义职员明细表":
                    reportName="CustomEmpDetailInfo";
                    break;
                case "27870A71-F575-43CE-A9A7-800723BC78F1":
                    //"人员合同明细表":
                    reportName="EmpContractReport";
                    break;
            }            
            return reportName;
        }

		private void SetUserType()
		{
			// Loads the user from base.UserID, which must be a GUID string or new Guid throws,
			// then stores "1" in IsCCUser for Group users and "0" otherwise.
			Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user= Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(new Guid(base.UserID));
			if (user.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Group)
			{
				IsCCUser="1";
			}
			else
			{
				IsCCUser="0";
			}
		}
		/// <summary>
		/// Collects each range unit followed by the units in its SubUnits collection into one list.
		/// Overlapping ranges add the same unit more than once, because nothing removes duplicates.
		/// </summary>
		private ArrayList GetRangeUnitList(string[] ranges)
		{
			ArrayList rangeUnits = new ArrayList();
			System.Guid gid = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
				
			foreach(string id in ranges )
			{
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit ou = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(gid,id);
				rangeUnits.Add(ou);
				
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnitCollection subUnits = ou.SubUnits;

				foreach(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit tempOu in subUnits)
				{
					rangeUnits.Add(tempOu);
				}
			}
			return rangeUnits;
		}
		
		private DataTable GetDataSource()
		{
			// Looks the user up by name, then lists reports of the requested type. Group users are
			// queried by their own ID and other users by their owner's ID; a non-group user with
			// no owner gets an empty table, so the grid shows no rows.
			string strUser = WebUtils.GetCurrentUserName();

			Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUser);
			
			// ReportType is parsed again on each call, so it must still be a valid integer in the
			// query string on postbacks.
			int reportType = int.Parse(Request.QueryString["ReportType"]);

			DataTable dt;
			if(user.UserType ==	Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Group)
			{
				dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetGroupPemissionReportList(user.ID,reportType,GetLanguageType());
			}
			else  if(user.Owner !=null)
			{
				dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetPemissionReportList(user.Owner.ID,reportType,GetLanguageType());
			}
			else
			{
				return new DataTable();
			}

			return dt;
		}


		/// <summary>
		/// 设置报表类型
		/// </summary>
		/// <param name="Type">类型</param>
		/// <returns>报表类型</returns>
		protected string GetReportTypeName(int type)
		{
			// Maps a type number to a localized name; numbers without a case here, for example 93,
			// get the default resource text.
			switch(type)
			{
				case 1:
					return HRResource.GetResource("职员管理报表","009020035288");
				case 2:
					return HRResource.GetResource("绩效管理报表","009020035289");
				case 3:
					return HRResource.GetResource("招聘管理报表","009020035290");
				case 4:
					return HRResource.GetResource("培训发展报表","009020035291");
				case 5:
					return HRResource.GetResource("考勤管理报表","009020035292");
				case 6:
					return HRResource.GetResource("社保福利报表","009020035293");
				case 91:
					return HRResource.GetResource("薪酬设计报表","009020035327");
				case 92:
					return HRResource.GetResource("薪资计算报表","009020035328");
				case 7:
					return HRResource.GetResource("素质模型报表","009020035294");
				case 8:
					return HRResource.GetResource("后备人才报表","009020035353");
				default:
					return HRResource.GetResource("其他","009020035222");
			}
		}
		/// <summary>
		/// Both hidden fields must be filled before postback, and if either is empty the click does
		/// nothing. Only param is passed on, appended as the query string of WebReport.aspx, and
		/// the true argument ends the current response.
		/// </summary>
		private void click_webreport(object sender, System.EventArgs e)
		{
			string param=hdparma.Value;
			string reportName=hdpreportname.Value;
			if(param ==null || param=="")
			{
				return;
			}
			if(reportName==null || reportName =="")
			{
				return;
			}
			Response.Redirect("WebReport.aspx?"+param,true);
		}
        /// <summary>
        /// 获取KDGRID的语言类型 
        /// </summary>
        /// <returns></returns>
        private int GetLanguageType()
        {
            // Converts the page culture to the grid's language code after lower-casing: zh-cn
            // gives 1, zh-cht gives 3 and en gives 2. Only exact names match, so en-US becomes
            // en-us and falls to the default of 1.
            int langType = 0;

            string cultureName = this.CultureName.ToLower();            
            switch (cultureName)
            {
                case "zh-cn":
                    langType = 1;
                    break;
                case "zh-cht":
                    langType = 3;
                    break;
                case "en":
                    langType = 2;
                    break;
                default:
                    langType = 1;
                    break;
            }
            
            return langType;
        }

	}
}
