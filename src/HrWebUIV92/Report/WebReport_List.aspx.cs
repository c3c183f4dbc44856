/*
 * Lists the current user's web reports in two grids, and lets the user rename or publish a
 * selected report. On the first request, Page_Load stores the Category query value in view state,
 * registers row attributes and binds both grids. Each bind raises the grid's GetDataSource
 * handler, which fetches rows through GetDataSource: isDefault 1 for KDGrid1 and 0 for KDGrid2.
 * The rename and publish handlers read the selected report id from hidden fields and confirm it
 * against those same lists with IsReportInUserList. They then call the report facade and rebind
 * both grids. Feedback reaches the browser as alert script written into ltscript, and
 * GetReportType and GetReportIssuedStatus turn numeric row codes into localized text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using System.Xml.Xsl;

using Kingdee.HR.Base;

using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;


using Kingdee.ERP.HRMS.Common;

using KDGrid=Kingdee.Web.UI.WebControls.KDGrid;

using KDGridAttributeColumn=Kingdee.Web.UI.WebControls.RequireGenerateAttributeColumn;


namespace HrWebUIV92.Report
{
	/// <summary>
	/// WebReport_List 的概要说明。
	/// </summary>
	public class WebReport_List : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected System.Web.UI.WebControls.LinkButton lbnChangeReportName;
		protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;
        protected Kingdee.Web.UI.WebControls.KDGrid KDGrid2;
		protected System.Web.UI.HtmlControls.HtmlInputHidden reportName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden reportId;
		protected System.Web.UI.WebControls.LinkButton lbnIssueReport;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected System.Web.UI.WebControls.LinkButton lbRefresh;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdTabIndex;
		/// <summary>
		/// Held in view state so the value parsed on the first request survives postbacks for the
		/// handlers and GetDataSource; it falls back to 0 when nothing was stored.
		/// </summary>
		protected int Category
		{
			get
			{
				if (this.ViewState["Category"]==null)
				{ 
					return 0;
				} 
				else 
				{
					return (int)this.ViewState["Category"];

				} 
			}
			set
			{
				this.ViewState["Category"] = value;
			}
		}
        /// <summary>
        /// Sets localized headers on columns 1 to 5, leaving column 0 untouched, and supplies the
        /// reports whose isDefault flag is 1; DataKeyField makes the grid key rows by the report ID
        /// column.
        /// </summary>
        private void KDGrid1_GetDataSource(object sender, EventArgs e)
        {
            //标题
            KDGrid1.Columns[1].HeaderText = HRResource.GetResource("编号", "009020035260"); //编号
            KDGrid1.Columns[2].HeaderText = HRResource.GetResource("报表名称", "009020035031"); //报表名称
            KDGrid1.Columns[3].HeaderText = HRResource.GetResource("报表类型", "009020035240"); //报表类型
            KDGrid1.Columns[4].HeaderText = HRResource.GetResource("创建时间", "009020033885"); // 创建时间
            KDGrid1.Columns[5].HeaderText = HRResource.GetResource("发布状态", "009020035241"); // 发布状态
            //数据源
            KDGrid1.DataSource = this.GetDataSource(1);
            KDGrid1.DataKeyField = "ID";
        }

        /// <summary>
        /// Mirrors KDGrid1 but queries with isDefault 0, so the two grids split the user's reports
        /// between the two values of that flag.
        /// </summary>
        private void KDGrid2_GetDataSource(object sender, EventArgs e)
        {
            //标题
            KDGrid2.Columns[1].HeaderText = HRResource.GetResource("编号", "009020035260"); //编号
            KDGrid2.Columns[2].HeaderText = HRResource.GetResource("报表名称", "009020035031"); //报表名称
            KDGrid2.Columns[3].HeaderText = HRResource.GetResource("报表类型", "009020035240"); //报表类型
            KDGrid2.Columns[4].HeaderText = HRResource.GetResource("创建时间", "009020033885"); // 创建时间
            KDGrid2.Columns[5].HeaderText = HRResource.GetResource("发布状态", "009020035241"); // 发布状态
            //数据源
            KDGrid2.DataSource = this.GetDataSource(0);
            KDGrid2.DataKeyField = "ID";
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(WebReport_List));
            MyBanner1.text = HRResource.GetResource("报表列表", "009020035239");  //--报表列表

            // Cleared on every request so an alert produced by an earlier action is not emitted
            // again.
            ltscript.Text = "";
			if(!this.Page.IsPostBack)
			{
				// Without a connection string in session, the page redirects to the error page;
				// the return stops the grid setup from running.
				if(Session.Contents["ConnectionString"]==null)
				{
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + Server.HtmlEncode(HRResource.GetResource("操作失败！", "009020035242")) + "~" + Server.HtmlDecode(HRResource.GetResource("数据库连接已断开，请重新连接！", "009020035243"))); //--数据库连接已断开，请重新连接！
					return;
				}
                // The Category query parameter must be present and an integer; otherwise int.Parse
                // throws.
                Category = int.Parse(Request["Category"]);

                // Each pair asks the grid to emit a per-row attribute whose value comes from the
                // named data column; the attributes are added only on the first request.
                KDGrid1.RequireGenerateAttributes.Add("itemName", "Name");
                KDGrid1.RequireGenerateAttributes.Add("itemStatus", "IsDefault");
                KDGrid1.RequireGenerateAttributes.Add("issueStatus","IsIssued");
                KDGrid1.RequireGenerateAttributes.Add("isSaved","IsSaved");
				KDGrid1.DataBind();

                KDGrid2.RequireGenerateAttributes.Add("itemName", "Name");
                KDGrid2.RequireGenerateAttributes.Add("itemStatus", "IsDefault");
                KDGrid2.RequireGenerateAttributes.Add("issueStatus", "IsIssued");
                KDGrid2.RequireGenerateAttributes.Add("isSaved", "IsSaved");
				KDGrid2.DataBind();
			}
		}
		/// <summary>
		/// Resolves the current user by name, then asks the facade for that user's reports filtered
		/// by Category, the language code and the isDefault flag; every grid bind and every
		/// membership check runs this query again.
		/// </summary>
		private DataTable GetDataSource(int isDefault)
		{           
            string UserName = WebUtils.GetCurrentUserName();
            User user = User.GetUser(UserName);

            DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportList(user.ID, this.Category, this.GetLanguageType(), isDefault);
            return dt;	
		}

		protected override void OnInit(EventArgs e)
		{
			// Handlers, including the Load handler, must be attached before base.OnInit so that
			// they are in place when the page events fire.
			InitializeComponent();
			base.OnInit(e);
		}		
		private void InitializeComponent()
		{
            this.lbnIssueReport.Click += new System.EventHandler(this.lbnIssueReport_Click);
            this.KDGrid1.GetDataSource += new System.EventHandler(this.KDGrid1_GetDataSource);
            this.KDGrid2.GetDataSource += new System.EventHandler(this.KDGrid2_GetDataSource);
            this.lbnChangeReportName.Click += new System.EventHandler(this.lbnChangeReportName_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.lbRefresh.Click += new System.EventHandler(refreshGrid);
        }
        private void refreshGrid(object sender, System.EventArgs e)
        {
            // Rebinding raises each grid's GetDataSource handler, so both lists are queried
            // afresh.
            this.KDGrid1.DataBind();
            this.KDGrid2.DataBind();
        }

		private void lbnChangeReportName_Click(object sender, System.EventArgs e)
		{
			// An empty hidden field means no row is selected, and nothing happens and no message
			// is shown.
			if(this.reportId.Value != "" && this.reportId.Value != null)
			{
				// Throws FormatException if the hidden value is not a GUID.
				Guid RID = new Guid(this.reportId.Value);
				// Ids that appear in neither of the user's lists are ignored silently, with no
				// rename and no rebind.
				if (!this.IsReportInUserList(RID))
					return;
				string reportName = this.reportName.Value;
				Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.ChangeReportName(RID,reportName);
                this.KDGrid1.DataBind();
                this.KDGrid2.DataBind();
			}
		}

		/// <summary>
		/// Searches the isDefault 1 list first, then the 0 list, and returns at the first row whose
		/// ID parses to the given Guid; rows whose ID does not parse are skipped, so a report found
		/// only in the second list costs two queries.
		/// </summary>
		private bool IsReportInUserList(Guid rid)
		{
			foreach (int isDefault in new int[] { 1, 0 })
			{
				foreach (DataRow row in this.GetDataSource(isDefault).Rows)
				{
					Guid id;
					if (Guid.TryParse(Convert.ToString(row["ID"]), out id) && id == rid)
						return true;
				}
			}
			return false;
		}

		private void lbnIssueReport_Click(object sender, System.EventArgs e)
		{
			if(reportId.Value != "")
			{
				Guid RID = new Guid(reportId.Value);
				if (!this.IsReportInUserList(RID))
					return;
                // The name is fetched before publishing so the success message can show it.
                int issueStatus = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportIssueStatus(RID);
                string reportName = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportName(RID);
                // Status 1 means already published and only shows an alert; any other value
                // proceeds to publish.
                if (issueStatus == 1)
                {
                    ltscript.Text = "alert('" + HRResource.GetResource("该报表已发布！", "009020035236") + "');";
                }
                else
                {
                    Guid reportDirectoryID;
                    // The target directory depends on Category: 0 selects the first fixed id, and
                    // every other value selects the second.
                    if (this.Category == 0)
                        reportDirectoryID = new Guid("{CA19C5A9-7FF8-43A4-9D4E-26B3BDDD13BC}");
                    else
                        reportDirectoryID = new Guid("{9550955C-6E7D-47B7-8FBF-EA62570D5A3E}");
				    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.IssueReport(RID, reportDirectoryID);
                    this.KDGrid1.DataBind();
                    this.KDGrid2.DataBind();
                    // The report name is JavaScript-encoded because it is placed inside a
                    // single-quoted alert string.
                    ltscript.Text = "alert('" + HttpUtility.JavaScriptStringEncode(reportName) + HRResource.GetResource(" 发布成功！ ", "009020035245") + "');";
                }
			}
			else
			{
                // Reached only when the hidden report id is empty.
                ltscript.Text = "alert('" + HRResource.GetResource("要发布的报表不存在！ ", "009020035246") + "');";
			}
		}

		/// <summary>
		/// Maps the bound row's ReportType, which must be an int or the cast throws, to a label.
		/// For example, code 22 yields the performance label under Category 1 but falls to "other"
		/// under Category 0, because that branch only knows codes 1 to 7.
		/// </summary>
		protected string GetReportType(object item)
		{
			DataRowView dr = (DataRowView)item;
			int intType = (int)dr.Row["ReportType"];
			// Reads the raw query string rather than the Category property, so the label depends
			// on the current request's URL.
			if (Request["Category"] != null && Request["Category"] == "0")
			{
				switch(intType)
				{
					case 1:
						return HRResource.GetResource("人事", "009020035251");
					case 2:
						return HRResource.GetResource("绩效", "009020035252");
					case 3:
						return HRResource.GetResource("招聘", "009020035253");
					case 4:
						return HRResource.GetResource("培训", "009020035254");
					case 5:
						return HRResource.GetResource("考勤管理", "009020033656");
					case 6:
						return HRResource.GetResource("社保福利", "009020035255");
					case 7:
						return HRResource.GetResource("素质指标", "009020035256");
					default:
						return HRResource.GetResource("其他", "009020035222");
				}
			}
			// Codes 1 to 10 name module-specific report subtypes, and 21 to 27 reuse the module
			// labels that codes 1 to 7 use in the Category 0 branch.
			switch(intType)
			{
				case 1:
					return HRResource.GetResource("人事之职员信息", "009020035247");
				case 2:
					return HRResource.GetResource("人事之职位信息", "009020035216");
				case 3:
					return HRResource.GetResource("人事之组织信息", "009020035217");
				case 4:
					return HRResource.GetResource("招聘之用工申请", "009020035218");
				case 5:
					return HRResource.GetResource("招聘之录用意见", "009020035219");
				case 6:
					return HRResource.GetResource("招聘之应聘简历", "009020035220");
				case 7:
					return HRResource.GetResource("培训之部门申请", "009020035221");
				case 8:
					return HRResource.GetResource("培训之活动评价", "009020035257");
				case 9:
					return HRResource.GetResource("培训之课程考核", "009020035258");
				case 10:
					return HRResource.GetResource("培训之活动安排", "009020035259");
				case 21:
					return HRResource.GetResource("人事", "009020035251");
				case 22:
					return HRResource.GetResource("绩效", "009020035252");
				case 23:
					return HRResource.GetResource("招聘", "009020035253");
				case 24:
					return HRResource.GetResource("培训", "009020035254");
				case 25:
					return HRResource.GetResource("考勤管理", "009020033656");
				case 26:
					return HRResource.GetResource("社保福利", "009020035255");
				case 27:
					return HRResource.GetResource("素质指标", "009020035256");
				default:
					return HRResource.GetResource("其他", "009020035222");
			}
		}
		protected string GetReportIssuedStatus(object item)
		{
			DataRowView dr = (DataRowView)item;
			// Only 0 counts as unpublished; any other value is shown as published.
			int intType = (int)dr.Row["IsIssued"];
			if(intType==0)
			{
				return  HRResource.GetResource("未发布", "009020035223");
			}
			else
			{
                return HRResource.GetResource("已发布", "009020035224");
			}
		}

		private int GetLanguageType()//1中文简体、2英文、3中文繁体
		{
			// Matches the lowercased culture name exactly, so variants such as "en-us" are not
			// "en" and fall through to the default of 1.
			switch(this.CultureName.ToLower())
			{
				case "zh-cht":
					return 3;
				case "en":
					return 2;
				default:
					return 1;
			}
		}
	}
}
