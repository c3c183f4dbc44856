/*
 * An HTTP module that checks each request just before its handler runs. It either lets the request
 * through, sends a signed-in user to the main frame or the password page, or sends an anonymous
 * user to a login or routing page. The handler turns the path into a lowercase URL relative to the
 * application and looks it up in an XML page list, which GetPermissionXml loads once and keeps in
 * Application state. XPathLiteral quotes that URL for the lookup. A non-empty ConnectionString in
 * session marks a signed-in user, and for those users the handler also fills the logging thread
 * context.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Xml;
using Kingdee.K3.HR.Common.Log;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace HRWebUI.HrModules 
{
	/// <summary>
	/// PermissionModule 的摘要说明。
	/// </summary>
	public class PermissionModule:IHttpModule 
	{
		public PermissionModule()
		{
		}
		public void Dispose() 
		{

		}

		/// <summary>
		/// Loads XmlDocuments/PageAuthenticate.xml from the application root on first use and keeps
		/// the parsed document in Application["PageAuthenticate"], so later requests from every
		/// session share one instance.
		/// </summary>
		private XmlDocument GetPermissionXml(System.Web.HttpContext httpcontext)
		{
			System.Xml.XmlDocument PageAccess;
			object accessAllow=httpcontext.Application["PageAuthenticate"];
			if(accessAllow==null)
			{
				//从XML文件匹配URL
				string PageAuthenticateXmlPath=httpcontext.Server.MapPath(httpcontext.Request.ApplicationPath + "/XmlDocuments/PageAuthenticate.xml");
				PageAccess=new System.Xml.XmlDocument();
				PageAccess.Load(PageAuthenticateXmlPath);
				httpcontext.Application["PageAuthenticate"]=PageAccess;
			}
			else
			{
				PageAccess=(System.Xml.XmlDocument)accessAllow;
			}
			return PageAccess;
		}

		/// <summary>
		/// XPath string literals have no escape syntax. A value is wrapped in single quotes unless
		/// it holds one, in double quotes if it holds no double quote, and otherwise split into
		/// concat, so a'b"c becomes concat('a',"'",'b"c').
		/// </summary>
		private static string XPathLiteral(string value)
		{
			if(value.IndexOf('\'') == -1)
			{
				return "'" + value + "'";
			}
			if(value.IndexOf('"') == -1)
			{
				return "\"" + value + "\"";
			}
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		public void Init(HttpApplication app)
		{
			app.PreRequestHandlerExecute+=new EventHandler(On_PreRequestHandlerExecute);
		}
		public void On_PreRequestHandlerExecute(Object sender, EventArgs e)
        {
			if (HRMSRuntime.DbSetting == null)
			{
				HRMSRuntime.DbSetting = new WebDbSetting();
			}
			HttpContext context;
			HttpRequest request;
			context=HttpContext.Current;
			request=context.Request;
			// 不处理trace和错误.					
			if(request.Path.ToLower().IndexOf(".axd") > 0 || request.Path.ToLower().IndexOf(".ashx") > 0)
			{
				return;
			}
			// Paths containing .asmx skip every check below, and this test is case-sensitive.
			if(request.Path.IndexOf(".asmx") == -1)
			{
                //从XML文件匹配URL
                string appPath=request.ApplicationPath.TrimEnd('/')+"/";
				// With ApplicationPath /hr, the path /hr/Main/Page.aspx yields main/page.aspx. For
				// a root application the prefix is just /, so /Login.aspx yields login.aspx.
				string PageUrl=request.Path.ToLower().StartsWith(appPath.ToLower())?request.Path.ToLower().Substring(appPath.Length):request.Path.ToLower();


                // Pages listed under AllowPages pass for everyone, signed in or not.
                string strXpath="descendant::AllowPages[PageUrl="+XPathLiteral(PageUrl)+"]";
                XmlDocument PageAccess=GetPermissionXml(context);
                XmlNode nodeFindPage=PageAccess.SelectSingleNode(strXpath);
				if(nodeFindPage!=null)
				{
					return;
				}
				
				string connString=(string)context.Session["ConnectionString"];
				if(connString!=null && connString!=string.Empty)
				{
					//===============如果在登陆页主入口页跳转并且不是从登陆页改链接过来的,对其进行限制
					if(context.Session["LoginSystemNumber"] != null && 
						(LoginSystemEnum)context.Session["LoginSystemNumber"] != LoginSystemEnum.Undefined && PageUrl=="default.aspx")
					{
						// A user whose session records a login system and who asks for
						// default.aspx is sent to the main frame, with a subid for K3Ebos and
						// K3SRM. Redirect with true ends the response.
						if((LoginSystemEnum)context.Session["LoginSystemNumber"] == LoginSystemEnum.HR)
						{
							context.Response.Redirect(request.ApplicationPath + @"/Main/MainFrame.aspx",true);
						}
						else if((LoginSystemEnum)context.Session["LoginSystemNumber"] == LoginSystemEnum.K3Ebos)
						{
							context.Response.Redirect(request.ApplicationPath + @"/Main/MainFrame.aspx?subid=k3ebos",true);	
						}
						else if((LoginSystemEnum)context.Session["LoginSystemNumber"] == LoginSystemEnum.K3SRM)
						{
							context.Response.Redirect(request.ApplicationPath + @"/Main/MainFrame.aspx?subid=k3srm",true);						
						}
					}

					// Session["User"] must hold a User whenever the connection string is set,
					// because its members are read without a null check.
					User user = (User) context.Session["User"];
					UserTypeEnum userType = user.UserType;
					
					// A pending forced password change is checked before expiry. Both cases go to
					// the personal info page, and the source query value tells that page why.
					if(context.Session["IsForceModifyPwd"]!=null && (bool)context.Session["IsForceModifyPwd"])
					{
						context.Response.Redirect(request.ApplicationPath+@"/SysManage/PersonalInfoChange.aspx?source=login",true);
						return;
					}
					else if(user.PWDDeadStatus == PWDDeadEnum.Set && (user.UserType == UserTypeEnum.Employee || (user.UserType == UserTypeEnum.External && user.Account.ToLower()!="administrator")))
					{
						// An expired password blocks employees and every external account except
						// administrator, which is compared case-insensitively.
						context.Response.Redirect(request.ApplicationPath+@"/SysManage/PersonalInfoChange.aspx?source=expiredandnotallowlogin",true);	
                        return;
					}
                    // Each of these session values must be present, since calling ToString on a
                    // missing one throws.
                    LogProxy.SetThreadContextProperties("userid", context.Session["k3userid"].ToString());
					LogProxy.SetThreadContextProperties("dbid", context.Session["HrDbID"].ToString());
					// The provider prefix and any Password or Pwd entry are removed before
					// logging, so Server=s;Pwd=x;Database=d becomes Server=s;Database=d.
					LogProxy.SetThreadContextProperties("dbstr", Regex.Replace(context.Session["ConnectionString"].ToString().Replace("Provider=SQLOLEDB.1;", ""), @"(?i)(Password|Pwd)\s*=[^;]*;?", string.Empty));
					LogProxy.SetThreadContextProperties("clientip", context.Session["HrClientIP"].ToString());
					LogProxy.SetThreadContextProperties("clientname", context.Session["HrClientName"].ToString());
					strXpath="descendant::Page[Url="+XPathLiteral(PageUrl)+"]";
					XmlNode node=PageAccess.SelectSingleNode(strXpath);
					if(node!=null)
					{
                        return;
					}
				}
				else
				{
					// Without a login, the attachment pages and the login action page still pass,
					// matched anywhere in the path.
					if(request.Path.IndexOf("AsscessoryDownload.aspx") != -1 || request.Path.IndexOf("AttachmentFileList.aspx")!= -1)
					{
						return;
					}
					
					if(PageUrl.ToLower().IndexOf("loginact.aspx") > -1)	//如果当前正在登录，则可以继续访问
					{
						return;
					}
					
					string URLString;
					HrWebUIV92.LoginModule module = new HrWebUIV92.LoginModule();
					// Portal users go to HRRoute.aspx with a timeout flag. Others go to
					// login.aspx, and the flag is dropped only when the path names default.aspx. A
					// root application is handled separately so the URL does not begin with //.
					if (module.IsLoginFromPortal())
					{
						if(request.ApplicationPath=="/")
						{
							URLString = "/HRRoute.aspx?timeout=true";
						}
						else
						{
							URLString = request.ApplicationPath + "/HRRoute.aspx?timeout=true";
						}
					}
					else
					{
						if(request.ApplicationPath=="/")
						{
							if (request.Path.ToLower().IndexOf("default.aspx") >= 0)
							{
								URLString = "/login.aspx";
							}
							else
							{
								URLString = "/login.aspx?timeout=true";
							}
						}
						else
						{
							if (request.Path.ToLower().IndexOf("default.aspx") >= 0)
							{
								URLString = request.ApplicationPath + "/login.aspx";								
							}
							else
							{
								URLString = request.ApplicationPath + "/login.aspx?timeout=true";
							}
						}
					}

                    string checkUrl = request.Path.ToLower();
				    // The login pages themselves are let through, so a redirect to login.aspx does
				    // not redirect again.
				    if (checkUrl.IndexOf("login.aspx") >= 0 || 
                            checkUrl.IndexOf("loginstraight.aspx") >= 0 || 
                            checkUrl.IndexOf("ssologin.aspx") >= 0 || 
                            checkUrl.IndexOf("hrlogin.aspx") >= 0)
				    {
				        return;
				    }

					context.Response.Redirect(URLString);
				}
			}
		}
	}
}
