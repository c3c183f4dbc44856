using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Other ways in: company pre-login (KDLogin.aspx), forgotten password by e-mail, single sign-on
    /// and deep links (HRRoute.aspx), the portal handshake, LoginACT/LoginStraight and the password
    /// sync service (K3DataEngineService.asmx).
    /// </summary>
    // Both classes point the one mail-server setting (t_SystemProfile Notice SMTPADDRESS) at their own listener: never at the same time.
    [Collection("MailServerSetting")]
    public class SignInTests
    {
        #region helpers
        private static string Message(string page)
        {
            return WebUtility.HtmlDecode(Regex.Match(page, "id=\"lblMessage\">([^<]*)").Groups[1].Value);
        }

        /// <summary>HRRoute.aspx from another system: the token LoginLib.Encode makes, URL-encoded twice as the page decodes it twice.</summary>
        private static string OtherSystemRoute(string user, string password, string query, int ageSeconds = 0)
        {
            string token = LoginLib.Encode("ACCOUNT=1&UID=" + user + "&PWD=" + password + "&TIMESTAMP="
                + DateTime.Now.AddSeconds(-ageSeconds).ToString("yyyyMMdd HH:mm:ss"));
            return "/HRRoute.aspx?from=other&" + query + "&LoginInfo=" + WebUtility.UrlEncode(WebUtility.UrlEncode(token));
        }

        /// <summary>A raw POST with the site's cookies.</summary>
        private static HttpResponseMessage Post(Site site, string path, HttpContent content)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                return client.PostAsync(Site.BaseUrl + path, content).Result;
            }
        }

        private static object Portal(Site site, string method, Hashtable param)
        {
            Hashtable request = new Hashtable();
            request["MethodName"] = method;
            request["Param"] = param;
            MemoryStream body = new MemoryStream();
            new BinaryFormatter().Serialize(body, request);
            HttpResponseMessage response = Post(site, "/HrModules/PortalAccess.aspx", new ByteArrayContent(body.ToArray()));
            return new BinaryFormatter().Deserialize(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result));
        }

        /// <summary>A new account set (sorted after the others), read again by the login page's "refresh".</summary>
        private static int CreateAccountSet(Site site, string company, int isHistory)
        {
            int id = new Random(Guid.NewGuid().GetHashCode()).Next(100, short.MaxValue); // the pages read it with Convert.ToInt16
            Site.Sql("INSERT INTO HR_Account (ID, Number, Name, DbName, CompanyNumber, IsHistory) VALUES (@p0, 'Z' || @p0, '账套' || @p0, current_database(), @p1, @p2)",
                id, company, (short)isHistory);
            string page = site.GetText("/Login.aspx");
            site.PostBack("/Login.aspx", page, new Dictionary<string, string> { { "__EVENTTARGET", "lbRefreshDataSource" } });
            return id;
        }
        #endregion

        [Fact]
        public void CompanyPreLoginListsOnlyTheCompanysAccountSetsAndLogsIn()
        {
            string company = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site.Sql("INSERT INTO HR_Company (Number, Password) VALUES (@p0, encode(sha256(convert_to(@p0 || ':kd123', 'UTF8')), 'hex'))", company);
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                int acct = CreateAccountSet(site, company, 0);
                string page = site.GetText("/KDLogin.aspx");
                HttpResponseMessage response = site.PostBack("/KDLogin.aspx", page, new Dictionary<string, string>
                {
                    { "txtCompany", company }, { "txtPass", "kd123" }, { "__EVENTTARGET", "lbSure" }
                });
                string login = Site.Text(response);
                Assert.Contains("<title>人力资源系统 - 登录</title>", login);
                Assert.Equal(new[] { acct.ToString() }, Regex.Matches(login, "<option value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());

                string action = WebUtility.HtmlDecode(Regex.Match(login, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
                Assert.Contains("Source=KDLogin", action);
                response = site.PostBack(action, login, new Dictionary<string, string>
                {
                    { "ddlDatabases", acct.ToString() }, { "txtUserName", account }, { "UserPwd", "pw" },
                    { "rbLoginMode", "LOGINFROMK3USER" }, { "Image1", "确定" }
                });
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal(acct.ToString(), Site.Sql("SELECT AcctID FROM HR_WorkstationLogin WHERE UserName = @p0", account));
            }
        }

        [Fact]
        public void CompanyPreLoginRefusesAWrongPasswordOrAnUnknownCompany()
        {
            string company = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site.Sql("INSERT INTO HR_Company (Number, Password) VALUES (@p0, encode(sha256(convert_to(@p0 || ':kd123', 'UTF8')), 'hex'))", company);
            using (Site site = new Site())
            {
                string page = site.GetText("/KDLogin.aspx");
                string answer = Site.Text(site.PostBack("/KDLogin.aspx", page, new Dictionary<string, string>
                {
                    { "txtCompany", company }, { "txtPass", "KD123" }, { "__EVENTTARGET", "lbSure" }
                }));
                Assert.Contains("alert('公司密码错误！');", answer);
                Assert.Contains("公司编号", answer);
                answer = Site.Text(site.PostBack("/KDLogin.aspx", page, new Dictionary<string, string>
                {
                    { "txtCompany", company + "X" }, { "txtPass", "kd123" }, { "__EVENTTARGET", "lbSure" }
                }));
                Assert.Contains("alert('公司编号不存在！');", answer);
            }
        }

        [Fact]
        public void ForgottenPasswordIsMailedAndMustBeChangedAtNextLogin()
        {
            string account = Site.CreateUser("old-pw");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> mail = Task.Run(() => Site.ReceiveMail(listener, 1));
            foreach (string[] setting in new[] { new[] { "SMTPADDRESS", "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port }, new[] { "AdminEmail", "hr-admin@example.com" } })
            {
                Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('Notice', @p0, @p1) ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = EXCLUDED.FValue",
                    setting[0], setting[1]);
            }
            using (Site site = new Site())
            {
                string page = site.GetText("/Login.aspx");
                string answer = Site.Text(site.PostBack("/Login.aspx", page, new Dictionary<string, string>
                {
                    { "ddlDatabases", "1" }, { "txtUserName", account }, { "txtUniqueNum", "110101199001011234" }, { "txtBackEmail", account + "@example.com" }, { "imageBackPwd", "确定" }
                }));
                Assert.Contains("取回密码成功，请到Email邮箱中查收！", answer);
                Assert.True(mail.Wait(TimeSpan.FromSeconds(30)));
                listener.Stop();
                Assert.Contains("RCPT TO:<" + account + "@example.com>", mail.Result);
                string body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(mail.Result, "\r\n\r\n([A-Za-z0-9+/=\r\n]+)\r\n\\.\r\n").Groups[1].Value.Replace("\r\n", "")));
                string password = Regex.Match(body, "密  码: (\\w+)").Groups[1].Value;
                Assert.Equal(6, password.Length);
                Assert.Equal((short)1, Site.Sql("SELECT LoginMustEditPWD FROM HRMS_Users WHERE Account = @p0", account));

                Assert.Equal(HttpStatusCode.Found, site.Login(account, password).StatusCode);
            }
            using (Site site = new Site())
            {
                Assert.Contains("用户名或密码错误", Site.Text(site.Login(account, "old-pw")));
            }
        }


        [Fact]
        public void ForgottenPasswordIsRefusedForAdministratorsAndForAMismatch()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                string page = site.GetText("/Login.aspx");
                string answer = Site.Text(site.PostBack("/Login.aspx", page, new Dictionary<string, string>
                {
                    { "ddlDatabases", "1" }, { "txtUserName", "administrator" }, { "txtUniqueNum", "1" }, { "txtBackEmail", "a@example.com" }, { "imageBackPwd", "确定" }
                }));
                Assert.Contains("不允许对管理员用户执行“取回密码”的操作！", answer);
                answer = Site.Text(site.PostBack("/Login.aspx", page, new Dictionary<string, string>
                {
                    { "ddlDatabases", "1" }, { "txtUserName", account }, { "txtUniqueNum", "110101199001011234" }, { "txtBackEmail", "other@example.com" }, { "imageBackPwd", "确定" }
                }));
                Assert.Contains("输入的邮箱或身份ID错误，不能取回密码！", answer);
                Assert.Equal(HttpStatusCode.Found, site.Login(account, "pw").StatusCode);
                Assert.Equal((short)0, Site.Sql("SELECT LoginMustEditPWD FROM HRMS_Users WHERE Account = @p0", account));
            }
        }

        [Fact]
        public void OtherSystemLinkLogsInAndOpensTheMessageMarkedRead()
        {
            string account = Site.CreateUser("pw");
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            Guid message = Guid.NewGuid(), task = Guid.NewGuid();
            Site.Sql("INSERT INTO MS_Message (ID, RecieverID, Subject, MsgType, IsRead) VALUES (@p0, @p1, '会议通知', 0, 0)", message, user);
            Site.Sql("INSERT INTO MS_Message (ID, RecieverID, Subject, MsgType, UrlPath) VALUES (@p0, @p1, '请审批', 1, '../WorkflowExcute/ProcessInstanceViewer.aspx')", task, user);
            using (Site site = new Site())
            {
                HttpResponseMessage response = site.Get(OtherSystemRoute(account, "pw", "type=message&msgid=" + message));
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal("/MessageCenter/MyMessage.aspx?msgID=" + message, response.Headers.Location.ToString());
                Assert.Equal((short)1, Site.Sql("SELECT IsRead FROM MS_Message WHERE ID = @p0", message));
                Assert.Equal(HttpStatusCode.OK, site.Get("/ErrHandle/HumanSystemSuccess.aspx").StatusCode);

                response = site.Get(OtherSystemRoute(account, "pw", "type=message&msgid=" + task));
                Assert.Equal("/WorkflowExcute/ProcessInstanceViewer.aspx?msgid=" + task, response.Headers.Location.ToString());
            }
        }

        [Fact]
        public void RouteChecksTheTokenTheTargetAndItsRights()
        {
            string account = Site.CreateUser("pw");
            Guid employee = Site.EmployeeOf(account);
            Guid unit = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Unit (ID, Code, Name, CategoryID) VALUES (@p0, @p1, '华南分公司', 2)", unit, unit.ToString("N").Substring(0, 8));
            using (Site site = new Site())
            {
                Assert.Equal("  您所申请的单点登录已超时，请重新登录！", Message(site.GetText(OtherSystemRoute(account, "pw", "type=hrmain", 120))));
                Assert.Equal("用户名或密码错误！", Message(site.GetText(OtherSystemRoute(account, "bad", "type=hrmain"))));
                Assert.Equal("请先设置需查看页面的类型！", Message(site.GetText(OtherSystemRoute(account, "pw", "type="))));
                Assert.Equal("页面重定向引擎未设置此定向页面参数！", Message(site.GetText(OtherSystemRoute(account, "pw", "type=nosuch"))));
                Assert.Equal("职员详细信息缺少职员编号信息！", Message(site.GetText(OtherSystemRoute(account, "pw", "type=employeedetail"))));
                Assert.Equal("当前用户没有[职员详细信息]模块访问权限，请联系系统管理员！", Message(site.GetText(OtherSystemRoute(account, "pw", "type=employeedetail&emid=" + employee))));
                Assert.StartsWith("没有检测到合法的许可", Message(site.GetText(OtherSystemRoute(account, "pw", "type=statistics"))));
                Assert.Equal("该消息在人力资源系统不存在！", Message(site.GetText(OtherSystemRoute(account, "pw", "type=message&msgid=" + Guid.NewGuid()))));
                Assert.Contains("系统会话超时", Message(site.GetText("/HRRoute.aspx?timeout=true")));

                HttpResponseMessage response = site.Get(OtherSystemRoute(account, "pw", "type=unitdetail&unittype=Company&unitid=" + unit));
                Assert.Equal("/Public/LeftTreeFrameset.aspx?treeviewname=OrgUnitTree&framebasename=orgunit&unitID=" + unit + "&type=company", response.Headers.Location.ToString());
                response = site.Get(OtherSystemRoute("administrator", "", "type=employeedetail&emid=" + employee));
                Assert.Equal("/Report/EmpBaseInfo.aspx?emid=" + employee, response.Headers.Location.ToString());
            }
            using (Site site = new Site())
            {
                int history = CreateAccountSet(site, "", 1);
                string token = LoginLib.Encode("ACCOUNT=" + history + "&UID=" + account + "&PWD=pw&TIMESTAMP=" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
                Assert.Equal("单点登录不支持历史版本登录！", Message(site.GetText("/HRRoute.aspx?from=other&type=hrmain&LoginInfo=" + WebUtility.UrlEncode(WebUtility.UrlEncode(token)))));
            }
        }

        [Fact]
        public void PortalHandshakeLogsTheUserInByPassport()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                string session = site.GetText("/HrModules/PortalSession.aspx");
                Assert.Matches("^ASP.NET_SessionId=\\w+$", session);
                Assert.Equal(false, Portal(site, "checkonline", null));
                Hashtable param = new Hashtable { { "Passport", "Username=" + account + "&Time=1" }, { "DefaultAcct", "1" }, { "Language", "zh-chs" } };
                Assert.Equal(true, Portal(site, "dologin", param));
                Assert.Equal(true, Portal(site, "checkonline", null));
                System.Data.DataTable accounts = (System.Data.DataTable)Portal(site, "getacctlist", null);
                Assert.Contains(accounts.Rows.Cast<System.Data.DataRow>(), r => r["FDisplayValue"].ToString() == "人力资源账套" && r["Connection"].ToString().Contains("Database="));

                HttpResponseMessage response = site.Get("/HRRoute.aspx?type=hrmain&from=portal");
                Assert.Equal("/Default.aspx", response.Headers.Location.ToString());
                Assert.Contains("=portal", site.Cookies.GetCookies(new Uri(Site.BaseUrl))["K3HRLoginSource"].Value);
                Assert.Equal(HttpStatusCode.OK, site.Get("/ErrHandle/HumanSystemSuccess.aspx").StatusCode);

                Assert.Equal(true, Portal(site, "dologout", null));
                Assert.Equal(false, Portal(site, "checkonline", null));
            }
        }

        [Fact]
        public void PassportIsVerifiedForTheUserItNames()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                string ask = "/Public/VerifyPassport.aspx?passport=Username*equal*" + account + "*and*Time*equal*1";
                // No account set known yet (no session, no cookie): the passport is not taken.
                Assert.Equal("*sp*", site.GetText(ask));
                site.Cookies.Add(new Uri(Site.BaseUrl), new Cookie("hrdbid2", "1"));
                Assert.Equal(account + "*sp*" + account, site.GetText(ask));
                Assert.Equal("*sp*", site.GetText("/Public/VerifyPassport.aspx?passport=garbage"));

                // from=passport without a passport in the session: the page waits for one, posted back to it
                string url = "/HRRoute.aspx?type=hrmain&from=passport&LoginInfo=" + WebUtility.UrlEncode(WebUtility.UrlEncode(LoginLib.Encode("ACCOUNT=1")));
                string page = site.GetText(url);
                Assert.Equal("", Message(page));
                string answer = Site.Text(site.PostBack(url, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbPostBack" }, { "__EVENTARGUMENT", "|~|Username=" } }));
                Assert.Equal("当前用户未通过单点登录验证，无法访问HR Web平台！", Message(answer));
                answer = Site.Text(site.PostBack(url, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbPostBack" }, { "__EVENTARGUMENT", "|~|Username=x" + account } }));
                Assert.Equal("当前用户不是K/3系统用户，无法访问HR Web平台！", Message(answer));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_EventLogEntry e JOIN HR_EventLog l ON l.ID = e.LogID WHERE l.Name = 'Audit' AND e.UserAccount = @p0 AND e.Source = 'K/3单点登录'", "x" + account));

                HttpResponseMessage response = site.PostBack(url, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbPostBack" }, { "__EVENTARGUMENT", "|~|Username=" + account } });
                Assert.Equal("/Default.aspx", response.Headers.Location.ToString());
            }
        }

        [Fact]
        public void LoginActAndLoginStraightOpenWithoutLogin()
        {
            using (Site site = new Site())
            {
                Assert.Contains("action=\"LoginACT.aspx\"", site.GetText("/LoginACT.aspx"));
                Assert.Contains("action=\"LoginStraight.aspx\"", site.GetText("/LoginStraight.aspx"));
            }
        }

        [Fact]
        public void PasswordSyncCopiesTheSessionsPasswordToTheHostUser()
        {
            string account = Site.CreateUser("s3cret");
            int hostId = new Random().Next(1000, int.MaxValue);
            Site.Sql("INSERT INTO t_User (FUserID, FName, FPassword) VALUES (@p0, @p1, 'old')", hostId, account);
            const string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">"
                + "<soap:Body><SetUserPassword xmlns=\"http://tempuri.org/\" /></soap:Body></soap:Envelope>";
            Func<Site, HttpResponseMessage> call = s =>
            {
                StringContent content = new StringContent(soap, Encoding.UTF8, "text/xml");
                content.Headers.Add("SOAPAction", "\"http://tempuri.org/SetUserPassword\"");
                return Post(s, "/WebServices/K3DataEngineService.asmx", content);
            };
            using (Site site = new Site())
            {
                Assert.Equal(HttpStatusCode.OK, call(site).StatusCode);
                Assert.Equal("old", Site.Sql("SELECT FPassword FROM t_User WHERE FUserID = @p0", hostId));

                site.Login(account, "s3cret");
                Assert.Contains("SetUserPasswordResponse", Site.Text(call(site)));
                Assert.Equal(true, Site.Sql("SELECT FPassword = encode(sha256(convert_to(@p1 || ':s3cret', 'UTF8')), 'hex') FROM t_User WHERE FUserID = @p0", hostId, account));
            }
        }
    }
}
