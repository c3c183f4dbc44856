using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Personal shortcuts with their web service.</summary>
    public class Issue15MyHRTests
    {
        /// <summary>Calls a method of the shortcut service over SOAP; returns its result (null when none).</summary>
        private static string Soap(Site site, string method, string parameters)
        {
            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            string response = Post(site, "/WebService/MyK3FunctionService.asmx", body, "text/xml; charset=utf-8", "\"http://tempuri.org/" + method + "\"");
            Match result = Regex.Match(response, "<" + method + "Result(?: />|>([^<]*)</" + method + "Result>)");
            return result.Success ? WebUtility.HtmlDecode(result.Groups[1].Value) : null;
        }

        private static string Post(Site site, string path, string body, string contentType, string soapAction)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                StringContent content = new StringContent(body, Encoding.UTF8);
                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(contentType);
                if (soapAction != null)
                {
                    content.Headers.Add("SOAPAction", soapAction);
                }
                HttpResponseMessage response = client.PostAsync(Site.BaseUrl + path, content).Result;
                return Site.Text(response);
            }
        }

        [Fact]
        public void ShortcutsAreAddedMovedRenamedAndDeletedPerUser()
        {
            Guid menu = Guid.NewGuid();
            int subsystem = new Random().Next(100000, 900000);
            Site.Sql("INSERT INTO HR_K3SysFunction (FFunctionID, FParentID, FSubSystem, FName) VALUES (@p0, 0, '人事管理', '人事管理')", subsystem);
            Site.Sql("INSERT INTO HR_K3SysFunction (FFunctionID, FParentID, FSubSystem, FName, FCode, FUrl, FIcon, FMenuID)"
                + " VALUES (@p0, @p1, '人事管理', '职员档案', 'RS01', 'HumanManage/EmpList.aspx', 'ico_rsgl_1.gif', @p2)", subsystem + 1, subsystem, menu);
            string account = Site.CreateUser("pw");
            string stranger = Site.CreateUser("pw");
            string own;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("FunctionID=\"" + (subsystem + 1) + "\" Name=\"职员档案\"", Soap(site, "GetSubFunctionList", "<functionID>" + subsystem + "</functionID>"));
                Assert.Contains("职员档案", site.GetText("/Public/Myk3SysFunctionList.aspx"));

                string system = Soap(site, "SetSelectedFunction", "<fFunctionID>" + (subsystem + 1) + "</fFunctionID><fName>%E8%81%8C%E5%91%98%E6%A1%A3%E6%A1%88</fName>"
                    + "<fCode>RS01</fCode><fIcon>ico_rsgl_1.gif</fIcon><fUrl>HumanManage%2FEmpList.aspx</fUrl><FisUserDefined>0</FisUserDefined><fIndex>1</fIndex>");
                own = Soap(site, "SetSelectedFunction", "<fFunctionID>0</fFunctionID><fName>%E5%85%AC%E5%8F%B8%E7%BD%91%E7%AB%99</fName><fCode></fCode>"
                    + "<fIcon>ico_lygl_1.gif</fIcon><fUrl>http%3A%2F%2Fintranet.example%2F</fUrl><FisUserDefined>1</FisUserDefined><fIndex>8</fIndex>");
                Assert.Equal("", Soap(site, "SetSelectedFunction", "<fFunctionID>0</fFunctionID><fName>x</fName><fCode></fCode><fIcon></fIcon><fUrl>y</fUrl>"
                    + "<FisUserDefined>1</FisUserDefined><fIndex>8</fIndex>"));
                Assert.Equal("true", Soap(site, "SetFunctionPosition", "<fItemID>" + own + "</fItemID><fRow>3</fRow><fCol>4</fCol>"));

                string list = site.GetText("/Public/Myk3ShortcutList.aspx");
                Assert.Contains("AInfo[1]=1;", list);
                Assert.Contains("SysID=人事管理 itemID=" + system, list);
                Assert.Contains("url=\\'../HumanManage/EmpList.aspx\\'", list);
                Assert.Contains("AInfo[16]=16;", list);
                Assert.Contains("url=\\'http://intranet.example/\\'", list);
                Assert.Contains("公司网站", site.GetText("/Public/MyK3ShortcutAdd.aspx?Index=2"));

                string update = site.GetText("/Public/MyK3ShortcutUpdate.aspx?Name=x&Url=y&Code=null");
                site.PostBack("/Public/MyK3ShortcutUpdate.aspx?Name=x&Url=y&Code=null", update, new System.Collections.Generic.Dictionary<string, string>
                {
                    { "__EVENTTARGET", "lbUpdate" }, { "hdItemId", own }, { "hdFNameValue", WebUtility.UrlEncode("门户") },
                    { "hdFCode", "MH" }, { "hdFIcon", "ico_pxgl_1.gif" }, { "hdUrl", WebUtility.UrlEncode("http://portal.example/") }
                });
                Assert.Equal("门户", Site.Sql("SELECT FName FROM HR_MyK3Function WHERE FItemID = @p0", new Guid(own)));
                Assert.Equal("http://portal.example/", Site.Sql("SELECT FUrl FROM HR_MyK3Function WHERE FItemID = @p0", new Guid(own)));
            }
            using (Site site = new Site())
            {
                site.Login(stranger, "pw");
                Assert.Equal("false", Soap(site, "DeleteUserFunction", "<fItemID>" + own + "</fItemID>"));
                Assert.Equal("false", Soap(site, "UpdateUserFunction", "<fItemID>" + own + "</fItemID><fName>x</fName><fCode></fCode><fIcon></fIcon><fUrl></fUrl>"));
            }
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Equal("true", Soap(site, "DeleteUserFunction", "<fItemID>" + own + "</fItemID>"));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_MyK3Function m JOIN HRMS_Users u ON u.ID = m.FUserID WHERE u.Account = @p0", account));
            }
        }

        [Fact]
        public void TheServicesLoginTokenCarriesWhatSingleSignOnReads()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string token = Soap(site, "GetEncryptLoginInfo", "<accountNum>1</accountNum><language>zh-chs</language><userID>" + account + "</userID>"
                    + "<userPassword>pw</userPassword><actPassword></actPassword>");
                HrWebUIV92.LoginModule login = new HrWebUIV92.LoginModule();
                login.ParseParameter(LoginLib.Decode(HttpUtility.UrlDecode(token)));
                Assert.Equal("1", login.GetParameterValue("ACCOUNT"));
                Assert.Equal(account, login.GetParameterValue("UID"));
                Assert.Equal("pw", login.GetParameterValue("PWD"));
                Assert.Equal("OtherSystem", login.GetParameterValue("FROM"));
                DateTime stamp = DateTime.ParseExact(login.GetParameterValue("TIMESTAMP"), "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                Assert.True(Math.Abs((DateTime.Now - stamp).TotalSeconds) < 60);
            }
        }
    }
}
