/*
 * Drives the error pages of the site over HTTP through a Site session and checks what they render
 * or record. Each test opens its own Site, so cookies and login last only for that test. The first
 * test checks that messages passed in the query string come back HTML-encoded. The second checks
 * the login error page after a failed login in the same session. The third checks that ErrorLog
 * stores an event log entry under the logged-in account, and that three more pages answer 200.
 */
using System.Net;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>The error pages show the message they are given; ErrorLog writes the event log.</summary>
    public class ErrorPageTests
    {
        [Fact]
        public void ErrorPagesShowTheirMessageEncoded()
        {
            using (Site site = new Site())
            {
                // ErrorInfo is URL-encoded once, so the page gets "<x>" literally and must write
                // it as &lt;x&gt; while keeping the Chinese text unchanged.
                string page = site.GetText("/ErrHandle/Error.aspx?ErrorInfo=" + WebUtility.UrlEncode("<x>坏了") + "&ErrorSource=Report");
                Assert.Contains("&lt;x&gt;坏了", page);
                Assert.Contains("Report", page);

                // ErrorText is URL-encoded twice and request parsing undoes one level, yet the
                // plain text is expected in the page, so ErrorInfo.aspx decodes the second level
                // itself.
                page = site.GetText("/ErrHandle/ErrorInfo.aspx?ErrorText=" + WebUtility.UrlEncode(WebUtility.UrlEncode("没有权限")));
                Assert.Contains("页面提示", page);
                Assert.Contains("没有权限", page);

                // Same double encoding as above, and the decoded markup must still be HTML-encoded
                // on output.
                page = site.GetText("/ErrHandle/ErrorInfoNoBanner.aspx?ErrorText=" + WebUtility.UrlEncode(WebUtility.UrlEncode("<i>")));
                Assert.Contains("&lt;i&gt;", page);
            }
        }

        [Fact]
        public void LoginErrorPageSpeaksTheLanguageOfTheLoginAttempt()
        {
            using (Site site = new Site())
            {
                // The failed login has to come first, because LoginErr.aspx is read afterwards
                // with the same cookies.
                site.Login("nobody", "x");
                Assert.Contains("用户名或密码输入有误", site.GetText("/ErrHandle/LoginErr.aspx"));
            }
        }

        [Fact]
        public void ErrorLogWritesTheEntryForTheLoggedInUser()
        {
            // The user is created before the Site opens, and CreateUser returns the account name
            // used for the login.
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // Putting the account in the message makes the row looked up below unique to this
                // run.
                string text = "审核失败 " + account;
                site.GetText("/ErrHandle/ErrorLog.aspx?EventLogName=Audit&Source=Test&ErrorMessage=" + WebUtility.UrlEncode(text));
                // The entry is joined to its log by LogID and matched on the log name given as
                // EventLogName and on the exact message, and its UserAccount must be the logged-in
                // account.
                Assert.Equal(account, Site.Scalar("SELECT e.UserAccount FROM HR_EventLogEntry e JOIN HR_EventLog l ON l.ID = e.LogID WHERE l.Name = 'Audit' AND e.Message = @m",
                    new Npgsql.NpgsqlParameter("m", text)));
                // Only the status code is checked for these pages, while the user is logged in;
                // their content is not asserted.
                foreach (string gated in new[] { "/ErrHandle/myError.aspx", "/ErrHandle/DropUserErr.aspx", "/ErrHandle/EvateFlowNullErr.aspx" })
                {
                    Assert.Equal(HttpStatusCode.OK, site.Get(gated).StatusCode);
                }
            }
        }
    }
}
