/*
 * Prepares the custom-report page on its first load. It checks the licence key, notes whether the
 * user belongs to a consignment company, and fills the hidden report ID, type and name fields. It
 * then makes sure the report dictionary XML files for all three cultures exist and match the
 * database. The catalog name, taken from the session connection string, and the page culture
 * choose the file. DictReport rewrites the files when its change table, its Changed flag or the
 * stored date shows them to be out of step. Errors reach the user through script written to the
 * response or placed in ltscript.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.DataAccess.ReportDB;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common.Exceptions;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Microsoft.Win32;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HrWebUIV92.Report
{
	/// <summary>
	///		WebReport 的摘要说明。
	/// </summary>
	public class WebReport : Kingdee.HR.Base.KDBasePage 
	{
		#region control variables
        protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected HtmlInputHidden CompanyName;
		protected HtmlInputHidden CompanyCode;		
		protected HtmlInputHidden ReportType;
		protected HtmlInputHidden ReportName;
		protected HtmlInputHidden ReportID;
		protected Literal ltscript;
        /// <summary>
        /// The two server folders named in the write-permission alert: [0] is the KDNote folder and
        /// [1] the XML folder.
        /// </summary>
        protected string[] dirPath = new string[2] ;
		protected string m_dbXmlPath;
		/// <summary>
		/// Set on the first load when the user's type is ConsignCompany; otherwise it stays false.
		/// </summary>
		protected bool _isCCUser;
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareResources( typeof (WebReport));
            this.MyBanner1.text = HRResource.GetResource("自定义报表", "009020033683");
			ltscript.Text = "";
			if (!IsPostBack)
			{
				#region 核查是否授权
				try
				{
					// Without a ReportID the key check uses "gr"; with one it uses SystemKey from
					// session. If that entry is missing, ToString throws and the error page is
					// shown.
					if (Request.QueryString["ReportID"] == null)
					{
						LoginLib.CheckDog("gr");
					}
					else
					{
                        LoginLib.CheckDog(this.Session["SystemKey"].ToString());
										
					}
				}
				catch(System.Exception ex)
				{
					Kingdee.HR.Base.KDBasePage.RedirectErrorPage(this,ex);
					return ;
				}
				#endregion
				
				//检查是否是委外权限对象，然后进行后继的权限操作
                string currentUserName = WebUtils.GetCurrentUserName();
				User user =  Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(currentUserName);			
				if (user.UserType == UserTypeEnum.ConsignCompany)
				{
					_isCCUser = true;
				}

				string reportID = Request.QueryString["ReportID"];
				string reportType = Request.QueryString["ReportType"];

				// An absent or empty ReportID leaves Guid.Empty for the name lookup; a malformed
				// one makes the Guid constructor throw.
				Guid id = Guid.Empty;
				if(reportID != null && reportID != "")
				{
					id = new Guid(reportID);
				}

				ReportName.Value = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReportName(id);
				ReportID.Value = reportID;
				ReportType.Value = reportType;

            // Without a connection string the catalog, and so the XML file name, cannot be worked
            // out, so the page alerts and stops.
            if(this.Session.Contents["ConnectionString"]==null)
            {
                Response.Write("<script>alert('"+HRResource.GetResource("数据库连接已断开，请重新登录！", "009020035126")+"');</script>");
                Response.End();
                return ;
            }
                string connStr=(string)this.Session.Contents["ConnectionString"];
                string catalog=string.Empty;
                // Takes the text after the first '=' of the first segment containing "Catalog",
                // e.g. "Initial Catalog = HRDB" gives "HRDB". If no segment matches, catalog stays
                // empty.
                string[] conArray=connStr.Split(';');
                foreach(string conInfo in conArray)
                {
                    int position=conInfo.IndexOf("Catalog");
                    if(position!=-1)
                    {
                        catalog = conInfo.Substring(conInfo.IndexOf("=")+1).Trim() ;
                        break;

                    }
                }

            


                // For Traditional Chinese the culture name becomes "cht", and that short name, not
                // "zh-cht", is what GetDbXmlPath and GetHrdbXml receive below. m_dbXmlPath is the
                // catalog name followed directly by the file name, e.g. "HRDBhrdbEN.xml".
                string culture = base.CultureName.ToLower();
                switch(culture)
                {
                    case "zh-cht":                      
                        this.m_dbXmlPath = catalog+@"hrdbCHT.xml";
                         culture = "cht";
                        break;
                    case "en":
                        this.m_dbXmlPath = catalog+@"hrdbEN.xml";
                        break;
                    default:
                        this.m_dbXmlPath = catalog+@"hrdb.xml";
                        break;
                }

                ///打开hrdb.xml文件必须要用web服务器处理
                string winOsVer= Environment.OSVersion.ToString().ToUpper();
                RegistryKey key = KDRegistryInfo.Instance.GetRegistryKey(@"SOFTWARE\KINGDEE\VALRINOR", HRMSRuntime.DbSetting.K3Version);
                dirPath[0] = key.GetValue("Path").ToString().Trim()+@"\SiteFile\WebUI\KDNote";
                dirPath[1] = key.GetValue("Path").ToString().Trim()+@"\SiteFile\WebUI\XML";
                // Backslashes are doubled so the paths come out right inside the JavaScript string
                // of the permission alert below.
                dirPath[0] = dirPath[0].Replace(@"\",@"\\");
                dirPath[1] = dirPath[1].Replace(@"\",@"\\");

                DictReport _dictReport = new DictReport();

                //报表主表如果有一条记录，则说明要刷新xml中的表
                DataTable _HaChangedDataTable = Kingdee.ERP.HRMS.DataAccess.ReportDB.ReportDB.HaTableChanged();
                // A row in the change table means the dictionary tables have changed. All three
                // cultures are upgraded in mode 0, and the flag is then reset so this upgrade is
                // not repeated on later loads.
                if(_HaChangedDataTable.Rows.Count>0)
                {
                    _dictReport.Upgrade("zh-chs", 0);
                    _dictReport.Upgrade("zh-cht", 0);
                    _dictReport.Upgrade("en", 0);
                    
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport.SetTableXmlChanged(0);
                }

                string path=string.Empty;
                
                try
                {
                    // Within this outer try, any failure not handled below, such as a bad path,
                    // unreadable XML or a DATE that will not convert, ends in the
                    // installation-path alert.
                    path = _dictReport.GetDbXmlPath(culture, catalog);
                    XmlDocument doc = new XmlDocument();           
                    string hrdb = "";
                    try
                    {
                        hrdb = _dictReport.GetHrdbXml(culture);
                    }
                    catch (BaseDBArgumentNullException)
                    {
                        this.ltscript.Text = "f_AlertErrorMess();";
                        return;
                    }
                    doc.LoadXml(hrdb);
                    XmlNode _versionNode = doc.SelectSingleNode("//FILE/VERSION");
                    // The DATE element of the stored hrdb XML must equal exactly the date the
                    // database reports, or the files are rewritten.
                    DateTime _xmlDateTime = Convert.ToDateTime(doc.SelectSingleNode("//FILE/DATE").InnerText);
                    
                    // 如果指定的数据库中的hrdb不在xml文件夹中，则生成。

                    // 或者如果登录数据库中的hrdb有变化，则重新生成文件。
                    if (!File.Exists(path) || _dictReport.Changed || _xmlDateTime != Kingdee.ERP.HRMS.DataAccess.ReportDB.ReportDB.GetXmlDateTime())
                    {
                        try
                        {
                            // All three culture files are rewritten together, and Changed is
                            // cleared only after the three succeed.
                            _dictReport.UpdateHrdbXml("zh-chs", catalog);
                            _dictReport.UpdateHrdbXml("zh-cht", catalog);
                            _dictReport.UpdateHrdbXml("en", catalog);

                            _dictReport.Changed = false;
                        }
                        catch (BaseDBArgumentNullException)
                        {
                            this.ltscript.Text = "f_AlertErrorMess();";
                        }
                        catch (System.Exception ex)
                        {
                            // The folder-permission alert is shown only on hosts whose OS version
                            // text contains "NT 5.2"; on other hosts the generic client error
                            // routine is queued instead.
                            if (winOsVer.IndexOf("NT 5.2") != -1)
                            {
                                Response.Write("<script>alert('" +string.Format(HRResource.GetResource("请先设置WEB服务器[{0}]和[{1}]目录安全性，给予[Users]用户组[写入]权限！", "009020035127"), dirPath[0],dirPath[1])  + "');window.history.back();</script>");
                            }
                            else
                            {
                                this.ltscript.Text = "f_AlertErrorMess();";
                            }
                            Response.End();
                            return;
                        }
                    }
                }
                catch
                {
                    Response.Write("<script>alert('请使用正确的安装包路径访问！');window.history.back();</script>");
                    return;
                }
			}
		}
        #endregion
		#region Properties
		private string[] _DeptComCode;
		/// <summary>
		/// Loaded once per page instance on first use; index 0 holds the department code and index
		/// 1 the company code.
		/// </summary>
		private string[] DeptComCode
		{
			get
			{
				if (_DeptComCode == null)
				{
					DictReport report = new DictReport();
					_DeptComCode = report.GetDeptComCodeForReport(base.CultureName.ToLower().Trim());			
				}
				return _DeptComCode;
			}
		}

		protected string ConCompanyCode
		{
			get { return this.DeptComCode[1];}
		}

		protected string ConDepartmentCode
		{
			get { return this.DeptComCode[0];}
		}
		#endregion

		/// <summary>
		/// SQL template whose ##TableName and ##FieldName placeholders must be replaced before it
		/// runs. It looks up the field of that table whose ID appears as some field's RefFieldID.
		/// It then builds and runs a SELECT of that field and the named field from the table.
		/// </summary>
		private string GetRefInfoSql()
		{
			return @"
DECLARE @FRefFieldName nvarchar(200)

SELECT @FRefFieldName = sys_field_name_ FROM HRMS_Fields 
WHERE TableID = (SELECT TOP 1 ID FROM HRMS_Tables WHERE sys_table_name = '##TableName')
AND ID IN (SELECT RefFieldID FROM HRMS_Fields)

exec('SELECT '+ @FRefFieldName + ',' + '##FieldName' + ' FROM '+ '##TableName')
					";
		}

		#region overrided method
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
