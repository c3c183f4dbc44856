using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Message centre: the unread-messages tab (host message plug-in).</summary>
    public class MessageCentreTests
    {
        private static Guid NewItem(string to, string subject, int msgType, int isRead)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, MsgType, IsRead) SELECT @p0, '', ID, @p2, @p3, @p4 FROM HRMS_Users WHERE Account = @p1",
                id, to, subject, msgType, (short)isRead);
            return id;
        }

        private static string Href(string page, string text)
        {
            return WebUtility.HtmlDecode(Regex.Match(page, "href=\"([^\"]*)\"[^>]*>" + Regex.Escape(text)).Groups[1].Value);
        }

        [Fact]
        public void UnreadTabListsCountsAndOpensTheUsersMessages()
        {
            string account = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            // The plug-in finds a user's messages by the host user the user is bound to.
            Site.Sql("UPDATE HRMS_Users SET K3UserID = 100000 + (random() * 1000000000)::int WHERE Account = @p0", account);
            Guid first = NewItem(account, "季度考核安排", 0, 0);
            NewItem(account, "体检通知", 0, 0);
            NewItem(account, "旧的通知", 0, 1);
            NewItem(other, "别人的通知", 0, 0);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string centre = site.GetText("/MessageCenter/MessageCenter.aspx?FirstLoad=true");
                string path = "/MessageCenter_Msg/" + Href(centre, "未读消息").Substring("../MessageCenter_Msg/".Length);
                string tab = site.GetText(path);
                Assert.Contains("未读消息(<span id=\"unreadmsg\">2</span>)", tab);
                Assert.Contains("体检通知", tab);
                Assert.DoesNotContain("旧的通知", tab);
                Assert.DoesNotContain("别人的通知", tab);

                Assert.Contains("季度考核安排", site.GetText("/MessageCenter/" + Href(tab, "季度考核安排").Substring("../MessageCenter/".Length)));
                Assert.Equal(1, Convert.ToInt32(Site.Sql("SELECT IsRead FROM MS_Message WHERE ID = @p0", first)));

                string all = Site.Text(site.PostBack(path, tab, new Dictionary<string, string> { { "__EVENTTARGET", "ReadStatus_2" }, { "ReadStatus", "9" } }));
                Assert.Contains("未读消息(<span id=\"unreadmsg\">1</span>)", all);
                Assert.Contains("旧的通知", all);
                Assert.Contains("季度考核安排", all);
            }
        }
    }
}
