using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// The alert and indicator-mail tests change the SMTP setting every mail sender reads and send alerts that go out by mail when mail is on:
    /// they run alone, after the others.
    /// </summary>
    [CollectionDefinition("AlertMail", DisableParallelization = true)]
    public class AlertMailCollection
    {
    }

    /// <summary>Early-warning rules: built-in and custom rules, their pages, their scheduled runs.</summary>
    [Collection("AlertMail")]
    public class PreviseTests
    {
        internal const string Contract = "6B2E0C9A-3D57-4F1B-8A64-2C9E71D0B5F3";
        private const string Birthday = "0F026F0D-704C-434E-B76C-1083362EA8F9";
        private const string Retire = "49147766-3FAA-4574-BFD7-43379E692E98";
        private const string Certificate = "C5E30888-D1F0-4372-9688-7435598B7B11";
        internal const string PreviseRange = "2F980784-4DC4-4570-8034-80030DA9602E";
        private const string TypeClass = "C4C847A4-E239-40DD-AA8E-0424BFE64CE8";

        static PreviseTests()
        {
            // Rules are run here as the site's scheduler runs them: through the classes, on this database.
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        internal static Guid UserId(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>An organisation of its own (see Site.CreateOrg): the position, its department and the company's code.</summary>
        internal static Guid Org(out Guid dept, out string companyCode)
        {
            Guid position = Site.CreateOrg("公司" + Guid.NewGuid().ToString("N").Substring(0, 4), "专员");
            dept = (Guid)Site.Sql("SELECT UnitID FROM ORG_Position WHERE ID = @p0", position);
            companyCode = (string)Site.Sql("SELECT p.Code FROM ORG_Unit d JOIN ORG_Unit p ON p.ID = d.ParentID WHERE d.ID = @p0", dept);
            return position;
        }

        internal static Guid NewEmployee(string name, Guid position, DateTime? birthday = null, int sex = 1)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name, Birthday, Sex, EMail) VALUES (@p0, @p1, @p2, @p3, @p4, @p1 || '@example.com')",
                id, "e" + id.ToString("N").Substring(0, 8), name, birthday, sex);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID) VALUES (@p0, @p1)", id, position);
            return id;
        }

        private static void ContractEnds(Guid employee, DateTime end)
        {
            Site.Sql("INSERT INTO HM_EM_Contracts (ID, EM_ID, EndDate) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), employee, end);
        }

        internal static string Message(string account, string subject)
        {
            return Site.Sql("SELECT string_agg(Body, '') FROM MS_Message WHERE RecieverID = @p0 AND Subject = @p1", UserId(account), subject) as string;
        }

        internal static string Script(string page)
        {
            MatchCollection scripts = Regex.Matches(page, "<script type=\"text/javascript\">([^<]*)</script>");
            return scripts.Count == 0 ? "" : scripts[scripts.Count - 1].Groups[1].Value;
        }

        internal static string Test(Site site, string jobId)
        {
            return Site.Text(site.Get("/MessageCenter/ClientGetData.aspx?source=testPrevise&jobID=" + jobId));
        }

        /// <summary>Saves the rule page (built-in rules) with the given fields on top of its defaults.</summary>
        private static string SaveRule(Site site, string path, Dictionary<string, string> fields)
        {
            string page = site.GetText(path);
            Dictionary<string, string> form = new Dictionary<string, string>
            {
                { "txtAheadDays", "30" }, { "txtStatisticFrequency", "1" }, { "txtDateSpan", "0" }, { "ddlAheadPreviseUnit", "0" },
                { "ddlFreqPreviseUnit", "0" }, { "ddlDateSpan", "0" }, { "retire", "rbnRetireDatePrevise" }, { "__EVENTTARGET", "lbSave" }
            };
            foreach (KeyValuePair<string, string> f in fields)
            {
                form[f.Key] = f.Value;
            }
            return Site.Text(site.PostBack(path, page, form));
        }

        private static string ListPath(string project)
        {
            return "/MessageCenter/PreviseRuleList.aspx?IsShowTool=true&ProjectID=" + project;
        }

        [Fact]
        public void ContractRuleIsCreatedFromItsPageAndTestRunSendsTheAlert()
        {
            string hr = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = Org(out dept, out code);
            Site.GrantRanges(hr, code, PreviseRange);
            Guid wang = NewEmployee("王五", position), zhao = NewEmployee("赵六", position);
            ContractEnds(wang, DateTime.Today.AddDays(10));
            ContractEnds(zhao, DateTime.Today.AddDays(90));
            string name = "合同到期" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                HttpResponseMessage refused = site.Get("/MessageCenter/PreviseMain.aspx");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());

                Assert.Contains("<h3>合同到期预警</h3>", site.GetText(ListPath(Contract)));
                string saved = SaveRule(site, "/MessageCenter/PreviseRuleCreate1.aspx?Mode=add&ProjectID=" + Contract, new Dictionary<string, string>
                {
                    { "txtName", name }, { "txtComment", "一个月内到期的合同" }, { "hdRecipientIds", Site.EmployeeOf(hr).ToString() }, { "hdUnitIds", dept.ToString() }
                });
                Assert.Equal("window.returnValue=true;window.close();", Script(saved));
                Assert.Equal(code, Site.Sql("SELECT o.UnitCode FROM HR_MS_PreviseRuleOwnerUnit o JOIN HR_MS_PreviseRule r ON r.ID = o.RuleID WHERE r.Name = @p0", name));

                string list = site.GetText(ListPath(Contract));
                Assert.Contains(name, list);
                Assert.Equal("1", Test(site, Site.Sql("SELECT JobID FROM HR_MS_PreviseRule WHERE Name = @p0", name).ToString()));
            }
            string body = Message(hr, name);
            Assert.Contains("一个月内到期的合同<table class='solidborder reportTable'>", body);
            Assert.Contains("<tr class='DataList' emid='" + wang + "'>", body);
            Assert.Contains(DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"), body);
            Assert.DoesNotContain("赵六", body);
        }

        [Fact]
        public void RuleIsEditedCopiedSeenInItsRangeAndDeleted()
        {
            string hr = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            Guid dept;
            string code;
            Org(out dept, out code);
            Site.GrantRanges(hr, code, PreviseRange);
            Site.GrantRanges(other, "X" + code, PreviseRange);
            string name = "生日" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                SaveRule(site, "/MessageCenter/PreviseRuleCreate1.aspx?Mode=add&ProjectID=" + Birthday, new Dictionary<string, string> { { "txtName", name } });
                Guid id = (Guid)Site.Sql("SELECT ID FROM HR_MS_PreviseRule WHERE Name = @p0", name);
                string edit = "/MessageCenter/PreviseRuleCreate1.aspx?Mode=edit&ProjectID=" + Birthday + "&PreviseRuleID=" + id + "&SchemaId=";
                Assert.Contains("value=\"" + name + "\"", site.GetText(edit));
                SaveRule(site, edit, new Dictionary<string, string> { { "txtName", name + "改" }, { "txtStatisticFrequency", "2" }, { "ddlFreqPreviseUnit", "1" } });
                Assert.Equal(2, Site.Sql("SELECT StatisticFrequency FROM HR_MS_PreviseRule WHERE ID = @p0", id));

                string copy = SaveRule(site, edit.Replace("Mode=edit", "Mode=copy"), new Dictionary<string, string>());
                Assert.Equal("window.returnValue=true;window.close();", Script(copy));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_MS_PreviseRule WHERE Name = @p0", name + "改(2)"));

                string list = site.GetText(ListPath(Birthday));
                Assert.Contains(name + "改(2)", list);
                Assert.Matches("<td>2</td>\\s*<td>周</td>", list);
                string job = Site.Sql("SELECT JobID FROM HR_MS_PreviseRule WHERE ID = @p0", id).ToString();

                string drop = "/MessageCenter/PreviseRuleDrop.aspx?DeleteItemsID=" + id;
                string page = site.GetText(drop);
                Assert.Contains(name + "改", page);
                site.PostBack(drop, page, new Dictionary<string, string> { { "deleteDialogBox1$btnDelete", "删除" } });
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_MS_PreviseRule WHERE ID = @p0", id));
                // Its job left the scheduler with it.
                Assert.Equal("3", Test(site, job));
            }
            using (Site site = new Site())
            {
                site.Login(other, "pw");
                Assert.DoesNotContain(name, site.GetText(ListPath(Birthday)));
            }
        }

        [Fact]
        public void RuleRunsFromItsStartDateAtItsFrequency()
        {
            string hr = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = Org(out dept, out code);
            ContractEnds(NewEmployee("周七", position), DateTime.Today.AddDays(40));
            string name = "明天起" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                SaveRule(site, "/MessageCenter/PreviseRuleCreate1.aspx?Mode=add&ProjectID=" + Contract, new Dictionary<string, string>
                {
                    { "txtName", name }, { "hdStartDateTime", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") }
                });
                // Not started yet: the test run is refused; an unknown job is reported as such.
                Assert.Equal("2", Test(site, Site.Sql("SELECT JobID FROM HR_MS_PreviseRule WHERE Name = @p0", name).ToString()));
                Assert.Equal("3", Test(site, Guid.NewGuid().ToString()));
            }

            // The scheduler (here the one of this process) runs the rule on its start date, then every week.
            Guid id = PreviseRule.Create(new Guid(Contract), "每周" + name, "", dept.ToString(), Site.EmployeeOf(hr).ToString(), false, 60, 1,
                DateTime.Today.AddDays(1), Guid.Empty, "", "", Guid.Empty, Guid.Empty, 0, 1, 0, 0, "");
            JobEntry job = SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(id).JobID);
            Assert.Equal(DateTime.Today.AddDays(1), job.RunTime);
            Assert.Equal(typeof(PreviseRuleJob).FullName, job.TaskName);
            new PreviseRuleJob().Execute(job);
            Assert.Contains("周七", Message(hr, "每周" + name));
            JobEntry next = SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(id).JobID);
            Assert.InRange(next.RunTime, DateTime.Now.AddDays(7).AddMinutes(-1), DateTime.Now.AddDays(7));
            Assert.Equal(DateTime.Today.AddDays(1), next.StartAtTime);
        }

        [Fact]
        public void BirthdayGreetingGoesToRecipientsAndToTheEmployeeByEnglishName()
        {
            string hr = Site.CreateUser("pw"), tom = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = Org(out dept, out code);
            DateTime soon = DateTime.Today.AddDays(3).AddYears(-30);
            Guid tomId = Site.EmployeeOf(tom);
            Site.Sql("UPDATE HM_Employees SET Birthday = @p0, EnglishName = 'Tom' WHERE EM_ID = @p1", soon, tomId);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID) VALUES (@p0, @p1)", tomId, position);
            NewEmployee("李四", position, DateTime.Today.AddDays(20).AddYears(-25));
            NewEmployee("去年", position, DateTime.Today.AddDays(-2).AddYears(-40));
            string name = "生日" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid id = PreviseRule.Create(new Guid(Birthday), name, "", dept.ToString(), Site.EmployeeOf(hr).ToString(), true, 1, 1, DateTime.Today,
                Guid.Empty, "生日快乐", "祝你生日快乐！", Guid.Empty, Guid.Empty, 1, 0, 0, 0, "", true);
            new PreviseRuleJob().Execute(SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(id).JobID));

            string list = Message(hr, name);
            Assert.Contains(soon.AddYears(30).ToString("yyyy-MM-dd"), list);
            Assert.DoesNotContain("李四", list);
            Assert.DoesNotContain("去年", list);
            Assert.Equal("Tom：<br/>祝你生日快乐！", Message(tom, "生日快乐"));

            // With a look-back of a week the birthday two days ago is alerted too.
            Guid back = PreviseRule.Create(new Guid(Birthday), "补" + name, "", dept.ToString(), Site.EmployeeOf(hr).ToString(), false, 1, 1, DateTime.Today,
                Guid.Empty, "", "", Guid.Empty, Guid.Empty, 1, 0, 1, 1, "", false);
            new PreviseRuleJob().Execute(SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(back).JobID));
            Assert.Contains("去年", Message(hr, "补" + name));
        }

        [Fact]
        public void RetirementAndCertificateRulesFindTheirEmployees()
        {
            string hr = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = Org(out dept, out code);
            Guid man = NewEmployee("老张", position, DateTime.Today.AddDays(5).AddYears(-60), 1);
            NewEmployee("小王", position, DateTime.Today.AddYears(-40), 1);
            Guid woman = NewEmployee("刘姐", position, DateTime.Today.AddYears(-56).AddDays(-1), 2);
            Guid trainee = NewEmployee("新人", position);
            Guid passport = Guid.NewGuid(), visa = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_EM_CertificateClass (ID, FName) VALUES (@p0, '护照'), (@p1, '签证')", passport, visa);
            Site.Sql("INSERT INTO HM_EM_Certificates (ID, EM_ID, CertificateClassID, EndDate) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p3)",
                Guid.NewGuid(), man, passport, DateTime.Today.AddDays(4), Guid.NewGuid(), trainee, visa);
            string recipients = Site.EmployeeOf(hr).ToString(), tag = Guid.NewGuid().ToString("N").Substring(0, 6);

            Run(PreviseRule.Create(new Guid(Retire), "退休" + tag, "", dept.ToString(), recipients, false, 10, 1, DateTime.Today, Guid.Empty, "", "",
                Guid.Empty, Guid.Empty, 0, 0, 0, 0, ""));
            string retire = Message(hr, "退休" + tag);
            Assert.Contains("onclick='f_retire_tableClick()'><td>" + Site.Sql("SELECT Code FROM HM_Employees WHERE EM_ID = @p0", man) + "</td><td>老张", retire);
            Assert.DoesNotContain("小王", retire);
            Assert.DoesNotContain("刘姐", retire);

            // By age (isWorkFlow false): 55 or more.
            Run(PreviseRule.Create(new Guid(Retire), "年龄" + tag, "", dept.ToString(), recipients, false, 0, 1, DateTime.Today, Guid.Empty, "", "",
                Guid.Empty, false, 55, Guid.Empty, 0, 0, 1, 0, 0, ""));
            string age = Message(hr, "年龄" + tag);
            Assert.Contains("刘姐", age);
            Assert.Contains("老张", age);
            Assert.DoesNotContain("小王", age);

            Run(PreviseRule.Create(new Guid(Certificate), "证件" + tag, "", dept.ToString(), recipients, visa.ToString(), false, 1, 1, DateTime.Today,
                Guid.Empty, "", "", Guid.Empty, Guid.Empty, 1, 0, 0, 0, ""));
            string certificates = Message(hr, "证件" + tag);
            Assert.Contains("新人", certificates);
            Assert.DoesNotContain("老张", certificates);
        }

        private static void Run(Guid rule)
        {
            new PreviseRuleJob().Execute(SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(rule).JobID));
        }

        [Fact]
        public void ConditionsSetOnTheConditionPageLimitTheAlert()
        {
            string hr = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = Org(out dept, out code);
            ContractEnds(NewEmployee("王五", position), DateTime.Today.AddDays(5));
            ContractEnds(NewEmployee("赵六", position), DateTime.Today.AddDays(5));
            string name = "条件" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string condition = "<Variable table=\"v_report_relation\" field=\"employeename\" fieldName=\"姓名\" compare=\"=\" value=\"王五\" left=\"\" right=\"\" last=\"AND\" valueType=\"String\" />";
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                string page = site.GetText("/MessageCenter/PreviseAdvSearch.aspx?PreviseProjectID=" + Contract);
                Assert.Contains("field=\"employeename\" fieldName=\"姓名\"", page);
                SaveRule(site, "/MessageCenter/PreviseRuleCreate1.aspx?Mode=add&ProjectID=" + Contract, new Dictionary<string, string>
                {
                    { "txtName", name }, { "hdRecipientIds", Site.EmployeeOf(hr).ToString() }, { "hdUnitIds", dept.ToString() },
                    { "constr", condition + "$$" }, { "hdSchemaWhere", Uri.EscapeDataString(condition) }
                });
                Assert.Equal("PreviseAdvSearch", Site.Sql("SELECT s.ReportName FROM HR_RPT_Schema s JOIN HR_MS_PreviseRule r ON r.SchemaID = s.ID WHERE r.Name = @p0", name));
                Assert.Equal("1", Test(site, Site.Sql("SELECT JobID FROM HR_MS_PreviseRule WHERE Name = @p0", name).ToString()));
            }
            string body = Message(hr, name);
            Assert.Contains("王五", body);
            Assert.DoesNotContain("赵六", body);
        }
    }
}
