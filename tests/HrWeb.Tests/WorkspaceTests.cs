using System;
using System.Net;
using System.Net.Http;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>The main workspace after login (Default.aspx and its frames) and log off.</summary>
    public class WorkspaceTests
    {
        [Fact]
        public void EmployeeSeesBannerMenuAndInbox()
        {
            string account = Site.CreateUser("pw");
            Guid emp = Site.EmployeeOf(account);
            Guid position = Site.CreateOrg("华东销售有限公司总部", "招聘主管");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", emp, position);
            Guid group = Guid.NewGuid(), top = Guid.NewGuid(), item = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '人事专员')", group);
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES (@p0, 1, '组织规划')", top);
            Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name) VALUES (@p0, @p1, 2, '职位维护')", item, top);
            Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1), (@p0, @p2)", group, top, item);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            Site.Sql("INSERT INTO MS_Message (ID, RecieverID, Subject, MsgType, IsRead) VALUES (@p0, @p3, '会议通知', 0, 0), (@p1, @p3, '培训安排', 0, 0), (@p2, @p3, '已读的消息', 0, 1)",
                Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), user);

            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string frame = site.GetText("/Default.aspx");
                Assert.Contains("banner.aspx", frame);
                Assert.Contains("NavMenuSubSys.aspx?sysId=8", frame);

                string banner = site.GetText("/banner.aspx");
                Assert.Contains(account, banner);
                Assert.Contains("招聘主管", banner);
                Assert.Contains("华东销售有限公司…[演示版]", banner);

                string menu = site.GetText("/NavMenuSubSys.aspx");
                Assert.Contains("addTitle(sortIndex,'组织规划','" + top + "'", menu);
                Assert.Contains("addItem(sortIndex,'职位维护','" + item + "'", menu);

                string home = site.GetText("/Public/_Default.aspx");
                Assert.Contains("新消息 2", home);
                Assert.Contains("会议通知", home);
                Assert.Contains("已读的消息", home);
            }
        }

        [Fact]
        public void UserWithoutRightsIsRefusedTheMenuAndAdministratorGetsSettings()
        {
            string account = Site.CreateUser("pw");
            Site.Sql("UPDATE HRMS_Users SET PWDExpiredDays = 5 WHERE Account = @p0", account);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("var pwdExpiredDays = 5;", site.GetText("/Default.aspx"));
                // Read with the charset the response names, UTF-8 when none, as the menu frame does.
                Assert.Contains("您没有被授予查看该公司数据的权限", site.Get("/NavMenuSubSys.aspx").Content.ReadAsStringAsync().Result);
            }
            using (Site site = new Site())
            {
                site.Login("administrator", "");
                Assert.Contains("系统设置", site.GetText("/NavMenuSubSys.aspx"));
                Assert.Contains("系统管理员", site.GetText("/banner.aspx"));
            }
        }

        [Fact]
        public void TreeFramesetRefusesTheUnlicensedEmployeeTree()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage refused = site.Get("/Public/LeftTreeFrameset.aspx?EmployeeCheckDog=1&treeviewname=EmployeeTree");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());
                string frameset = site.GetText("/Public/LeftTreeFrameset.aspx?treeviewname=OrgUnitTree&framebasename=orgunit");
                Assert.Contains("../Trees/OrgUnitTree.aspx", frameset);
                Assert.Contains("组织架构", site.GetText("/Public/FrameToolbar.aspx?framebasename=orgunit"));
            }
        }

        [Fact]
        public void LogoffReleasesTheWorkstationAndEndEndsTheSession()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("Login.aspx?Source=Logoff", site.GetText("/Logoff.aspx"));
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_WorkstationLogin WHERE UserName = @p0", account));

                site.Login(account, "pw");
                Assert.Contains("End.htm", site.GetText("/Logoff.aspx?End=True"));
                HttpResponseMessage gated = site.Get("/Public/_Default.aspx");
                Assert.Equal(HttpStatusCode.Found, gated.StatusCode);
            }
        }
    }
}
