/*
 * Stores index mail schemes with their recipients and send dates, sends the mails over SMTP, and
 * drives their scheduled jobs. Save upserts a scheme, Delete removes its dependent rows before the
 * scheme itself, and the query methods return lists. SentData sends one HTML message to each
 * recipient who has an email address, with a body from MailBody that renders the statistics
 * granted to that employee. IsSendDay and NextRunDay decide when a scheme is due. Schedule queues
 * an HRIndexMailScheduleJob and stores its JobID, which the job compares on each run; ScheduleAll
 * restores the jobs of started schemes at startup.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 人力指标邮件方案（表HR_IndexMailSetting）：邮件的标题、发件人（SenderType 0为“人力资源系统”，1为Sender给出的名称）、
    /// 联系方式、备注，接收人（HR_IndexMailRecipient）与发送方式（SendType 0保存时立即发送，1每月SendTime日，
    /// 2每周星期SendTime（1～7为周一至周日），3按具体日期（HR_IndexMailSendDate），每天检查）。
    /// Status 1为已启动：计划任务（ServiceJobID）按发送方式发送，见HRIndexMailScheduleJob。
    /// 邮件经通知设置的发信服务器（SMTPADDRESS）发给各接收人职员的邮箱，内容为授予该职员的统计指标的结果。
    /// </summary>
    public class HRIndexMailSetting
    {
        /// <summary>
        /// This column list is read by the loading constructor. It ends in a space so a WHERE
        /// clause can be appended.
        /// </summary>
        private const string SelectSql = "SELECT ID, SchemeName, MailTitle, Sender, SenderType, SenderContact, SendTime, SendType, MailRemark, CreateDate,"
            + " Status, ServiceJobID, LastSendDate FROM HR_IndexMailSetting ";

        public HRIndexMailSetting()
        {
            // A new scheme starts dated today. Save writes CreateDate only on insert.
            CreateDate = DateTime.Now.Date;
        }

        /// <summary>按ID取方案；没有该方案时抛出异常</summary>
        public HRIndexMailSetting(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new Exception("邮件方案不存在：" + id);
            }
            DataRow row = dt.Rows[0];
            ID = id;
            SchemeName = DbUtils.GetStringValue(row["SchemeName"]);
            MailTitle = DbUtils.GetStringValue(row["MailTitle"]);
            Sender = DbUtils.GetStringValue(row["Sender"]);
            SenderType = DbUtils.GetIntValue(row["SenderType"]);
            SenderContact = DbUtils.GetStringValue(row["SenderContact"]);
            SendTime = DbUtils.GetIntValue(row["SendTime"]);
            SendType = DbUtils.GetIntValue(row["SendType"]);
            MailRemark = DbUtils.GetStringValue(row["MailRemark"]);
            // Null dates come back as DateTime.MinValue. A scheme that was never sent therefore
            // has a LastSendDate that differs from any real day.
            CreateDate = DbUtils.GetDateTimeValue(row["CreateDate"], DateTime.MinValue);
            Status = DbUtils.GetIntValue(row["Status"]);
            ServiceJobID = DbUtils.GetGuidValue(row["ServiceJobID"]);
            LastSendDate = DbUtils.GetDateTimeValue(row["LastSendDate"], DateTime.MinValue);
        }

        #region 属性
        public Guid ID { get; set; }

        public string SchemeName { get; set; }

        public string MailTitle { get; set; }

        /// <summary>发件人名称</summary>
        public string Sender { get; set; }

        /// <summary>0：人力资源系统，1：Sender给出的名称</summary>
        public int SenderType { get; set; }

        /// <summary>发件人的联系方式</summary>
        public string SenderContact { get; set; }

        /// <summary>每月的日（1～31）或每周的星期（1～7）</summary>
        public int SendTime { get; set; }

        /// <summary>0立即发送，1每月，2每周，3按具体日期</summary>
        public int SendType { get; set; }

        public string MailRemark { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>0已停止，1已启动</summary>
        public int Status { get; set; }

        /// <summary>发送的计划任务</summary>
        public Guid ServiceJobID { get; set; }

        /// <summary>计划任务最近一次发送的日期</summary>
        public DateTime LastSendDate { get; private set; }
        #endregion

        #region 保存、删除
        public void Save()
        {
            // This is an upsert keyed on ID. A zero-Guid job becomes NULL through NULLIF. An
            // existing row keeps its CreateDate and LastSendDate, because the update list leaves
            // them out.
            DbUtils.RunCommand("INSERT INTO HR_IndexMailSetting (ID, SchemeName, MailTitle, Sender, SenderType, SenderContact, SendTime, SendType, MailRemark,"
                + " CreateDate, Status, ServiceJobID) VALUES (@id, @name, @title, @sender, @senderType, @contact, @sendTime, @sendType, @remark, @created,"
                + " @status, NULLIF(@job, '00000000-0000-0000-0000-000000000000'::uuid))"
                + " ON CONFLICT (ID) DO UPDATE SET SchemeName = @name, MailTitle = @title, Sender = @sender, SenderType = @senderType, SenderContact = @contact,"
                + " SendTime = @sendTime, SendType = @sendType, MailRemark = @remark, Status = @status,"
                + " ServiceJobID = NULLIF(@job, '00000000-0000-0000-0000-000000000000'::uuid)",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeNVarCharInParam("name", SchemeName ?? string.Empty, 200),
                DbUtils.MakeNVarCharInParam("title", MailTitle ?? string.Empty, 200), DbUtils.MakeNVarCharInParam("sender", Sender ?? string.Empty, 100),
                DbUtils.MakeIntInParam("senderType", SenderType), DbUtils.MakeNVarCharInParam("contact", SenderContact ?? string.Empty, 200),
                DbUtils.MakeIntInParam("sendTime", SendTime), DbUtils.MakeIntInParam("sendType", SendType),
                DbUtils.MakeNVarCharInParam("remark", MailRemark ?? string.Empty, 0), DbUtils.MakeDateTimeInParam("created", CreateDate),
                DbUtils.MakeIntInParam("status", Status), DbUtils.MakeGuidInParam("job", ServiceJobID));
        }

        /// <summary>删除方案及其接收人和发送日期</summary>
        public void Delete()
        {
            // Recipients and send dates are deleted first, then the scheme row, each as a separate
            // command.
            RemoveRecipients(ID);
            RemoveSendDate(ID);
            DbUtils.RunCommand("DELETE FROM HR_IndexMailSetting WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID));
        }

        public static void RemoveRecipients(Guid id)
        {
            DbUtils.RunCommand("DELETE FROM HR_IndexMailRecipient WHERE SchemeID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        public static void RemoveSendDate(Guid id)
        {
            HRIndexSendDate.DeleteDateList(id);
        }
        #endregion

        #region 查询
        /// <summary>全部方案：ID、SchemeName、CreateDate、Status，按建立时间</summary>
        public static DataTable GetSchemeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, SchemeName, CreateDate, Status FROM HR_IndexMailSetting ORDER BY CreateDate, SchemeName", out dt);
            return dt;
        }

        /// <summary>方案的接收人：employeid、employeename、unitname、positionname、sex、title</summary>
        public static DataTable GetSchemeRecipient(string schemeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT r.RecipientID AS employeid, e.Name AS employeename, coalesce(u.Name, '') AS unitname, coalesce(p.Name, '') AS positionname,"
                + " e.Sex AS sex, r.Title AS title FROM HR_IndexMailRecipient r JOIN HM_Employees e ON e.EM_ID = r.RecipientID"
                + " LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LEFT JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " LEFT JOIN ORG_Unit u ON u.ID = p.UnitID WHERE r.SchemeID = @id ORDER BY e.Name",
                out dt, DbUtils.MakeGuidInParam("id", new Guid(schemeId)));
            return dt;
        }

        /// <summary>方案的发送日期：id、senddate，按日期</summary>
        public static DataTable GetDetailSendTime(string schemeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS id, SendDate AS senddate FROM HR_IndexMailSendDate WHERE SchemeID = @id ORDER BY SendDate",
                out dt, DbUtils.MakeGuidInParam("id", new Guid(schemeId)));
            return dt;
        }

        /// <summary>方案是否已有接收人</summary>
        public static bool IsHasReciver(string schemeId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_IndexMailRecipient WHERE SchemeID = @id",
                DbUtils.MakeGuidInParam("id", new Guid(schemeId)))) > 0;
        }
        #endregion

        #region 发送
        /// <summary>
        /// 把邮件发给方案的各接收人：内容为授予该职员的统计指标的结果。没有设置发信服务器，或没有一个接收人有邮箱时抛出异常
        /// </summary>
        public static void SentData(HRIndexMailSetting hms)
        {
            // SMTPADDRESS may be "host" or "host:port". With no port given, 25 is used.
            string server = NoticeSettings.SMTPADDRESS;
            if (server.Length == 0)
            {
                throw new Exception("没有设置发信服务器（通知设置的SMTP地址）。");
            }
            DataTable recipients;
            // Recipients with an empty EMail are left out, and the check below counts only the
            // rows that remain.
            DbUtils.RunSelectCommand("SELECT r.RecipientID, r.Title, e.Name, e.EMail FROM HR_IndexMailRecipient r JOIN HM_Employees e ON e.EM_ID = r.RecipientID"
                + " WHERE r.SchemeID = @id AND e.EMail <> '' ORDER BY e.Name", out recipients, DbUtils.MakeGuidInParam("id", hms.ID));
            if (recipients.Rows.Count == 0)
            {
                throw new Exception("方案没有有邮箱的接收人。");
            }
            string[] hostPort = server.Split(':');
            // int.Parse throws when the text after the colon is not a number. One client sends all
            // the messages.
            using (SmtpClient client = new SmtpClient(hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : 25))
            {
                // Credentials are set only when the authentication type is "1"; otherwise the
                // client keeps its defaults.
                if (NoticeSettings.SMTP_AuthenType == "1")
                {
                    client.Credentials = new NetworkCredential(NoticeSettings.SMTP_Account, NoticeSettings.SMTP_Password);
                }
                // The sender address is the admin mailbox, with the scheme's Sender as the display
                // name.
                MailAddress from = new MailAddress(NoticeSettings.AdminEmail, hms.Sender);
                foreach (DataRow row in recipients.Rows)
                {
                    using (MailMessage mail = new MailMessage(from, new MailAddress(DbUtils.GetStringValue(row["EMail"]))))
                    {
                        mail.Subject = hms.MailTitle;
                        mail.SubjectEncoding = Encoding.UTF8;
                        mail.BodyEncoding = Encoding.UTF8;
                        mail.IsBodyHtml = true;
                        mail.Body = MailBody(hms, DbUtils.GetGuidValue(row["RecipientID"]), DbUtils.GetStringValue(row["Title"]));
                        // Messages go out one at a time in name order. An exception from Send
                        // leaves the loop, so any recipients after it receive nothing in that
                        // call.
                        client.Send(mail);
                    }
                }
            }
        }

        private static string MailBody(HRIndexMailSetting hms, Guid employeeId, string title)
        {
            StringBuilder sb = new StringBuilder();
            // Every inserted value is HTML-encoded, because the body is sent as HTML.
            sb.Append("<p>").Append(HttpUtility.HtmlEncode(title)).Append("：</p>");
            sb.Append("<p>").Append(HttpUtility.HtmlEncode(hms.MailRemark)).Append("</p>");
            DataTable targets;
            // values may be null, in which case the body has no table.
            DataTable values = UserGrantManager.GetUserAllGrantedSchemaDetailInfo(employeeId, out targets);
            if (values != null)
            {
                sb.Append("<table border='1'><tr>");
                // Column 0 is skipped in both the header and the rows. A header shows only the
                // text before the first tab of the column name; for example, "Headcount\tx" shows
                // "Headcount".
                for (int i = 1; i < values.Columns.Count; i++)
                {
                    sb.Append("<th>").Append(HttpUtility.HtmlEncode(values.Columns[i].ColumnName.Split('\t')[0])).Append("</th>");
                }
                sb.Append("</tr>");
                foreach (DataRow row in values.Rows)
                {
                    sb.Append("<tr>");
                    for (int i = 1; i < values.Columns.Count; i++)
                    {
                        sb.Append("<td>").Append(HttpUtility.HtmlEncode(Convert.ToString(row[i]))).Append("</td>");
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
            }
            sb.Append("<p>").Append(HttpUtility.HtmlEncode(hms.Sender)).Append(" ").Append(HttpUtility.HtmlEncode(hms.SenderContact)).Append("</p>");
            return sb.ToString();
        }
        #endregion

        #region 计划任务
        /// <summary>停止方案的发送：从计划服务中去掉方案的任务</summary>
        public static void StopService(string id)
        {
            Guid schemeId = new Guid(id);
            // Looks up the stored job ID and removes that job if the scheduler still holds it. It
            // then sets ServiceJobID to NULL in the table.
            Guid jobId = DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ServiceJobID FROM HR_IndexMailSetting WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", schemeId)));
            JobEntry job = SimpleSchedulerService.Instance.GetJob(jobId);
            if (job != null)
            {
                SimpleSchedulerService.Instance.RemoveJob(job);
            }
            DbUtils.RunCommand("UPDATE HR_IndexMailSetting SET ServiceJobID = NULL WHERE ID = @id", DbUtils.MakeGuidInParam("id", schemeId));
        }

        /// <summary>这一天是否是方案的发送日</summary>
        internal bool IsSendDay(DateTime day)
        {
            switch (SendType)
            {
                case 1:
                    // Monthly: a SendTime past the month's end is clamped to the last day. For
                    // example, 31 sends on the 30th in a 30-day month and on the 28th of a 28-day
                    // February.
                    return day.Day == Math.Min(SendTime, DateTime.DaysInMonth(day.Year, day.Month));
                case 2:
                    // Weekly: DayOfWeek counts Sunday as 0, so it is mapped to 7. This makes
                    // Monday 1 through Sunday 7.
                    return (day.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)day.DayOfWeek) == SendTime;
                case 3:
                    // By date: only the date part of SendDate is compared, so any stored time is
                    // ignored.
                    return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_IndexMailSendDate WHERE SchemeID = @id AND SendDate::date = @day",
                        DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeDateTimeInParam("day", day.Date))) > 0;
                default:
                    // SendType 0 and any unknown value are never due.
                    return false;
            }
        }

        /// <summary>计划任务在这一天之后的下一次执行日：每月、每周为下一个发送日，按具体日期的每天检查</summary>
        internal DateTime NextRunDay(DateTime day)
        {
            // The search always starts from the day after, so the day passed in is never returned.
            DateTime next = day.Date.AddDays(1);
            if (SendType == 1 || SendType == 2)
            {
                // Monthly and weekly schemes step forward to their next send day; for example,
                // weekly SendTime 1 from a Wednesday lands on the Monday five days later. By-date
                // schemes return the next day, so the job checks every day.
                while (!IsSendDay(next))
                {
                    next = next.AddDays(1);
                }
            }
            return next;
        }

        /// <summary>在计划服务中加入方案的任务（runDay执行），记下任务</summary>
        internal void Schedule(DateTime runDay)
        {
            // The task name is the scheme ID, which the job parses back. ServiceJobID is updated
            // both in memory and in the table, so the job's ownership check matches this job.
            JobEntry job = new JobEntry(runDay, typeof(HRIndexMailScheduleJob), ID.ToString());
            SimpleSchedulerService.Instance.AddJob(job);
            ServiceJobID = job.JobID;
            DbUtils.RunCommand("UPDATE HR_IndexMailSetting SET ServiceJobID = @job WHERE ID = @id",
                DbUtils.MakeGuidInParam("job", job.JobID), DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>计划任务已在这一天发送</summary>
        internal void SetLastSendDate(DateTime day)
        {
            // Persisting the date lets a restart, or a second job on the same day, see that this
            // day was already sent.
            LastSendDate = day.Date;
            DbUtils.RunCommand("UPDATE HR_IndexMailSetting SET LastSendDate = @day WHERE ID = @id",
                DbUtils.MakeDateTimeInParam("day", day.Date), DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>
        /// 程序启动时把已启动的方案的任务加入计划服务：今天是发送日且今天还没有发送的今天执行，否则在下一次执行日执行
        /// </summary>
        public static void ScheduleAll()
        {
            DataTable dt;
            // Only started schemes with send type 1, 2 or 3 get jobs; SendType 0 is left out.
            DbUtils.RunSelectCommand("SELECT ID FROM HR_IndexMailSetting WHERE Status = 1 AND SendType IN (1, 2, 3)", out dt);
            DateTime today = DateTime.Now.Date;
            foreach (DataRow row in dt.Rows)
            {
                HRIndexMailSetting hms = new HRIndexMailSetting(DbUtils.GetGuidValue(row["ID"]));
                // A scheme runs today if today is a send day and not yet sent; otherwise it runs
                // on its next run day. Each eligible scheme is queued once here.
                hms.Schedule(hms.IsSendDay(today) && hms.LastSendDate != today ? today : hms.NextRunDay(today));
            }
        }
        #endregion
    }
}
