/*
 * Backs a report-design frame whose link buttons are driven by its parent page. The buttons run
 * SQL into an ADO recordset saved as an XML file beside the page, delete that file, and load, save
 * as new, overwrite or publish report formats. Input and output travel through hidden fields such
 * as strSql, formatXml, reportName, CurrReportName and rsXmlSrc. Each handler reports back by
 * putting JavaScript into ltscript, which calls functions on the parent window. Page_Load runs
 * before the click handler on every request and clears ltscript and ReportType, so only the
 * current handler's script and type remain.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using ADODB;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// WebReportFrame 的摘要说明。
	/// </summary>
	public class WebReportFrame : KDBasePage
	{
		protected System.Web.UI.WebControls.LinkButton lbnCreateRsXml;
		/// <summary>
		/// Holds the full URL of the generated XML file. lbnDeleteRsXml_Click reads it back to find
		/// the file to remove.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden rsXmlSrc;
		protected System.Web.UI.HtmlControls.HtmlInputHidden strSql;
		/// <summary>
		/// Passed unchanged as the argument of parent.f_setRsXmlSrc after a file is created.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden TypeNum;
		protected System.Web.UI.WebControls.LinkButton lbnDeleteRsXml;
		protected System.Web.UI.HtmlControls.HtmlInputHidden formatXml;
		protected System.Web.UI.HtmlControls.HtmlInputHidden reportName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden reportId;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ReportType;
		/// <summary>
		/// Empty selects the designer callbacks after loading a format. Any other value selects the
		/// user callback.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden userType;
		protected System.Web.UI.WebControls.LinkButton lbnGetFormatXml;
		protected System.Web.UI.WebControls.LinkButton lbnSaveFormatXml;
		protected System.Web.UI.WebControls.LinkButton lbnIssueReport;
		protected System.Web.UI.WebControls.LinkButton lbnCoverSaveFormatXml;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CurrReportName;
		protected System.Web.UI.WebControls.Literal ltscript;
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(WebReportFrame));
			
            this.ltscript.Text = "";
			ReportType.Value = "";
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
			this.lbnCreateRsXml.Click += new System.EventHandler(this.lbnCreateRsXml_Click);
			this.lbnDeleteRsXml.Click += new System.EventHandler(this.lbnDeleteRsXml_Click);
			this.lbnGetFormatXml.Click += new System.EventHandler(this.lbnGetFormatXml_Click);
			this.lbnSaveFormatXml.Click += new System.EventHandler(this.lbnSaveFormatXml_Click);
			this.lbnIssueReport.Click += new System.EventHandler(this.lbnIssueReport_Click);
			this.lbnCoverSaveFormatXml.Click += new System.EventHandler(this.lbnCoverSaveFormatXml_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void lbnCreateRsXml_Click(object sender, System.EventArgs e)
		{
			CreateRsXmlWithSQL();
		}

		/// <summary>
		/// Runs the SQL from strSql against the session's connection string and saves a non-empty
		/// result as an XML file named by GetRsXmlName. It then adds an xml element pointing at
		/// that file and tells the parent the new source.
		/// </summary>
		private void CreateRsXmlWithSQL()
		{
			string strSQLValue = strSql.Value;
			string connectStr = (String)Session.Contents["ConnectionString"];
			string rsXmlName = GetRsXmlName();
			if (connectStr != "")
			{
				ADODB.Recordset rs=new ADODB.RecordsetClass();

				object connStr=connectStr;

				// 客户端游标启用
				rs.CursorLocation=ADODB.CursorLocationEnum.adUseClient;
				// 打开记录集
				rs.Open( strSQLValue,connStr,ADODB.CursorTypeEnum.adOpenDynamic,ADODB.LockTypeEnum.adLockBatchOptimistic,-1);

				// An empty result produces only an alert, and no file is written.
				if (rs.RecordCount != 0)
				{
					// Any file with the same name is deleted first, because Recordset.Save does
					// not overwrite an existing file.
					string fileLocalPath =Context.Server.MapPath( rsXmlName);
					if (System.IO.File.Exists(fileLocalPath))
					{
						System.IO.File.Delete(fileLocalPath);
					}
					try
					{
						rs.Save(fileLocalPath,PersistFormatEnum.adPersistXML);
						rs.Close();
					}
					catch (Exception err)
					{
						// When the save fails and the OS version string contains "NT 5.2", the
						// alert asks for write permission on the Report folder. Otherwise it shows
						// the exception message. Either way the method stops there.
						string sOSVersion=Environment.OSVersion.ToString().ToUpper();
						string sReportMapping=Server.MapPath("")+@"\Report";
						if (sOSVersion.IndexOf("NT 5.2")!=-1)
						{
							ltscript.Text = "alert('"+HRResource.GetResource("请先设置WEB服务器[","009020035372")
								+sReportMapping+HRResource.GetResource("]目录安全性，给予[Users]用户组[写入]权限！","009020035373") + "');";	
						}
						else
						{
							ltscript.Text = "alert('" + err.Message + "');";
						}
						return;
					}


					System.Web.UI.WebControls.WebControl rsXmlControl
						=new System.Web.UI.WebControls.WebControl(HtmlTextWriterTag.Xml);
					rsXmlControl.ID = "rsXml";

					// Cuts the page URL after its last '/', so ".../Report/WebReportFrame.aspx"
					// becomes ".../Report/", the folder where MapPath saved the file.
					string requestUrl = HttpContext.Current.Request.Url.AbsoluteUri;
					requestUrl = requestUrl.Substring(0, requestUrl.LastIndexOf("/") + 1);
					rsXmlControl.Attributes.Add("src",requestUrl + rsXmlName);
					this.Page.Controls.Add(rsXmlControl);

					//赋值给隐藏域，记录Xml 文件名
					rsXmlSrc.Value = requestUrl + rsXmlName;

					ltscript.Text = "parent.f_setRsXmlSrc("+TypeNum.Value+");";
				}
				else
				{
					ltscript.Text = "alert('" + HRResource.GetResource("没有符合要求的结果！ ","009020035379") + "');";
				}
			}
			else
			{
				// Reached only when the connection string equals "". The alert is written straight
				// to the response instead of through ltscript.
				string script = "<script>"
					+"alert('"
					+ HRResource.GetResource("数据库连接已经断开，请重新连接！","009020035380")
					+ "');"
					+"</script>";

				Response.Write(script);
			}
		}

		/// <summary>
		/// Takes the text after the last '/' in rsXmlSrc and deletes the file only if that text is
		/// digits followed by ".xml", the shape GetRsXmlName produces. For example, "12345.xml"
		/// passes and "a.xml" is ignored.
		/// </summary>
		private void lbnDeleteRsXml_Click(object sender, System.EventArgs e)
		{
			string rsXmlValue = rsXmlSrc.Value;
			string rsXmlName = rsXmlValue.Substring(rsXmlValue.LastIndexOf("/") + 1,rsXmlValue.Length - rsXmlValue.LastIndexOf("/") - 1);
			if (!Regex.IsMatch(rsXmlName, @"^\d+\.xml$"))
			{
				return;
			}

			string fileLocalPath =Context.Server.MapPath( rsXmlName);
			if (System.IO.File.Exists(fileLocalPath))
			{
				System.IO.File.Delete(fileLocalPath);
			}

		}

		/// <summary>
		/// Concatenates year, month, day, hour, minute and second without zero padding. A one-digit
		/// part therefore adds a single character; for example, 9:05:07 contributes "957".
		/// </summary>
		private string GetRsXmlName()
		{
			DateTime dt = DateTime.Now;
			string s;
			s = dt.Year.ToString();
			s += dt.Month.ToString();
			s += dt.Day.ToString();
			s += dt.Hour.ToString();
			s += dt.Minute.ToString();
			s += dt.Second.ToString();
			s += ".xml";
			return s;
		}

		/// <summary>
		/// Produces the same digits as GetRsXmlName, without the ".xml" extension.
		/// </summary>
		private string GetTempTableName()
		{
			DateTime dt = DateTime.Now;
			string s;
			s = dt.Year.ToString();
			s += dt.Month.ToString();
			s += dt.Day.ToString();
			s += dt.Hour.ToString();
			s += dt.Minute.ToString();
			s += dt.Second.ToString();
			
			return s;
		}

		/// <summary>
		/// Only the first row returned for the report ID is read. An empty reportId makes the click
		/// do nothing.
		/// </summary>
		private void lbnGetFormatXml_Click(object sender, System.EventArgs e)
		{
			//读取报表格式
			if (reportId.Value != null && reportId.Value != "")
			{
				Guid rptId = new Guid(reportId.Value);
				DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReport(rptId);
				formatXml.Value = dt.Rows[0]["Contents"].ToString();
				ReportType.Value = dt.Rows[0]["ReportType"].ToString();
				reportName.Value = dt.Rows[0]["Name"].ToString();
				CurrReportName.Value = dt.Rows[0]["Name"].ToString();
				if (userType.Value == "")
				{
					ltscript.Text = "parent.getCurrReportName(); parent.getFormatXml();";
				}
				else
				{
					ltscript.Text = "parent.getFormatXmlForUser();";
				}
			}
		}

		/// <summary>
		/// Creates a new report from the name in reportName. The display name is the part before
		/// the first '|', with "~_~" turned back into '|'. For example, "A~_~B|x" shows as "A|B".
		/// </summary>
		private void lbnSaveFormatXml_Click(object sender, System.EventArgs e)
		{
			string currReportName = reportName.Value;

			//创建新报表
			CreateReport(currReportName);
			string[] reName = currReportName.Split('|');
			CurrReportName.Value = reName[0].Replace("~_~","|");
			ltscript.Text = "alert('" + HRResource.GetResource("报表保存成功！","009020035381") + "'); parent.getCurrReportName();";
		}

		/// <summary>
		/// Stores the current format XML as a report owned by the current user, with a 0 argument
		/// that is also passed by the other report calls here and the language code from
		/// GetLanguage.
		/// </summary>
		private void CreateReport(string reportName)
		{
			//保存报表
			string format = formatXml.Value;
			string strUserName = WebUtils.GetCurrentUserName();
			User user = User.GetUser(strUserName);
			Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.CreateReport(reportName,user.ID, format,0,GetLanguage());
		}


		/// <summary>
		/// Publishing stops when the status is 1 or when GetIssueFailedInfo returns a non-empty
		/// list of missing referenced tables or fields. Otherwise the report is issued under the
		/// fixed user ID.
		/// </summary>
		private void lbnIssueReport_Click(object sender, System.EventArgs e)
		{
			//发布报表
			string currReportName = reportName.Value;
			if (currReportName != "")
			{
				//检测报表的状态
				int reportStatus = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportIssueStatus(currReportName, 0);
				if (reportStatus == 1)
				{
					ltscript.Text = "alert('" + HRResource.GetResource("该报表已发布！ ","009020035236") + "');";
				}
				else
				{
					Guid rptId = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportId(currReportName, 0);
					//检测报表的引用对象定义是否完好
					string failedInfo = DictReport.GetIssueFailedInfo(rptId);
					if (failedInfo != "")
					{
						ltscript.Text = "alert('"+HRResource.GetResource("错误提示：引用表/字段","009020035382")+failedInfo+HRResource.GetResource("不存在，不能发布该报表！ ","009020035383")+"');";
					}
					else
					{
						Guid userId = new Guid("{CA19C5A9-7FF8-43A4-9D4E-26B3BDDD13BC}");
						Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.IssueReport(rptId, userId);
						ltscript.Text = "alert('" + currReportName + HRResource.GetResource("发布成功！ ","009020035384") + "');";
					}
				}
			}
			else
			{
				ltscript.Text = "alert('"+HRResource.GetResource("要发布的报表不存在！ ","009020035246")+"');";
			}
		}

		/// <summary>
		/// Overwrites the report named in CurrReportName only when its stored owner ID equals the
		/// current user's ID. Other users are told to use save-as.
		/// </summary>
		private void lbnCoverSaveFormatXml_Click(object sender, System.EventArgs e)
		{
			//覆盖报表
			string currReportName = CurrReportName.Value;
			//合法性校验
			Guid ownerID = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportOwnerId(currReportName,0);
			string format = formatXml.Value;
			string strUserName = WebUtils.GetCurrentUserName();
			User user = User.GetUser(strUserName);
			if (ownerID == user.ID)
				{
					Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.CoverSaveReport(currReportName, format, 0);
					CurrReportName.Value = currReportName;
					ltscript.Text = "alert('"+HRResource.GetResource("报表保存成功！","009020035381")+"');parent.getCurrReportName();";
				}
			else
			{
				ltscript.Text = "alert('"+HRResource.GetResource("您不是该报表的所有者，不能保存，请选择[另存为]！","009020035385")+"');";
			}
		}

		/// <summary>
		/// Maps the lower-cased culture name to a language code: "zh-cht" gives 3, "en" gives 2,
		/// and any other name gives 1.
		/// </summary>
		private int GetLanguage()
		{
			switch(this.CultureName.ToLower())
			{
				case "zh-cht": return 3;
				case "en" : return 2;
				default : return 1;
			}
		}
	}
}
