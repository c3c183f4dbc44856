/*
 * Builds a read-only page showing an employee's current and previous work plans as HTML table rows
 * and titles. On the first request, Page_Load formats an argument string from the EMID request
 * value, fetches the plan rows and leader names through MyTeam, and hands the table to
 * getHtmlValue. getHtmlValue splits the rows on the isCur flag, HTML-encodes each text column and
 * fills the protected fields that hold the titles and row markup. On postbacks nothing is fetched,
 * so these fields keep their initial values.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using System.Data;
using Kingdee.ERP.HRMS.Common;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.MyHR;

namespace HRWebUI.MyHR
{
	/// <summary>
	/// MyCurPlanRpt 的摘要说明。
	/// </summary>
	public class MyCurPlanRpt : Kingdee.HR.Base.KDBasePage
	{
		protected string _EMID="";
		/// <summary>
		/// Template with two placeholders, filled once per request in Page_Load.
		/// </summary>
		protected string _argStr="EMID={0}\nTop={1}\n";
		protected string _myLeaders="";
		protected string _curPlanTitle="本周工作计划";
		protected string _curPlanHtml="";
		protected string _lastPlanTitle="上周工作计划";
		protected string _lastPlanHtml="";
        /// <summary>
        /// Three rows of two cells, filled with localized labels in getHtmlValue.
        /// </summary>
        protected string _baseInfoHtml = @"
						<tr>
							<td>{0}</td>
							<td>{1}</td>
						</tr>
						<tr>
							<td>{2}</td>
							<td>{3}</td>
						</tr>
						<tr>
							<td>{4}</td>
							<td>{5}</td>
						</tr>
";
		private DataTable _dt;
		protected System.Web.UI.WebControls.Literal ltscript;
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Resources are prepared before any localized title is read below.
            PrepareResources(this.GetType());

            // Titles are localized before the data load so they stand as defaults when no plan
            // rows come back.
            this._curPlanTitle =HRResource.GetResource("本周工作计划", "009020035968");
			this._lastPlanTitle=HRResource.GetResource("上周工作计划","009020035969");
			if(!IsPostBack)
			{
				// Request's indexer looks in the query string, form, cookies and server variables;
				// if EMID is absent it is null, and string.Format writes null as an empty value.
				_EMID=Request["EMID"];
				// For EMID "1001" this gives "EMID=1001\nTop=2\n"; the same string is sent to both
				// MyTeam calls.
				_argStr=string.Format(_argStr,_EMID,"2");
                Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam team = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
				_dt=team.GetMyCurPlan(_argStr);
				// Leader names are encoded here once and later inserted into both the current and
				// previous opinion headers.
				_myLeaders=Server.HtmlEncode(team.GetMyLeavers(_argStr));
				getHtmlValue(_dt);
				
			}
		}
		/// <summary>
		/// Takes only the first row flagged isCur=1 and the first flagged isCur=0; any further rows
		/// with the same flag are ignored.
		/// </summary>
		private void getHtmlValue(DataTable dt)
		{
			DataRow[] drs=null;
			StringBuilder sb=new StringBuilder();
			sb.Remove(0,sb.Length);
            _baseInfoHtml = string.Format(_baseInfoHtml,HRResource.GetResource("组织单元","009020035959")+":",HRResource.GetResource("组织单元","009020035959")+":",
                HRResource.GetResource("职位","009020033846")+":",HRResource.GetResource("职位","009020033846")+":",
                HRResource.GetResource("姓名","009020035960")+":",HRResource.GetResource("姓名","009020035960")+":");
			// With no rows the method returns after filling _baseInfoHtml, leaving both plan HTML
			// fields empty and the localized default titles in place.
			if(dt.Rows.Count<=0)
			{
				return;
			}
			//本周
			drs=dt.Select("isCur=1");
			sb.Remove(0,sb.Length);
			if(drs.Length>0)
			{
				#region 本周工作计划
				// Text is encoded before each newline becomes <br>, so stored markup shows as text
				// while the inserted <br> tags stay live.
				string quest=Server.HtmlEncode(drs[0]["TaskContent"].ToString());
				// The assigned-task block is added only when the encoded text has non-blank
				// content; the other four blocks always appear.
				if(quest.Trim().Length>0)
				{
					sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>");
					sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级下达工作计划", "009020035961"));
					sb.Append("：</b></td></tr><tr><td style='MARGIN: 2px;'>");
					sb.Append(quest.Replace("\n","<br>"));
					sb.Append("</td></tr>");
				}
				quest=Server.HtmlEncode(drs[0]["SelfPlanContent"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("本人工作计划", "009020035962"));
				sb.Append("：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Report"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("实际完成情况", "009020035963"));
				sb.Append("：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Remark"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级意见", "009020035965"));
				sb.Append("(");
				sb.Append(_myLeaders);
				sb.Append(")");
				sb.Append("：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Mark"].ToString());
				// A stored mark of -1 is shown as an empty cell.
				if(quest.Trim()=="-1") quest="";
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级评分", "009020035966"));
				sb.Append("：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				// _lastPlanHtml gets the same markup here, but the previous-plan section below
				// always assigns it again.
				this._lastPlanHtml=sb.ToString();
				this._curPlanHtml=sb.ToString();
				#endregion

				// The builder is cleared so it can be reused for the title text.
				sb.Remove(0,sb.Length);
				sb.Append(Server.HtmlEncode(drs[0]["Name"].ToString()));
				sb.Append("[");
				// The date columns are cast directly, so a DBNull value in StartTime or StopTime
				// would throw here.
				sb.Append(((DateTime)drs[0]["StartTime"]).ToShortDateString());
				sb.Append("--");
				sb.Append(((DateTime)drs[0]["StopTime"]).ToShortDateString());
				sb.Append("]");
                sb.Append(HRResource.GetResource("工作计划", "009020035958"));
				_curPlanTitle=sb.ToString();

			}
			else
			{
				// The builder is already empty from the clear before the branch, so this holds
				// only the placeholder rows.
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("本人工作计划", "009020035962"));
				sb.Append("：</td></tr><tr><td>");
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("计划未制定", "009020035964"));
				sb.Append("</td></tr>");
				_curPlanHtml=sb.ToString();
				_curPlanTitle=Kingdee.ERP.HRMS.Common.HRResource.GetResource("本次计划","009020035972");
			}
			//上周
			drs=dt.Select("isCur=0");
			// Cleared so the previous plan's markup does not carry over the current plan's rows.
			sb.Remove(0,sb.Length);
			if(drs.Length>0)
			{
				string quest=Server.HtmlEncode(drs[0]["TaskContent"].ToString());
				if(quest.Trim().Length>0)
				{

					sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级下达工作计划","009020035961")+"：</b></td></tr><tr><td style='MARGIN: 2px;'>");
					sb.Append(quest.Replace("\n","<br>"));
					sb.Append("</td></tr>");
				}
				quest=Server.HtmlEncode(drs[0]["SelfPlanContent"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("本人工作计划","009020035962")+"：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Report"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("实际完成情况","009020035963")+"：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Remark"].ToString());
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级意见","009020035965")+"("+_myLeaders+")："+"</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				quest=Server.HtmlEncode(drs[0]["Mark"].ToString());
				if(quest.Trim()=="-1") quest="";
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td><b>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("上级评分","009020035966")+"：</b></td></tr><tr><td style='MARGIN: 2px;'>");
				sb.Append(quest.Replace("\n","<br>"));
				sb.Append("</td></tr>");
				this._lastPlanHtml=sb.ToString();
				sb.Remove(0,sb.Length);
				// Unlike the current-plan title, this one starts with a localized label instead of
				// the row's Name.
				sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("上次","009020035970"));
				sb.Append("[");
				sb.Append(((DateTime)drs[0]["StartTime"]).ToShortDateString());
				sb.Append("--");
				sb.Append(((DateTime)drs[0]["StopTime"]).ToShortDateString());
				sb.Append("]"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("工作计划","009020035958"));
				_lastPlanTitle=sb.ToString();
			}
			else
			{
				// When no previous plan exists, the placeholder rows and a generic title replace
				// the defaults.
				sb.Append("<tr style=\"background-color:#D6D7C6;height:21px;\"><td>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("本人工作计划","009020035962")+"：</td></tr><tr><td>"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("计划未制定","009020035964")+"</td></tr>");
				this._lastPlanHtml=sb.ToString();
				_lastPlanTitle=Kingdee.ERP.HRMS.Common.HRResource.GetResource("上次计划","009020035971");
			}

		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so Page_Load is already wired to Load
			// before the page raises that event.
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
