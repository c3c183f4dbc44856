/*
 * Navigation tests that seed rights, menus, organisation units and users by SQL, log in through
 * Site and read the pages the workspace loads. They follow the browser's order of requests: a menu
 * entry's key is scraped from the menu script before the data and chart pages are asked about it,
 * the passport check runs before the passport login is posted, and static file URLs are scraped
 * from the pages that reference them before their content types are checked. TypeOf is the shared
 * helper that fetches a path, requires a 200 answer and returns its media type.
 */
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
    /// Getting around the workspace: the left menu's entries, the login page's passport mode and
    /// remembered account set, My HR's search box, and the static files the pages load.
    /// </summary>
    public class WorkspaceNavigationTests
    {
        /// <summary>
        /// Passed unchanged as the id query value of the My HR search list.
        /// </summary>
        private const string OrgUnitNameField = "CBA47B2B-CAC6-45D3-BD10-EB5BC7850B3C";

        /// <summary>
        /// A level-1 module and its level-2 item are both granted through one right group, and only
        /// the module has a released flow chart.
        /// </summary>
        [Fact]
        public void MenuModuleWithAReleasedChartOpensItsChart()
        {
            string account = Site.CreateUser("pw");
            Guid group = Guid.NewGuid(), module = Guid.NewGuid(), item = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES (@p0, 1, '薪酬核算')", module);
            Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name) VALUES (@p0, @p1, 2, '工资发放')", item, module);
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '薪酬专员')", group);
            Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1), (@p0, @p2)", group, module, item);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            Site.Sql("INSERT INTO HRMS_ModuleFlowChart (ID, MenuID, Name, Content, IsReleased) VALUES (@p0, @p1, '薪酬核算', @p2, 1)", Guid.NewGuid(), module,
                "<FlowChart><Box Id=\"a\" Left=\"0\" Top=\"0\" Width=\"100\" Height=\"40\" Text=\"算薪\" /></FlowChart>");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string menu = site.GetText("/NavMenuSubSys.aspx?sysId=8");
                // The menu script passes each entry's key as the third argument of addTitle or
                // addItem; those keys drive the data and chart requests, while the inserted module
                // ID is used only in the image URL.
                string title = Regex.Match(menu, "addTitle\\(sortIndex,'薪酬核算','([^']+)'").Groups[1].Value;
                string entry = Regex.Match(menu, "addItem\\(sortIndex,'工资发放','([^']+)'").Groups[1].Value;

                // What the menu's script asks before opening a title's chart, and what it opens.
                Assert.Equal("true", site.GetText("/Public/ClientGetData.aspx?source=GetSystemMenu&menuId=" + title));
                Assert.Equal("false", site.GetText("/Public/ClientGetData.aspx?source=GetSystemMenu&menuId=" + entry));
                Assert.Equal("", site.GetText("/Public/ClientGetData.aspx?source=SaveMenuId&menuId=" + title));
                string chart = site.GetText("/ModuleChart.aspx?ModuleID=" + title + "&type=MODULE");
                Assert.Contains("src=\"./ModuleImage.aspx?ChartId=" + module + "&type=MODULE\"", chart);
                // The chart page must not send the user to Logoff.aspx, so the session survives
                // opening the chart.
                Assert.DoesNotContain("Logoff.aspx", chart);
                Assert.Equal("image/jpeg", site.Get("/ModuleImage.aspx?ChartId=" + module + "&type=MODULE").Content.Headers.ContentType.MediaType);
            }
        }

        [Fact]
        public void PassportLoginTakesTheUserVerifyPassportAnswersAndRemembersTheAccountSet()
        {
            string account = Site.CreateUser("secret");
            using (Site site = new Site())
            {
                // The passport arrives URL-encoded as a query string carrying Username and Time.
                string page = site.GetText("/Login.aspx?passport=" + WebUtility.UrlEncode("Username=" + account + "&Time=1"));
                // The first option value of the ddlDatabases list is taken as the account set.
                string acct = Regex.Match(page, "name=\"ddlDatabases\"[\\s\\S]*?<option[^>]*value=\"([^\"]+)\"").Groups[1].Value;
                // The check page takes the same passport with *equal* and *and* in place of = and
                // &.
                string ask = "/Public/VerifyPassport.aspx?passport=Username*equal*" + account + "*and*Time*equal*1";
                // No account set known yet (no session, no cookie): the passport is not taken.
                Assert.Equal("*sp*", site.GetText(ask));

                // The page's script names the chosen account set before it asks.
                site.Cookies.Add(new Uri(Site.BaseUrl), new Cookie("hrdbid2", acct, "/"));
                // A passport without Username still gets the empty answer "*sp*".
                Assert.Equal("*sp*", site.GetText("/Public/VerifyPassport.aspx?passport=Time*equal*1"));
                // With the cookie set, the answer splits on "*sp*" into two parts, both the
                // account; the login post puts the first into hdK3User and the second into
                // txtUserName, with an empty password.
                string[] answer = site.GetText(ask).Split(new[] { "*sp*" }, StringSplitOptions.None);
                Assert.Equal(new[] { account, account }, answer);

                HttpResponseMessage login = site.PostBack("/Login.aspx", page, new Dictionary<string, string>
                {
                    { "ddlDatabases", acct }, { "txtUserName", answer[1] }, { "UserPwd", "" }, { "hdK3User", answer[0] },
                    { "rbLoginMode", "LOGINFROMPASSPORT" }, { "Image1", "确定" }
                });
                Assert.Equal(HttpStatusCode.Found, login.StatusCode);
                // The login answers 302 and sets the hrdbid2 cookie to the chosen account set.
                Assert.Contains("hrdbid2=" + acct, string.Join(";", login.Headers.GetValues("Set-Cookie")));
                Assert.Contains(account, site.GetText("/banner.aspx"));
            }
            using (Site site = new Site())
            {
                site.Login(account, "secret");
                // After an ordinary login, a fresh visit to the login page must select the option
                // with value 1.
                Assert.Matches("<option (?=[^>]*selected=\"selected\")[^>]*value=\"1\"", site.GetText("/Login.aspx"));
            }
        }

        [Fact]
        public void MyHrOrgUnitSearchFindsTheUnitsNamedByTheKeyword()
        {
            // The lower-case tag keeps both unit names unique to this run.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            Site.CreateOrg("江南分公司" + tag, "出纳");
            Site.CreateOrg("江北分公司" + tag, "出纳");
            // The codes of both units, joined by commas, are passed as CustomRootItemData so both
            // units are in range and only the keyword decides which is found.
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

        [Fact]
        public void PagesLoadTheirImagesAndScriptsWithTheirTypes()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // The patterns drop the leading '..' of relative src values; the banner and script
                // paths have no leading slash, so one is added before they are fetched.
                string about = Regex.Match(site.GetText("/Public/About.aspx"), "<img id=\"aboutImage\" src=\"\\.\\.([^\"]+)\"").Groups[1].Value;
                string service = Regex.Match(site.GetText("/Public/ServiceInfo.aspx"), "<img src=\"\\.\\.([^\"]+)\"").Groups[1].Value;
                string banner = Regex.Match(site.GetText("/banner.aspx"), "background-image:url\\(([^)]+)\\)").Groups[1].Value;
                string script = Regex.Match(site.GetText("/NavMenuSubSys.aspx"), "src=[\"']([^\"']+\\.js)[\"']").Groups[1].Value;
                Assert.Equal("image/jpeg", TypeOf(site, about));
                Assert.Equal("image/jpeg", TypeOf(site, service));
                Assert.Equal("image/gif", TypeOf(site, "/" + banner));
                Assert.Equal("application/javascript", TypeOf(site, "/" + script));
            }
        }

        private static string TypeOf(Site site, string path)
        {
            HttpResponseMessage response = site.Get(path);
            // Assert200 fails with the path named when the answer is not 200, so a missing file is
            // reported before its content type is read.
            Site.Assert200(response, path);
            return response.Content.Headers.ContentType.MediaType;
        }
    }
}
