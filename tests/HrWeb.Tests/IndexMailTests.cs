/*
 * Tests the scheduled indicator-mail feature end to end against the running site and its database.
 * Recipient seeds an employee with one indicator value, the edit page saves a scheme whose
 * recipients grid comes from RecipientRows, and the mail facade then sends that scheme now and
 * through a scheduler job. SetSmtp writes or clears the shared Notice SMTP rows, and each test
 * restores them in a finally block so later tests see no server. Mail is caught by a loopback
 * TcpListener whose received text Site.ReceiveMail returns, and the tests wait for it with a
 * 30-second cap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common.Schedule;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Scheduled HR-indicator mail: mail schemes, their recipients, sending now and on their days.</summary>
    [Collection("AlertMail")]
    public class IndexMailTests
    {
        /// <summary>A recipient's grid (Kdxgrid2) row: the employee in the first cell's tag, the salutation in the sixth cell.</summary>
        private static string RecipientRows(Guid employee, string title)
        {
            // The grid text is XML posted as the Kdxgrid2 field. The four middle cells stay empty,
            // so only the sixth cell's text carries the salutation, which the edit page later
            // shows back.
            return "<DATA><ROWGROUP><ROW><CELL text='0' value='' tag='" + employee + "'/><CELL text='' value='' tag=''/><CELL text='' value='' tag=''/>"
                + "<CELL text='' value='' tag=''/><CELL text='' value='' tag=''/><CELL text='" + title + "' value='' tag=''/></ROW></ROWGROUP><FUNCGROUP></FUNCGROUP></DATA>";
        }

        /// <summary>An employee with a user, granted one indicator on a unit of its own (value 12).</summary>
        private static Guid Recipient(out string account)
        {
            account = Site.CreateUser("pw");
            // The position's unit, looked up next, is where the indicator value is stored, and the
            // employee is given both the indicator and that unit.
            Guid employee = Site.EmployeeOf(account), position = Site.CreateOrg("指标公司", "经理"), target = Guid.NewGuid();
            Guid unit = (Guid)Site.Sql("SELECT UnitID FROM ORG_Position WHERE ID = @p0", position);
            Site.Sql("INSERT INTO HR_ST_Target (ID, Code, Name, StaticStartTime, StaticEndTime) VALUES (@p0, 'T1', '入职人数', now(), now())", target);
            Site.Sql("INSERT INTO HR_ST_EmpTarget (EM_ID, TargetID) VALUES (@p0, @p1)", employee, target);
            Site.Sql("INSERT INTO HR_ST_EmpUnit (EM_ID, UnitID) VALUES (@p0, @p1)", employee, unit);
            Site.Sql("INSERT INTO HR_ST_TargetValue (TargetID, UnitID, Value) VALUES (@p0, @p1, '12')", target, unit);
            return employee;
        }

        private static void SetSmtp(string address)
        {
            // Both keys are deleted first, so passing null leaves no SMTP address at all; that is
            // the state every test restores in its finally block. The admin address inserted with
            // the server is the one the received mail is checked for.
            Site.Sql("DELETE FROM t_SystemProfile WHERE FCategory = 'Notice' AND FKey IN ('SMTPADDRESS', 'AdminEmail')");
            if (address != null)
            {
                Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('Notice', 'SMTPADDRESS', @p0), ('Notice', 'AdminEmail', 'hr@example.com')", address);
            }
        }

        [Fact]
        public void SchemeIsSavedFromItsPageSentNowAndOnItsMonthlyDay()
        {
            string account;
            Guid employee = Recipient(out account);
            // Six hex characters of a new GUID keep the scheme name distinct, so the SchemeName
            // lookups below find this run's scheme.
            string name = "月报" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // The list page answers with a redirect instead of rendering, so its
                // send-and-schedule steps are done directly further down.
                Assert.Equal(HttpStatusCode.Found, site.Get("/Public/HRIndex_MailSettingList.aspx").StatusCode);
                Assert.Contains(account, site.GetText("/Public/HRIndexMailReciverList.aspx"));
                Assert.Contains("入职人数", site.GetText("/Public/HRIndexReciverSchemeList.aspx?emid=" + employee));

                string path = "/Public/HRIndex_MainSettingEdit.aspx?schemeid=", page = site.GetText(path);
                // drpmonth is today's day of the month, so a monthly job created for today is due
                // at once and its next run falls on the same day next month. drpweek is posted
                // only because the form carries it.
                string saved = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                {
                    { "txtSchemeName", name }, { "txtMailTitle", "本月人力指标" }, { "sender", "rbname" }, { "txtsendername", "人事部" }, { "txtcontact", "分机8888" },
                    { "txtmailremark", "请查收" }, { "sendtype", "rbmonth" }, { "drpmonth", DateTime.Today.Day.ToString() }, { "drpweek", "1" },
                    { "Kdxgrid2", RecipientRows(employee, "张经理") }, { "btnOK", "确定" }
                }));
                Assert.Contains("pagereturnvalue=true;window.close();", saved);
                Guid id = (Guid)Site.Sql("SELECT ID FROM HR_IndexMailSetting WHERE SchemeName = @p0", name);
                string edit = site.GetText(path + id);
                Assert.Contains("value=\"本月人力指标\"", edit);
                // The grid data sits HTML-encoded inside the edit page, so it is decoded before
                // looking for the salutation cell.
                Assert.Contains("text='张经理'", WebUtility.HtmlDecode(edit));
            }

            // What the list page does behind its licence check: send now, then start the monthly job (sent on its day, then next month).
            HRIndexMailSetting scheme = new HRIndexMailSetting((Guid)Site.Sql("SELECT ID FROM HR_IndexMailSetting WHERE SchemeName = @p0", name));
            // Port 0 lets the system choose a free port; LocalEndpoint gives the chosen port once
            // Start has run.
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            // Receiving starts before any send. The 2 matches the two sends below, one by SentData
            // and one by the job's run, and the MAIL FROM count checks exactly that.
            Task<string> mail = Task.Run(() => Site.ReceiveMail(smtp, 2));
            try
            {
                SetSmtp("127.0.0.1:" + ((IPEndPoint)smtp.LocalEndpoint).Port);
                HRIndexMailSetting.SentData(scheme);
                // Status 1 and the saved ServiceJobID tie the scheme to its scheduler job, so the
                // rescheduled job can later be found through the reloaded scheme.
                scheme.Status = 1;
                scheme.Save();
                JobEntry job = new JobEntry(DateTime.Today, typeof(HRIndexMailScheduleJob), scheme.ID.ToString());
                SimpleSchedulerService.Instance.AddJob(job);
                scheme.ServiceJobID = job.JobID;
                scheme.Save();
                // The job is executed directly instead of waiting for the scheduler. The
                // assertions after it show that it sends the second mail, records today as
                // LastSendDate and schedules the next run.
                new HRIndexMailScheduleJob().Execute(job);
            }
            finally
            {
                // The setting is cleared even when a send throws, so tests sharing the AlertMail
                // collection do not inherit the loopback address.
                SetSmtp(null);
            }
            // WhenAny returns the mail task only if it finishes within 30 seconds; otherwise the
            // delay wins and the assertion fails instead of hanging.
            Assert.Same(mail, Task.WhenAny(mail, Task.Delay(30000)).Result);
            string received = mail.Result;
            Assert.Contains("RCPT TO:<" + account + "@example.com>", received);
            Assert.Contains("hr@example.com", received);
            // Splitting on MAIL FROM gives one more piece than there are commands: two mails give
            // three pieces, hence 2.
            Assert.Equal(2, received.Split(new[] { "MAIL FROM" }, StringSplitOptions.None).Length - 1);

            HRIndexMailSetting after = new HRIndexMailSetting(scheme.ID);
            // Reloading the scheme from the database shows the job's run recorded as sent today.
            Assert.Equal(DateTime.Today, after.LastSendDate);
            JobEntry next = SimpleSchedulerService.Instance.GetJob(after.ServiceJobID);
            DateTime day = DateTime.Today.AddDays(1);
            // The expected next run is the first later day whose day of month equals today's,
            // clamped to that month's length. On 31 January the loop stops on 28 February (29 in a
            // leap year); on 15 March it stops on 15 April.
            while (day.Day != Math.Min(DateTime.Today.Day, DateTime.DaysInMonth(day.Year, day.Month)))
            {
                day = day.AddDays(1);
            }
            Assert.Equal(day, next.RunTime);

            // Stopped: the job leaves the scheduler.
            HRIndexMailSetting.StopService(scheme.ID.ToString());
            Assert.Null(SimpleSchedulerService.Instance.GetJob(next.JobID));
        }

        [Fact]
        public void MailNeedsTheSmtpSettingAndRecipientsWithAddresses()
        {
            string account;
            Guid employee = Recipient(out account);
            // The test starts with no SMTP setting, so the send triggered by saving fails.
            SetSmtp(null);
            string name = "立即" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // Sent when saved: with no SMTP setting the page says the operation failed, the scheme is kept.
                string path = "/Public/HRIndex_MainSettingEdit.aspx?schemeid=", page = site.GetText(path);
                // rbontime sends as soon as the scheme is saved, and rbhr picks the system's own
                // name as sender, which the reloaded scheme shows.
                string saved = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                {
                    { "txtSchemeName", name }, { "txtMailTitle", "指标" }, { "sender", "rbhr" }, { "sendtype", "rbontime" }, { "drpmonth", "1" }, { "drpweek", "1" },
                    { "Kdxgrid2", RecipientRows(employee, "李总") }, { "btnOK", "确定" }
                }));
                Assert.Contains("操作失败", saved);
            }
            // The scheme row exists even though its send failed, so the row is written before the
            // send is tried.
            HRIndexMailSetting scheme = new HRIndexMailSetting((Guid)Site.Sql("SELECT ID FROM HR_IndexMailSetting WHERE SchemeName = @p0", name));
            Assert.Equal("人力资源系统", scheme.Sender);
            // Assert.Throws matches exactly Exception, not a subtype; the message names the
            // missing SMTP address of the notice settings.
            Exception noServer = Assert.Throws<Exception>(() => HRIndexMailSetting.SentData(scheme));
            Assert.Equal("没有设置发信服务器（通知设置的SMTP地址）。", noServer.Message);

            // A recipient without an address cannot be mailed; a stopped scheme's job does nothing.
            Site.Sql("UPDATE HM_Employees SET EMail = '' WHERE EM_ID = @p0", employee);
            try
            {
                // An address must be present for SentData to get past the SMTP check; the expected
                // message shows that the recipient check is the one that fails.
                SetSmtp("127.0.0.1:1");
                Assert.Equal("方案没有有邮箱的接收人。", Assert.Throws<Exception>(() => HRIndexMailSetting.SentData(scheme)).Message);
            }
            finally
            {
                SetSmtp(null);
            }
            // This scheme's Status was never set to 1 as in the first test, so running its job
            // sends nothing and LastSendDate stays at DateTime.MinValue.
            JobEntry job = new JobEntry(DateTime.Today, typeof(HRIndexMailScheduleJob), scheme.ID.ToString());
            new HRIndexMailScheduleJob().Execute(job);
            Assert.Equal(DateTime.MinValue, new HRIndexMailSetting(scheme.ID).LastSendDate);
        }

    }
}
