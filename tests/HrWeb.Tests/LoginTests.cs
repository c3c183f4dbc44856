/*
 * Drives the login page, the redirect gate in front of other pages and the captcha image over
 * HTTP. Each test uses a fresh Site session with users made by Site.CreateUser.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Log in (/Login.aspx), the page gate (PermissionModule) and the captcha.</summary>
    public class LoginTests
    {
        [Fact]
        public void LoginPageListsAccountSetsAndShowsDemoEdition()
        {
            using (Site site = new Site())
            {
                string page = site.GetText("/Login.aspx");
                Assert.Contains("人力资源账套", page);
                Assert.Contains("演示版", page);
            }
        }

        [Fact]
        public void UserLogsInAndOpensGatedPage()
        {
            string account = Site.CreateUser("s3cret!");
            using (Site site = new Site())
            {
                // Success is a 302 and not a page. The cookies it sets are what let the next
                // request through the gate.
                HttpResponseMessage response = site.Login(account, "s3cret!");
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.EndsWith("/Default.aspx", response.Headers.Location.ToString());
                CookieCollection cookies = site.Cookies.GetCookies(new System.Uri(Site.BaseUrl));
                Assert.Equal(account, cookies["UserAccount"].Value);
                Assert.NotNull(cookies[".HRAUTH"]);

                // The msg text is echoed HTML-encoded, so the <b> appears as text and not as
                // markup.
                string page = site.GetText("/ErrHandle/HumanSystemSuccess.aspx?msg=" + WebUtility.UrlEncode("保存成功<b>"));
                Assert.Contains("保存成功&lt;b&gt;", page);
                // Exactly one workstation-login row is expected for this account after this login.
                // count(*) comes back as a long, hence 1L.
                Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM HR_WorkstationLogin WHERE UserName = @a", new Npgsql.NpgsqlParameter("a", account)));
            }
        }

        [Fact]
        public void WrongPasswordUnknownOrStoppedUserIsRefusedAndLeavesNoSession()
        {
            string account = Site.CreateUser("right");
            string stopped = Site.CreateUser("right", stopped: true);
            using (Site site = new Site())
            {
                // A failed login returns a page instead of a redirect, so its body carries the
                // error. A wrong password and an unknown account get the same text; the disabled
                // account gets a different one.
                string page = site.Login(account, "wrong").Content.ReadAsStringAsync().Result;
                Assert.Contains("用户名或密码错误", page);
                page = site.Login("nobody-" + account, "right").Content.ReadAsStringAsync().Result;
                Assert.Contains("用户名或密码错误", page);
                page = site.Login(stopped, "right").Content.ReadAsStringAsync().Result;
                Assert.Contains("该用户已被禁用", page);

                // After three failed logins the session holds no login, so the gated page
                // redirects to the login page with timeout=true.
                HttpResponseMessage gated = site.Get("/ErrHandle/HumanSystemSuccess.aspx");
                Assert.Equal(HttpStatusCode.Found, gated.StatusCode);
                Assert.Contains("login.aspx?timeout=true", gated.Headers.Location.ToString());
            }
        }

        [Fact]
        public void LoginPageExplainsATimeout()
        {
            using (Site site = new Site())
            {
                Assert.Contains("操作超时", site.GetText("/Login.aspx?timeout=true"));
                // The timeout notice appears only when the query flag is present.
                Assert.DoesNotContain("操作超时", site.GetText("/Login.aspx"));
            }
        }

        [Fact]
        public void CaptchaIsAJpeg()
        {
            using (Site site = new Site())
            {
                HttpResponseMessage response = site.Get("/Public/ValidatePic.aspx");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                byte[] image = response.Content.ReadAsByteArrayAsync().Result;
                // FF D8 is the JPEG start-of-image marker, so only the first two bytes are
                // checked.
                Assert.Equal(0xFF, image[0]);
                Assert.Equal(0xD8, image[1]);
            }
        }
    }
}
