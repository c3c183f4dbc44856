using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Getting around the workspace: the login page's passport mode and remembered account set, and
    /// My HR's search box.
    /// </summary>
    public class WorkspaceNavigationTests
    {
        private const string OrgUnitNameField = "CBA47B2B-CAC6-45D3-BD10-EB5BC7850B3C";

        [Fact]
        public void PassportLoginLogsInTheVerifiedUserAndRemembersTheAccountSet()
        {
            string account = Site.CreateUser("secret");
            using (Site site = new Site())
            {
                string page = site.GetText("/Login.aspx?passport=" + WebUtility.UrlEncode("Username=" + account + "&Time=1"));
                string acct = Regex.Match(page, "name=\"ddlDatabases\"[\\s\\S]*?<option[^>]*value=\"([^\"]+)\"").Groups[1].Value;
                // The page's script posts the user Public/VerifyPassport.aspx answers for the passport (host user, user).
                HttpResponseMessage login = site.PostBack("/Login.aspx", page, new Dictionary<string, string>
                {
                    { "ddlDatabases", acct }, { "txtUserName", account }, { "UserPwd", "" }, { "hdK3User", account },
                    { "rbLoginMode", "LOGINFROMPASSPORT" }, { "Image1", "确定" }
                });
                Assert.Equal(HttpStatusCode.Found, login.StatusCode);
                Assert.Contains("hrdbid2=" + acct, string.Join(";", login.Headers.GetValues("Set-Cookie")));
                Assert.Contains(account, site.GetText("/banner.aspx"));
            }
            using (Site site = new Site())
            {
                site.Login(account, "secret");
                Assert.Matches("<option (?=[^>]*selected=\"selected\")[^>]*value=\"1\"", site.GetText("/Login.aspx"));
            }
        }

        [Fact]
        public void MyHrOrgUnitSearchFindsTheUnitsNamedByTheKeyword()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            Site.CreateOrg("江南分公司" + tag, "出纳");
            Site.CreateOrg("江北分公司" + tag, "出纳");
            string codes = string.Join(",", new[] { "江南分公司", "江北分公司" }.Select(name => (string)Site.Sql("SELECT Code FROM ORG_Unit WHERE Name = @p0", name + tag)));
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string found = site.GetText("/MyHR/MyHRSearchList.aspx?type=orgunit&nodetype=search&id=" + OrgUnitNameField + "&nodecode="
                    + WebUtility.UrlEncode("江南分公司" + tag) + "&CustomRootItemData=" + codes + "&InParam=");
                Assert.Contains("江南分公司" + tag, found);
                Assert.DoesNotContain("江北分公司" + tag, found);
            }
        }
    }
}
