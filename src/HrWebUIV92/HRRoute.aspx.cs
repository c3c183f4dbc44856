/*
 * Single sign-on entry page that logs a user into the HR web platform and redirects to a target
 * chosen by the 'type' request value. Page_Load normalizes the language and rejects timed-out
 * requests. It then finds the user through a session passport, a passport posted back to
 * lbPostBack_Click, or a decoded LoginInfo parameter, and hands that user to SwitchEngine.
 * SwitchEngine checks the query values the type needs, reuses or creates a login, and lets
 * SetSwitchPageUrl read the type's entry from a cached XML file, run CheckDog and permission
 * checks, and store the target in mSwitchUrl. A failure shows its message, may write an audit
 * entry and clears the session connection string. Otherwise a non-empty mSwitchUrl causes a
 * redirect.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92
{
	/// <summary>
	/// HRRoute 的摘要说明。
	/// </summary>
	public class HRRoute : Kingdee.HR.Base.KDBasePage
	{
		protected Label lblMessage;
		protected Literal ltscript;

		#region 属性
		/// <summary>
		/// Passport token kept in session. It reads as an empty string when absent, which Page_Load
		/// and WriteLog treat as "no passport".
		/// </summary>
		protected string PassPort
		{
			get
			{
				string passPort="";
				if (this.Session["Passport"]!=null)
				{
					passPort=this.Session["Passport"].ToString();
				}
				return passPort;
			}
			set
			{
				this.Session["Passport"]=value;
			}
		}
		/// <summary>
		/// Language code kept in session. When it is empty, GetLanguage chooses a value.
		/// </summary>
		protected string CurrentLanguage
		{
			get
			{
				string currentLanguage="";
				if (this.Session["CurrentLanguage"]!=null)
				{
					currentLanguage=this.Session["CurrentLanguage"].ToString();
				}
				return currentLanguage;
			}
			set
			{
				this.Session["CurrentLanguage"]=value;
			}
		}
		/// <summary>
		/// Account id kept under the session key HrDbID, the same key login reads directly. It is
		/// empty when unset.
		/// </summary>
		protected string AccountID
		{
			get
			{
				string accountID="";
				if (this.Session["HrDbID"]!=null)
				{
					accountID=this.Session["HrDbID"].ToString();
				}
				return accountID;
			}
			set
			{
				this.Session["HrDbID"]=value;
			}
		}

		/// <summary>
		/// Source of the login ('passport', 'portal' or another 'from' value), kept in session.
		/// login reads it to choose passport mode.
		/// </summary>
		protected string LoginInSource
		{
			get
			{
				string loginInSource="";
				if (this.Session["LoginInSource"]!=null)
				{
					loginInSource=this.Session["LoginInSource"].ToString();
				}
				return loginInSource;
			}
			set
			{
				this.Session["LoginInSource"]=value;
			}
		}

		/// <summary>
		/// Lower-cased 'from' request value. It defaults to 'portal' when absent.
		/// </summary>
		protected string From
		{
			get
			{
				string s="portal";
				if (Request["from"]!=null)
				{
					s=Request["from"].ToString().ToLower();
				}
				return s;
			}
		}

		/// <summary>
		/// True only when IsNormalLogin equals 'true' in any letter case. A missing value or any
		/// other value gives false.
		/// </summary>
		protected bool IsNormalLogin
		{
			get
			{
				bool isNormal=false;
				if (this.Request["IsNormalLogin"]!=null)
				{
				   if (this.Request["IsNormalLogin"].ToString().ToLower()=="true")
				   {
					   isNormal=true;
				   }
				   else
				   {
					   isNormal=false;
				   }
				}
				return isNormal;
			}
		}

		/// <summary>
		/// Lower-cased 'type' request value naming the kind of target page. It is empty when
		/// absent, and Page_Load rejects that case.
		/// </summary>
		protected string RefenceType
		{
			get
			{
				string rfType="";
				if (Request["type"]!=null)
				{
					rfType=Request["type"].ToString();
				}
				return rfType.ToLower();
			}
		}
		
		/// <summary>
		/// Computed once per page from the physical path: a path containing 'standard' in any case
		/// gives Standard, anything else gives Professional. The result is cached in ViewState, so
		/// later reads on a postback skip the path check.
		/// </summary>
		protected K3Version K3Version
		{
			get
			{
				if(ViewState["K3Version"]==null)
				{
					string path= Server.MapPath("");
					if(path.ToLower().IndexOf("standard")>-1)
					{
						ViewState["K3Version"]= K3Version.Standard;
					}
					else
					{
						ViewState["K3Version"]= K3Version.Professional;
					}
				}

				return (K3Version)ViewState["K3Version"];
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			// These two steps run on postbacks as well, so the language, resources and the session
			// K3Version are set before lbPostBack_Click runs.
			GetLanguage();
			this.Session["K3Version"]=K3Version;
			if (!IsPostBack)
			{
				try
				{	
					// A request with timeout=true goes straight to the catch block. The message
					// shown there contains a link that calls RefleshTopWin.
					if(Request.QueryString["timeout"] != null && Request.QueryString["timeout"] != "" 
						&& Request.QueryString["timeout"].ToLower() == "true")
					{
						throw new Exception(
							string.Format(HRResource.GetResource("系统会话超时，请关闭弹出窗口后，{0}【刷新】{1}页面重新载入HR Web平台！\r\n", "009020033594") , "<a href='#' onclick='RefleshTopWin()'>" , "</a>" ));

					}

					this.Session["IsNormalLogin"]=IsNormalLogin;

					// This check comes before any login work, so a request without 'type' fails
					// early.
					if (RefenceType.Length==0)
					{
						throw new Exception(HRResource.GetResource("请先设置需查看页面的类型！","009020033559"));
					}

					// The value is recomputed here and lower-cased, e.g. from=Passport gives
					// 'passport'.
					string from="portal";
					if (Request["from"]!=null)
					{
						from=Request["from"].ToLower();
					}

					LoginInSource=from;
					string user="";
					string pwd=string.Empty;
					// Both 'passport' and 'portal' depend on a passport in session. Any other
					// source goes through ValidateFromOther, which supplies both user and
					// password.
					if (from.ToLower()=="passport" || from.ToLower()=="portal")
					{
						// When a passport is in session, DealPassportInfo yields the user name,
						// and login continues with an empty password.
						if (PassPort.Length!=0)
						{
							LoginModule loginModule=new LoginModule();
							user=loginModule.DealPassportInfo(PassPort);
							if (from.ToLower()=="portal")
							{
								loginModule.SetCookie("portal");
							}
						}
						else
						{
							// Without a passport, only the account from LoginInfo is stored, and
							// the method returns without logging in or redirecting. A later
							// postback handled by lbPostBack_Click can supply the passport and log
							// in against this account.
							LoginModule loginModule=GetLoginModule();
							string accoutID=loginModule.GetParameterValue("ACCOUNT");
							if (accoutID.Length>0)
							{
								AccountID=accoutID;
							}
							else
							{
								throw new Exception(HRResource.GetResource("未找到正确的账套信息，请联系系统管理员重新设置账套信息后，再尝试登录！","009020033587"));
							}

							return;
						}

					}
					else
					{  
						ValidateFromOther(ref user,ref pwd);
					}

					SwitchEngine(user, pwd);
				}
				catch(Exception err)
				{
					// The error text is shown as is. Failures while logging are swallowed so they
					// cannot replace that message.
					lblMessage.Text=err.Message;
					try
					{
						WriteLog(err.Message);
					}
					catch{}
					// ClearSession must run after WriteLog, because WriteLog only logs while the
					// connection string is still set. Clearing it also stops LoginAndSwitch from
					// reusing this session on the next attempt.
					ClearSession();
					// This script text un-hides the ExceptionArea element in the browser.
					ltscript.Text = "document.all('ExceptionArea').style.display='';";
					return;
				}
				// The redirect sits outside the try block. The ThreadAbortException that
				// Response.Redirect raises to end the response is therefore not caught and shown
				// as an error.
				if (mSwitchUrl.Length!=0)
				{
					SwitchPage(this.mSwitchUrl);
				}		

			}
		}

		protected void lbPostBack_Click(object sender, EventArgs e)
		{
			
			string[] split=new string[]{"|~|"};
			string[] split_result;
			string argument="";
			// The event argument is split on '|~|', and work continues only when there are exactly
			// two parts and the second is non-empty. For example, 'x|~|abc' sets the passport to
			// 'abc', while 'abc' or 'x|~|' does nothing.
			split_result=Request["__EVENTARGUMENT"].Split(split,StringSplitOptions.None);
			if(split_result.Length==2 && split_result[1].Length>0)
			{
				argument=split_result[1];
				PassPort=argument;
				try
				{
					LoginModule loginModule=new LoginModule();
					string user=loginModule.DealPassportInfo(PassPort);
					// A passport login uses an empty password, the same as the session-passport
					// path in Page_Load.
					SwitchEngine(user, string.Empty);
				}

				catch(Exception err)
				{
					lblMessage.Text=err.Message;
					try
					{
						WriteLog(err.Message);
					}
					catch{}
					ClearSession();
					ltscript.Text = "document.all('ExceptionArea').style.display='';";
					return;
				}
				if (mSwitchUrl.Length!=0)
				{
					SwitchPage(this.mSwitchUrl);
				}		

			}
		}
		
		private void SwitchEngine(string user, string pwd)
		{
			// Parameters are checked before logging in, so a request missing a required id never
			// creates a login.
			ValidateParameter(user, pwd);
			LoginAndSwitch(user, pwd);
		}

		private void GetLanguage()
		{
			// The request 'language' value is only read when the session has none, so the first
			// value set lasts for the whole session.
			if (CurrentLanguage.Length == 0)
			{
				if (Request["language"]!=null && Request["language"].Length!=0)
				{
					CurrentLanguage=Request["language"];
				}
				else
				{
					CurrentLanguage="zh-chs";
				}
			}
			// Aliases are normalized in any case: 'zh-CN' or 'CHS' become 'zh-chs', 'cht' becomes
			// 'zh-cht', and 'en-US' becomes 'en'. Any unknown value falls back to 'zh-chs'.
			switch(CurrentLanguage.ToLower())
			{
				case "zh-chs":
				case "zh-cn":
				case "chs":
					CurrentLanguage="zh-chs";
					break;
				case "zh-cht":
				case "cht":
					CurrentLanguage="zh-cht";
					break;
				case "en":
				case "en-us":
					CurrentLanguage="en";
					break;
				default:
					CurrentLanguage="zh-chs";
					break;

			}
			base.PrepareResources(typeof(HRRoute),CurrentLanguage);
		}

		private void ValidateFromOther(ref string userName,ref string pwd)
		{
			LoginModule loginModule=GetLoginModule();

			// TIMESTAMP must match 'yyyyMMdd HH:mm:ss', or ParseExact throws. It is compared with
			// the server's local time. A stamp of 10:00:00 received at 10:01:05 gives 65 seconds,
			// which is over the 60-second limit, so the request is refused. A stamp later than now
			// gives a negative span and passes.
			DateTime timeStamp=DateTime.ParseExact(loginModule.GetParameterValue("TIMESTAMP"),"yyyyMMdd HH:mm:ss",System.Globalization.DateTimeFormatInfo.InvariantInfo);
			TimeSpan timeSpan = DateTime.Now - timeStamp;
			if (timeSpan.TotalSeconds>60)
			{
				throw new Exception(HRResource.GetResource("  您所申请的单点登录已超时，请重新登录！","009020033593"));
			}

			userName=loginModule.GetParameterValue("UID");
			if (userName.Length==0)
			{
				throw new Exception(HRResource.GetResource("单点登录用户不存在，请重新登录！","009020033560"));
			}

			// An empty PWD is accepted; only UID and ACCOUNT are required.
			pwd=loginModule.GetParameterValue("PWD");

			string accountid=loginModule.GetParameterValue("ACCOUNT");
			if (accountid.Length>0)
			{
				AccountID=accountid;
 
			}
			else
			{
				throw new Exception(HRResource.GetResource("未找到正确的账套信息，请联系系统管理员重新设置账套信息后，再尝试登录！","009020033587"));
			}
		}

		private LoginModule GetLoginModule()
		{
			//登陆来源验证部分开始
			string loginInfo="";
			// LoginInfo is required. It is URL-decoded, passed through LoginLib.Decode and then
			// parsed into named parameters, which are read back with GetParameterValue.
			if (this.Request["LoginInfo"]!=null && this.Request["LoginInfo"].Length!=0)
			{
				loginInfo=HttpUtility.UrlDecode(this.Request["LoginInfo"]);
				loginInfo=Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.Decode(loginInfo);
			}
			else
			{
				throw new Exception(HRResource.GetResource("缺少单点登录所需的参数！","009020033592"));
			}
			
			LoginModule loginModule=new LoginModule();
			loginModule.ParseParameter(loginInfo);

			//验证登陆来源部分到此结束
			return loginModule;
		}
		
		private void ValidateParameter(string user, string pwd)
		{
			// Each target type needs its own query values: employeedetail needs emid, unitdetail
			// needs unitid and unittype, and message needs msgid. Other types need none. Only
			// presence is checked here; the formats are checked when the values are used.
			string type=RefenceType.ToLower();
			if(type=="employeedetail")
			{
				if(Request["emid"]==null || Request["emid"].Length==0)
				{
					throw new Exception(HRResource.GetResource("职员详细信息缺少职员编号信息！","009020033562"));
				}
			}

			if(type=="unitdetail")
			{
				if(Request["unitid"]==null || Request["unitid"].Length==0)
				{
					throw new Exception(HRResource.GetResource("组织单元详细信息缺少组织单元编号信息！","009020033563"));
				}
			}

			if(type=="message")
			{
				if(Request["msgid"]==null || Request["msgid"].Length==0)
				{
					throw new Exception(HRResource.GetResource("任务或消息缺少任务或消息编号信息！","009020033564"));
				}
			}

			if(type=="unitdetail")
			{
				if(Request["unittype"]==null || Request["unittype"].Length==0)
				{
					throw new Exception(HRResource.GetResource("组织单元详细信息缺少组织单元类型信息！","009020033577"));
				}
			}

		}
		
		/// <summary>
		/// An existing login is reused only when the session connection string is set, the stored
		/// user and password equal these values, and the request already has an authenticated
		/// identity. Otherwise login runs.
		/// </summary>
		private void LoginAndSwitch(string user, string pwd)
		{
			//同一登录session无需再次登录,可使用盒子相互切换。
			if(this.Session["ConnectionString"]!=null && this.Session["ConnectionString"].ToString().Length!=0
				&&this.Session["UserNameForK3"]!=null && this.Session["UserNameForK3"].ToString()==user
				&&this.Session["UserPwdForK3"]!=null && this.Session["UserPwdForK3"].ToString()==pwd
				&&HttpContext.Current.User.Identity.Name.Length>0)
			{
				SetSwitchPageUrl(RefenceType,user);
			}
			else if(login(user,pwd))
			{
				// login either returns true or throws, so every successful login leads to
				// SetSwitchPageUrl.
				SetSwitchPageUrl(RefenceType,user);
			}
		}

		private void ClearSession()
		{
			// Only the connection string is cleared, which is enough to make LoginAndSwitch log in
			// again next time.
			this.Session["ConnectionString"]=null;
		}

		/// <summary>
		/// Set when the HR login itself fails, so WriteLog skips the audit entry for that failure.
		/// </summary>
		private bool mIsHRLoginError=false;
		private void WriteLog(string message)
		{
			// An audit entry is written only when a connection exists, a passport is known, and
			// the failure was not an HR login failure.
			if (this.Session["ConnectionString"]!=null && PassPort.Length!=0 && !mIsHRLoginError)
			{
				Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem.LogApp log=new Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem.LogApp(Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem.LogType.Audit);
				LoginModule loginModule=new LoginModule();
				log.UserAccount=loginModule.GetPassportUserName(PassPort);
				log.Source=HRResource.GetResource("K/3单点登录","009020033573");

				// The client and server details are appended in the form
				// 'REMOTE_ADDR:<value>;REMOTE_HOST:<value>;SERVER_NAME:<value>;'.
				string logMessage="REMOTE_ADDR:"+Request.ServerVariables["REMOTE_ADDR"]+";";
				logMessage+="REMOTE_HOST:"+Request.ServerVariables["REMOTE_HOST"]+";";
				logMessage+="SERVER_NAME:"+Request.ServerVariables["SERVER_NAME"]+";";

				log.Message=message+logMessage;
				log.MessageType=Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem.EventLogEntryType.Error;
				log.WriteEventLog();
			}
		}

		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
		/// <param name="e">包含事件数据的 EventArgs。</param>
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

		#region User Defined Method

		private bool login(string loginuser, string pwd)
		{
			try
			{
				// Reads the account that Page_Load or ValidateFromOther stored under HrDbID. An
				// empty value stops the login.
				string accountID="";
				if (this.Session["HrDbID"]!=null)
				{
					accountID=this.Session["HrDbID"].ToString();
				}

				if (accountID.Length==0)
				{
					throw new Exception(HRResource.GetResource("未找到正确的账套信息，请联系系统管理员重新设置账套信息后，再尝试登录！","009020033587"));
				}

				Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginInfo login=new LoginInfo(loginuser,pwd);
				// Passport mode is used when the login came from passport or portal, where no real
				// password is available.
				if (Session["LoginInSource"]!=null)
				{
					if (Session["LoginInSource"].ToString().ToLower()=="passport" || Session["LoginInSource"].ToString().ToLower()=="portal")
					{
						login.LoginMode=LoginModeEnum.Passport;
					}
				}
				login.Language = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginInfo.ConvertStringToHrLanguageEnum(CurrentLanguage);

				string logMessage="REMOTE_ADDR:"+Request.ServerVariables["REMOTE_ADDR"]+";";
				logMessage+="REMOTE_HOST:"+Request.ServerVariables["REMOTE_HOST"]+";";
				logMessage+="SERVER_NAME:"+Request.ServerVariables["SERVER_NAME"]+";";

				login.ClientInfo= logMessage;
				// The workstation key joins the client address and the session id with '_', so
				// each browser session gets its own key.
				string workStation=Request.ServerVariables["REMOTE_ADDR"]+"_"+this.Session.SessionID;
				login.WorkStation=workStation;

				string binPath=Server.MapPath("")+"\\bin\\";
				login.BinPath=binPath;

				// The account id goes through Convert.ToInt16, so it must be numeric and within
				// -32768..32767, or the conversion throws. A rejected login sets mIsHRLoginError
				// before it throws the login error text.
				if (!login.Login(Convert.ToInt16(accountID)))
				{	
					mIsHRLoginError=true;
					throw new Exception(login.GetLoginErrorInfo());
				}
				
				Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user=login.LoginUser;
				//有关不支持历史版本登录问题
				String strReturnURL = Request.QueryString["ReturnUrl"]; //获取跳转的URL 
				
				//?总认为你要先登录一些。让我们直接把登录成功的用户信息写进去好了，免得他在往下的代码中再判断
				FormsAuthentication.SetAuthCookie(loginuser.ToLower(), false);
				
				//记录是否存在强制修改密码要求
				this.Session["IsForceModifyPwd"]=false;

				// LastIndexOf > 0 means 'Default.aspx' occurs after position 0. A ReturnUrl of
				// exactly 'Default.aspx' therefore skips the history-version check, as does any
				// URL without it, while a missing ReturnUrl runs the check.
				if(strReturnURL == null || strReturnURL.LastIndexOf("Default.aspx") > 0)
				{
					if (login.IsHistoryVersion())
					{
						throw new Exception(HRResource.GetResource("单点登录不支持历史版本登录！","009020033591"));
					}
				}
				return true;
			}
			catch(Exception err)
			{
				// The exception is rethrown with only its message, which is what callers show in
				// lblMessage.
				throw new Exception(err.Message);
			}
		}

		private void SetSwitchPageUrl(string type, string userName)
		{
		  HttpContext context=HttpContext.Current;
		  // GetPageInfoXmlNode throws when the type has no entry. GetPageDetailInfo throws when
		  // SysInfo, LinkSession, Url or PermissionID is missing, so every entry needs all four
		  // children.
		  XmlNode selectedNode=GetPageInfoXmlNode(context, type);
		  string url="";

			if (selectedNode!=null)
			{

				string sysID=GetPageDetailInfo(selectedNode, "SysInfo");
				string linkSession=GetPageDetailInfo(selectedNode, "LinkSession");
				// When LinkSession is 'yes', a UserGroupType in the session overrides the
				// configured SysInfo.
				if (linkSession=="yes" && this.Session["UserGroupType"]!=null)
				{
					sysID=this.Session["UserGroupType"].ToString();
				}

				url=GetPageDetailInfo(selectedNode, "Url");
				// CheckDog runs only when there is a non-empty system id.
				if (sysID.Length>0)
				{
					ValidateDog(sysID,userName);
				}

				//校验功能权限
				string pmid=GetPageDetailInfo(selectedNode, "PermissionID");
				if (pmid.Length>0)
				{
					// PermissionID must be GUID text, or the Guid constructor throws.
					Guid permissionID=new Guid(pmid);
					string moduleName=GetModuleName(type);
					if (!HasPermission(permissionID,userName))
					{
						throw new Exception(string.Format(HRResource.GetResource("当前用户没有[{0}]模块访问权限，请联系系统管理员！","009020033566"),moduleName));
					}
				}

				// Display-only types redirect straight to the configured Url. The detail types
				// first check that their record exists.
				switch (RefenceType.ToLower())
				{
						//对于展现级别的页面只需要跳转页面即可
						case "ceoreport":
						case "commonreport":
						case "employeeassistant":
						case "statistics":
						case "hrmain":
							mSwitchUrl=url;
							break;
						case "employeedetail":
							string emID=Request["emid"];
							// emid must parse as a GUID and the employee must exist. The target
							// then becomes the Url followed by '?emid=' and the id.
							ValidateEmployee(new Guid(emID));
							mSwitchUrl=url+"?emid="+emID;
							break;
						case "unitdetail":
							string unitID=Request["unitid"];
							ValidateUnit(new Guid(unitID));
							string unitType=Request["unittype"].ToLower();
							// unitID and the lower-cased unittype are appended to the Url with
							// '&'.
							mSwitchUrl=url+"&unitID="+unitID+"&type="+unitType;
							break;
						case "message":
							// For messages the configured Url is ignored, and the target comes
							// from the message record.
							mSwitchUrl=DealMessageAndTask();
							break;
						default:
							// A type that has an XML entry but no case here still fails.
							throw new Exception(HRResource.GetResource("页面重定向引擎未设置您要浏览的页面类型！","009020033567"));
				}
			}
		}

		/// <summary>
		/// 根据页面类型获得该页面所属的模块名称
		/// </summary>
		/// <param name="type">页面类型</param>
		/// <returns>模块名称</returns>
		private string GetModuleName(string type)
		{
			string moduleName="";
			switch(type.ToLower())
			{
				case "ceoreport":
					moduleName=HRResource.GetResource("HR报表","009020033578");
					break;
				case "commonreport":
					moduleName=HRResource.GetResource("我的报表","009020033579");
					break;
				case "employeeassistant":
					moduleName=HRResource.GetResource("自助服务","009020033580");
					break;
				case "statistics":
					moduleName=HRResource.GetResource("统计指标","009020033581");
					break;
				case "hrmain":
					moduleName="K/3 HR";
					break;
				case "employeedetail":
					moduleName=HRResource.GetResource("职员详细信息","009019031599");
					break;
				case "unitdetail":
					moduleName=HRResource.GetResource("组织单元详细信息","009020036076");
					break;
				case "message":
					moduleName=HRResource.GetResource("我的消息","009020033709");
					break;
				default:
					// Unknown types get the same module name as hrmain.
					moduleName="K/3 HR";
					break;
			}

			return moduleName;
		}


		private void SwitchPage(string url)
		{
			Response.Redirect(url);
		}

		private XmlNode GetPageInfoXmlNode(HttpContext httpcontext, string type)
		{
			//从xml文件中读取该页面的参数
			XmlDocument doc;

			// The parsed XML is cached application-wide under PageAuthenticate. The first call
			// loads XmlDocuments/PageAuthenticate.xml below the application path, and later
			// requests reuse that copy, so edits to the file are not picked up while the cache is
			// kept.
			object objDoc=httpcontext.Application["PageAuthenticate"];
			if (objDoc==null)
			{//缓存中不存在XML生成文档
				string xmlFile=httpcontext.Server.MapPath(httpcontext.Request.ApplicationPath+"/XmlDocuments/PageAuthenticate.xml");
				doc=new XmlDocument();
				doc.Load(xmlFile);
				
				//加入到缓存中供后续页面使用
				httpcontext.Application["PageAuthenticate"]=doc;
			}
			else
			{
				doc=(XmlDocument)objDoc;
 
			}

			
			// This selects the first SwitchPages/PageInfo whose Type child equals the type.
			// Callers pass the lower-cased RefenceType, so Type values in the XML must be lower
			// case to match.
			string xmlPath="descendant::SwitchPages/PageInfo[Type='"+type+"']";
			XmlNode selectedNode=doc.SelectSingleNode(xmlPath);
			if (selectedNode==null)
			{
				throw new Exception(HRResource.GetResource("页面重定向引擎未设置此定向页面参数！","009020033568"));
			}
 
			return selectedNode;
		}

		private string GetPageDetailInfo(XmlNode selectedNode, string nodeName)
		{
			// A missing child throws. A child that is present but empty yields an empty string,
			// which callers treat as not set.
			XmlNode subNode=selectedNode.SelectSingleNode(nodeName);
			string value="";
			if (subNode!=null)
			{
				value=subNode.InnerText;
			}
			else
			{
				throw new Exception(HRResource.GetResource("页面重定向引擎未设置此定向页面参数！","009020033568"));
			}

			return value;
		}

		private void ValidateEmployee(Guid emid)
		{
			//验证该职员是否存在
			if (!Employee.IsExists(emid))
			{
				throw new Exception(HRResource.GetResource("您查询的职员信息不存在！","009020033569"));
			}

		}

		private void ValidateUnit(Guid unitID)
		{
			//验证该组织单元是否存在
			if (!OrganizationalUnit.Exists(unitID))
			{
				throw new Exception("HRRoute0013");
			}
		}

		private string DealMessageAndTask()
		{
			// The message is marked read before its record is checked, so a malformed msgid fails
			// first in SetMessageStatus.
			string msgID=Request["msgid"];
			//设置消息标识为已阅读
			SetMessageStatus(msgID);
			//检查该消息是否在HR系统中有效
			DataTable dt=GetMessage(msgID);
			if (dt.Rows.Count==0)
			{
				throw new Exception(HRResource.GetResource("该消息在人力资源系统不存在！","009020033571"));
			}

			string msgType= (dt.Rows[0]["MsgType"]).ToString();
			string url="";
			// MsgType '0' is a plain message and opens MyMessage.aspx. Any other type uses the
			// stored UrlPath, which must be non-empty.
			if (msgType=="0")
			{
				url="MessageCenter/MyMessage.aspx?msgID="+msgID;
			}
			else
			{
				//检查该任务是否在K/3 HR系统中有效，有相应处理页面
				url=(dt.Rows[0]["UrlPath"]).ToString();
				if (url.Length==0)
				{
					throw new Exception(HRResource.GetResource("人力资源系统无页面处理该任务！","009020033572"));
				}
				
				url=GetTaskUrl(msgID,url);
			}

			return url;
		}

		private DataTable GetMessage(string msgid)
		{
			DataTable messageTable;
			string sqlStr="Select UrlPath,MsgType From MS_Message Where ID=@ID";
			// The query on MS_Message by ID is parameterized; an unknown id gives an empty table.
			DbUtils.RunSelectCommand(sqlStr, out messageTable, new SqlParameter("@ID", msgid));
			return messageTable;
		}

		private string GetTaskUrl(string msgid, string url)
		{
			// msgid is added with '?' when the URL has no query yet, and with '&' otherwise. If
			// '../' appears anywhere, the first three characters are removed, e.g.
			// '../Task/Do.aspx' becomes 'Task/Do.aspx?msgid=<id>'.
			if (url.IndexOf("?")!=-1)
			{
				url=url+"&msgid="+msgid;
			}
			else
			{
				url=url+"?msgid="+msgid;
			}
			
			if (url.IndexOf(@"../")!=-1)
			{
				url=url.Substring(3,url.Length-3);
			}

			return url;
		}
		
		private void SetMessageStatus(string msgid)
		{
			// Any failure here, including a msgid that is not a GUID, becomes the "message does
			// not exist" error. IsRead is only set when it is still false.
			try
			{
				Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message msg=new Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message(new Guid(msgid));
				if (!msg.IsRead)
				{
					msg.IsRead=true;
				}
			}
			catch
			{
				throw new Exception(HRResource.GetResource("该消息在人力资源系统不存在！","009020033571"));
			}
		}

		private bool HasPermission(Guid permissionID, string userName)
		{
			return Kingdee.ERP.HRMS.WebUI.WebUtils.HasPermission(permissionID,userName);
		}

		private void ValidateDog(string sysID, string userName)
		{
			try
			{
 				Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog(sysID,userName);
			}
			catch(Exception err)
			{
				// Only the message of a CheckDog failure is kept.
				throw new Exception(err.Message);
			}

		}
		#endregion
		/// <summary>
		/// Redirect target set by SetSwitchPageUrl. An empty value means no redirect happens.
		/// </summary>
		private string mSwitchUrl="";

	}
}
