using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Test pages, the chart test and the rules they rest on.</summary>
    public class TestPagesTests
    {
        private static Site LoggedIn()
        {
            Site site = new Site();
            site.Login(Site.CreateUser("pw"), "pw");
            return site;
        }

        [Fact]
        public void ToolbarTestRequiresAValueBeforeSaving()
        {
            using (Site site = LoggedIn())
            {
                const string path = "/TestCenter/ToolbarTest.aspx";
                string page = site.GetText(path);
                Assert.DoesNotContain("请输入值", page);
                Assert.Contains("请输入值", Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "txtValue", "" }, { "imgbtnSave", "保存" } })));
                Assert.DoesNotContain("请输入值", Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "txtValue", "1" }, { "imgbtnSave", "保存" } })));
            }
        }

        [Fact]
        public void KDGridTestListsTheEmployees()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                const string path = "/TestCenter/TestKDGrid.aspx";
                string page = site.GetText(path);
                Assert.Contains("<td>" + account + "</td><td>" + account + "@example.com</td>", page);
                string shown = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "ckShowKDGridFooter" }, { "ckShowKDGridFooter", "on" } }));
                Assert.Contains("<td>" + account + "</td>", shown);
            }
        }

        [Fact]
        public void PermissionTestShowsAUsersDataRangesByRightName()
        {
            string account = Site.CreateUser("pw");
            Guid group = Guid.NewGuid(), query = Guid.NewGuid(), report = Guid.NewGuid();
            string code = group.ToString("N").Substring(0, 6);
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, @p1)", group, "组" + code);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            Site.Sql("INSERT INTO HRMS_Rights (ID, Name) VALUES (@p0, @p1), (@p2, @p3)", query, "职员查询" + code, report, "报表查看" + code);
            Site.Sql("INSERT INTO ORG_Unit (ID, Code, Name, CategoryID) VALUES (@p0, @p1, '范围公司', 2)", Guid.NewGuid(), code);
            Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2), (@p0, @p1, @p3), (@p0, @p4, @p2)",
                group, query, code, code + "01", report);
            using (Site site = LoggedIn())
            {
                const string path = "/TestCenter/TestPermission.aspx";
                string page = site.GetText(path);
                Func<string, string, string> show = (user, right) => Site.Text(site.PostBack(path, page,
                    new Dictionary<string, string> { { "TextBox1", user }, { "TextBox2", right }, { "Button1", "查看数据范围" } }));

                string all = show(account, "");
                Assert.Contains("<td>pCode</td><td>rName</td><td>uCode</td><td>Type</td>", all);
                Assert.Contains("<td>" + report + "</td><td>报表查看" + code + "</td><td>" + code + "</td><td>2</td>", all);
                Assert.Contains("<td>" + query + "</td><td>职员查询" + code + "</td><td>" + code + "01</td>", all);

                string one = show(account, "职员查询" + code);
                Assert.Equal(2, Regex.Matches(one, "<td>职员查询" + code + "</td>").Count);
                Assert.DoesNotContain("报表查看", one);

                Assert.DoesNotContain("<td>pCode</td>", show("", ""));
            }
        }

        private static int PngWidth(byte[] png)
        {
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
            return (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
        }

        private static int PngHeight(byte[] png)
        {
            return (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
        }

        private static byte[] ChartImage(Site site)
        {
            HttpResponseMessage image = site.Get("/TestChart/Image.aspx");
            Site.Assert200(image, "/TestChart/Image.aspx");
            Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
            return image.Content.ReadAsByteArrayAsync().Result;
        }

        [Fact]
        public void ChartTestDrawsTheChartItsFormDescribes()
        {
            using (Site site = LoggedIn())
            {
                const string path = "/TestChart/Default.aspx";
                string page = site.GetText(path);
                Assert.Contains("src=\"Image.aspx\"", page);
                byte[] columns = ChartImage(site);
                Assert.Equal(480, PngWidth(columns));
                Assert.Equal(320, PngHeight(columns));

                Dictionary<string, string> form = new Dictionary<string, string>
                {
                    { "dCT", "Pie" }, { "dECT", "Line" }, { "tbWidth", "300" }, { "tbHeight", "200" },
                    { "tbTCT", "部门人数" }, { "tbFTC", "12" }, { "tbXCT", "" }, { "tbFXC", "10" }, { "tbYCT", "" }, { "tbFYC", "10" },
                    { "tbFX", "9" }, { "tbFY", "9" }, { "tbFZ", "9" }, { "dAlign", "Bottom" }, { "tbFLeg", "9" },
                    { "Background", "rbtnChange" }, { "dlstChange", "Vertical" }, { "dlstShadow", "Cross" },
                    { "tbAngle", "30" }, { "tbZoom", "" }, { "tbOffset", "10" }, { "cboxShowFlag", "on" },
                    // 第三行少一格：缺的格不取值
                    { "tbRow", "3" }, { "tbColumn", "4" }, { "tbData", ",人事部,财务部,销售部|人数,5,3,9|编制,6,4" },
                    { "btnGen", "生成" }
                };
                page = Site.Text(site.PostBack(path, page, form));
                byte[] pie = ChartImage(site);
                Assert.Equal(300, PngWidth(pie));
                Assert.Equal(200, PngHeight(pie));

                form.Remove("btnGen");
                form["dCT"] = "Column";
                form["btnComplex"] = "组合图";
                Site.Text(site.PostBack(path, page, form));
                byte[] combined = ChartImage(site);
                Assert.Equal(300, PngWidth(combined));
                Assert.NotEqual(Convert.ToBase64String(pie), Convert.ToBase64String(combined));
            }
        }

        [Fact]
        public void TheImportTestReadsOnlyItsFixedWorkbook()
        {
            using (Site site = LoggedIn())
            {
                const string path = "/TestCenter/testReport3.aspx";
                HttpResponseMessage click = site.PostBack(path, site.GetText(path), new Dictionary<string, string> { { "btnAddNewPosition", "导入" } });
                Assert.Equal(HttpStatusCode.InternalServerError, click.StatusCode);
                Assert.Contains("D:/2.xls", Site.Text(click));
            }
        }

        [Fact]
        public void TasksAreListedByDealtStatus()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
            Guid user = Guid.NewGuid(), other = Guid.NewGuid();
            Site.Sql("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, MsgType, IsDeal) VALUES"
                + " (@p0, '张三', @p3, '未处理的任务', 1, 0), (@p1, '', @p3, '已处理的任务', 1, 1), (@p2, '', @p3, '一条消息', 0, 0), (@p4, '', @p5, '别人的任务', 1, 0)",
                Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), user, Guid.NewGuid(), other);
            Func<int, string> subjects = status =>
            {
                List<string> list = new List<string>();
                foreach (DataRow row in Message.GetTask(user, status).Rows)
                {
                    list.Add((string)row["Subject"]);
                }
                list.Sort(StringComparer.Ordinal);
                return string.Join(",", list);
            };
            Assert.Equal("未处理的任务", subjects(0));
            Assert.Equal("已处理的任务", subjects(1));
            Assert.Equal("已处理的任务,未处理的任务", subjects(9));
            DataRow first = Message.GetTask(user, 0).Rows[0];
            Assert.Equal("张三", first["Name"]);
            Assert.Equal(false, first["IsDeal"]);
        }

        [Fact]
        public void MessageCentreTestCountsTheUsersItemsAndListsTheTestUsersTasks()
        {
            string account = Site.CreateUser("pw"), stand = Site.CreateUser("pw");
            Site.Sql("UPDATE HRMS_Users SET Account = 'testuser' WHERE Account = @p0 AND NOT EXISTS (SELECT 1 FROM HRMS_Users WHERE Account = 'testuser')", stand);
            string subject = "测试用户的任务" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Site.Sql("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, MsgType, IsDeal) SELECT @p0, '', ID, @p1, 1, 0 FROM HRMS_Users WHERE Account = 'testuser'",
                Guid.NewGuid(), subject);
            Site.Sql("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, MsgType, IsDeal, IsRead) SELECT @p0, '', ID, '任务', 1, 0, 0 FROM HRMS_Users WHERE Account = @p2"
                + " UNION ALL SELECT @p1, '', ID, '消息', 0, 0, 1 FROM HRMS_Users WHERE Account = @p2", Guid.NewGuid(), Guid.NewGuid(), account);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/MessageCenter/MessageCenter_test.aspx");
                Assert.Contains("任务 1（未处理 1），消息 1（未读 0）", page);
                Assert.Contains(subject, page);
            }
        }

        [Fact]
        public void DeleteDialogBoxTestAsksAboutTheItems()
        {
            using (Site site = LoggedIn())
            {
                string page = site.GetText("/TestCenter/DeleteDialogBoxTest.aspx");
                Assert.Contains("你真的要删除下列数据吗？", page);
                Assert.Contains("员工甲，员工乙", page);
            }
        }

        [Fact]
        public void QuickTreeTestListsTheFrameworksInUse()
        {
            Guid framework = Guid.NewGuid(), deleted = Guid.NewGuid();
            string name = "架构" + framework.ToString("N").Substring(0, 6);
            Site.Sql("INSERT INTO ORG_Framework (ID, Name) VALUES (@p0, @p1)", framework, name);
            Site.Sql("INSERT INTO ORG_Framework (ID, Name, IsDelete) VALUES (@p0, @p1, 1)", deleted, "已删" + name);
            using (Site site = LoggedIn())
            {
                string page = site.GetText("/TestCenter/QuickTreeTest.aspx");
                Assert.Contains("<option value=\"" + framework + "\">" + name + "</option>", page);
                Assert.DoesNotContain(deleted.ToString(), page);
            }
        }

        [Fact]
        public void TreeViewTestShowsTheUnitsAndEmployeesBelowTheGroup()
        {
            Guid framework = Site.LookupFramework(), unit = Guid.NewGuid(), position = Guid.NewGuid();
            string u = unit.ToString("N").Substring(0, 4);
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, Code, OrderCode, Name, CategoryID) SELECT @p0, @p1, 'KD01', 'KD01', '示例集团', 1"
                + " WHERE NOT EXISTS (SELECT 1 FROM ORG_Unit WHERE FrameworkID = @p1 AND Code = 'KD01')", Guid.NewGuid(), framework);
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, ParentID, Code, OrderCode, Name, CategoryID) SELECT @p0, @p1, ID, @p2, @p2, @p3, 2"
                + " FROM ORG_Unit WHERE FrameworkID = @p1 AND Code = 'KD01'", unit, framework, "KD01." + u, "公司" + u);
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Name) VALUES (@p0, @p1, '经理')", position, unit);
            string account = Site.CreateUser("pw");
            Guid employee = Site.EmployeeOf(account);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", employee, position);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/TestCenter/TreeView.aspx");
                Assert.Contains("示例集团", page);
                Assert.Contains("nodedata=\"orgunit2~公司" + u + "~" + unit + "~KD01." + u + "\"", page);
                Assert.Contains("nodedata=\"Employee~" + employee + "\"", page);
            }
        }
    }
}
