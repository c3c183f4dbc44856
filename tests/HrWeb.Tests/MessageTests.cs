using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Messages and tasks: message centre, read, send, delete, recipient lists, feed service.</summary>
    // Both classes point the one mail-server setting (t_SystemProfile Notice SMTPADDRESS) at their own listener: never at the same time.
    [Collection("MailServerSetting")]
    public class MessageTests
    {
        static MessageTests()
        {
            // Tasks are created, as the workflow will create them, through Message in this process.
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        private static Guid UserId(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        private static Guid NewMessage(string to, string subject, string body = "")
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, Body, MsgType) VALUES (@p0, '', @p1, @p2, @p3, 0)", id, UserId(to), subject, body);
            return id;
        }

        [Fact]
        public void MessageCentreListsTasksFiltersThemAndKeepsTheRefreshPreference()
        {
            string account = Site.CreateUser("pw"), sender = Site.CreateUser("pw");
            Guid task = Message.SendTaskForSingle(UserId(account), UserId(sender), "请审批年度人力规划", "请处理",
                "OrganizationalManage/PositionPlanManage.aspx?UnitCode=01", Guid.NewGuid());
            Guid done = Message.SendTaskForSingle(UserId(account), UserId(sender), "已办的审批", "", "x.aspx", Guid.Empty);
            Site.Sql("UPDATE MS_Message SET IsDeal = 1 WHERE ID = @p0", done);
            NewMessage(account, "会议通知");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage refused = site.Get("/MessageCenter/MessageCenter.aspx");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());

                string path = "/MessageCenter/MessageCenter.aspx?FirstLoad=true";
                string page = site.GetText(path);
                Assert.Contains("待处理任务(<span id=\"undealtask\">1</span>)", page);
                Assert.Contains("未读消息(<span id=\"unreadmsg\">1</span>)", page);
                Assert.Contains("../OrganizationalManage/PositionPlanManage.aspx?UnitCode=01&amp;msgid=" + task, page);
                Assert.Contains(sender, page);
                Assert.Contains("tbtn_xfunread.gif", page);
                Assert.DoesNotContain("已办的审批", page);

                string dealt = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "ReadStatus_1" }, { "ReadStatus", "1" } }));
                Assert.Contains("已办的审批", dealt);
                Assert.DoesNotContain("请审批年度人力规划", dealt);

                // The 标为已读 button's script reads each ticked task through the page's read call: "1" when it was unread.
                Assert.Equal("1", site.GetText("/MessageCenter/MessageCenter.aspx?source=read&itemid=" + task));
                Assert.Equal("0", site.GetText("/MessageCenter/MessageCenter.aspx?source=read&itemid=" + task));
                Assert.Equal(1, Convert.ToInt32(Site.Sql("SELECT IsRead FROM MS_Message WHERE ID = @p0", task)));
                Assert.Equal(0, Convert.ToInt32(Site.Sql("SELECT IsRead FROM MS_Message WHERE ID = @p0", done)));

                site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "AllowRefresh" }, { "AllowRefresh", "on" }, { "ReadStatus", "0" } });
                string refreshed = site.GetText(path);
                Assert.Contains("id=\"AllowRefresh\" type=\"checkbox\" name=\"AllowRefresh\" checked=\"checked\"", refreshed);
                Assert.Contains("tbtn_xfread.gif", refreshed);
                Assert.DoesNotContain("tbtn_xfunread.gif", refreshed);
                Assert.Equal("true", Site.Sql("SELECT FValue FROM HR_Pub_TmpDataStore WHERE FSourceID = @p0 AND FType = 'MyMessageRefresh'",
                    Site.EmployeeOf(account).ToString()));
            }
        }

        [Fact]
        public void MessageCentreShowsProxyTasksAndProcesses()
        {
            string account = Site.CreateUser("pw"), principal = Site.CreateUser("pw"), approver = Site.CreateUser("pw");
            Site.Sql("INSERT INTO HR_WF_ApproveProxy (PrincipalEmID, ProxyEmID) VALUES (@p0, @p1)", Site.EmployeeOf(principal), Site.EmployeeOf(account));
            Message.SendTaskForSingle(UserId(principal), Guid.Empty, "代为审批的请假", "", "x.aspx", Guid.Empty);
            Guid service = Guid.NewGuid(), definition = Guid.NewGuid(), mine = Guid.NewGuid(), theirs = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Services (ID, Name, FTopClassID, IsUseWorkflow) VALUES (@p0, '请假申请', 40, 1)", service);
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FServiceID) VALUES (@p0, @p1)", definition, service);
            Site.Sql("INSERT INTO T_WF_RunObject (FKey, FProcessInstName, FProcessDefId, FInitiatorID) VALUES (@p0, '我的请假单', @p2, @p3), (@p1, '别人的请假单', @p2, @p4)",
                mine, theirs, definition, UserId(account), UserId(approver));
            Site.Sql("INSERT INTO T_WF_RunAssignment (FProcessInstID, FResourceID, FResourceName, FStatus) VALUES (@p0, @p2, '审批人甲', 0), (@p0, @p3, '审批人乙', 0), (@p1, @p4, '我', 0)",
                mine, theirs, Site.EmployeeOf(approver), Site.EmployeeOf(principal), Site.EmployeeOf(account));
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string proxy = site.GetText("/MessageCenter/MessageCenter_Proxy.aspx");
                Assert.Contains("代为审批的请假", proxy);
                Assert.Contains(principal, proxy);
                Assert.Contains("代理任务(<span id=\"undealProxyTask\">1</span>)", proxy);
                Assert.Contains("我的流程(<span id=\"runningprocess\">1</span>)", proxy);

                string applications = site.GetText("/MessageCenter/BizInfoList.aspx");
                Assert.Contains("我的请假单", applications);
                // the current handlers are joined with ';' in the order the rows come (the given T-SQL fixes none)
                Assert.True(applications.Contains("审批人甲;审批人乙") || applications.Contains("审批人乙;审批人甲"));
                Assert.DoesNotContain("别人的请假单", applications);

                string processes = site.GetText("/MessageCenter/MessageCenter_Proc.aspx");
                Assert.Contains("别人的请假单", processes);
                Assert.DoesNotContain("我的请假单", processes);
                Site.Sql("UPDATE T_WF_RunObject SET FState = 'closed.completed', FCompleteDateTime = now() WHERE FKey = @p0", theirs);
                string ended = Site.Text(site.PostBack("/MessageCenter/MessageCenter_Proc.aspx", processes,
                    new Dictionary<string, string> { { "__EVENTTARGET", "rbNotRuning" }, { "state", "rbNotRuning" } }));
                Assert.Contains("别人的请假单", ended);
                Assert.Contains("<td>完成</td>", ended);

                Assert.Contains("代理任务(<span id=\"undealProxyTask\">1</span>)", site.GetText("/MessageCenter/MessageCenter_My.aspx"));
                Assert.Contains("InBox.aspx", site.GetText("/MessageCenter/Default.aspx"));
            }
        }

        [Fact]
        public void ReadingAMessageShowsItsAttachmentsAndMarksItRead()
        {
            string account = Site.CreateUser("pw");
            Guid attachment = Guid.NewGuid(), id = NewMessage(account, "周报", "本周<b>完成</b>三件事");
            Site.Sql("UPDATE MS_Message SET Attach = 'HR_Pub_AttachmentFile', AttachmentID = @p0 WHERE ID = @p1", attachment, id);
            Site.Sql("INSERT INTO HR_Pub_AttachmentFile (FID, FSourceID, FFileName, FFileSize) VALUES (@p0, @p1, '周报.doc', 20480)", Guid.NewGuid(), attachment.ToString());
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/MessageCenter/MyMessage.aspx?msgID=" + id);
                Assert.Contains("本周<b>完成</b>三件事", page);
                Assert.Contains("人力资源系统", page);
                Assert.Contains("周报.doc", page);
                Assert.Contains(">20</td>", page);
                Assert.Equal(1, Convert.ToInt32(Site.Sql("SELECT IsRead FROM MS_Message WHERE ID = @p0", id)));

                // A host-platform message (not a GUID) needs the host's plug-in, which is not there: the load fails.
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("/MessageCenter/MyMessage.aspx?msgID=12").StatusCode);
            }
        }

        [Fact]
        public void AlertFollowUpIsOfferedOnlyWithTheRight()
        {
            string account = Site.CreateUser("pw");
            string contract = "<table class='solidborder reportTable'><tr class='DataList'><td>王五</td></tr></table>";
            string retire = "<table><tr onclick='f_retire_tableClick()'><td>赵六</td></tr></table>";
            Guid c1 = NewMessage(account, "合同到期", contract), r1 = NewMessage(account, "退休", retire);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("id=\"btnContract\" value=\"处理到期合同\" disabled=\"disabled\"", site.GetText("/MessageCenter/MyMessage.aspx?msgID=" + c1));
                Assert.Contains("id=\"btnHumanAffair\" value=\"办理离退休\" disabled=\"disabled\"", site.GetText("/MessageCenter/MyMessage.aspx?msgID=" + r1));
            }
            Site.GrantRanges(account, "01", "539FA153-B9FD-4270-9939-E9E13F5E347A", "05002E0B-9163-4D45-A65D-F571648D010F");
            Guid c2 = NewMessage(account, "合同到期", contract), r2 = NewMessage(account, "退休", retire);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("id=\"btnContract\" value=\"处理到期合同\"  onclick", site.GetText("/MessageCenter/MyMessage.aspx?msgID=" + c2));
                Assert.Contains("id=\"btnHumanAffair\" value=\"办理离退休\"  onclick", site.GetText("/MessageCenter/MyMessage.aspx?msgID=" + r2));
            }
        }

        [Fact]
        public async Task SentMessageReachesEachRecipientAndGoesOutByMail()
        {
            string account = Site.CreateUser("pw"), first = Site.CreateUser("pw"), second = Site.CreateUser("pw");
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            Task<string> mail = Task.Run(() => Site.ReceiveMail(smtp, 2));
            int port = ((IPEndPoint)smtp.LocalEndpoint).Port;
            Site.Sql("DELETE FROM t_SystemProfile WHERE FCategory = 'Notice'");
            Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('Notice', 'SMTPADDRESS', @p0), ('Notice', 'AdminEmail', 'hr@example.com'), ('Notice', 'IsSendEmail', '1')",
                "127.0.0.1:" + port);
            try
            {
                using (Site site = new Site())
                {
                    site.Login(account, "pw");
                    string path = "/MessageCenter/MsgSend.aspx", page = site.GetText(path);
                    string picked = Site.EmployeeOf(first) + "#`" + first + ";" + Site.EmployeeOf(second) + "#`" + second + ";";
                    string sent = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                    {
                        { "hdInnerUserString", picked }, { "txtTitle", "周五聚餐" }, { "txtContent", "晚上六点，三楼" }, { "btn_sure_1", "发送" }
                    }));
                    Assert.Contains("alert('信息发送成功！');window.close();", sent);
                    Assert.Same(mail, await Task.WhenAny(mail, Task.Delay(30000)));
                    string received = await mail;
                    Assert.Contains(first + "@example.com", received);
                    Assert.Contains(second + "@example.com", received);
                    Assert.Contains("hr@example.com", received);

                    // Nothing picked: nothing is sent.
                    site.PostBack(path, page, new Dictionary<string, string> { { "hdInnerUserString", "" }, { "txtTitle", "没有收件人" }, { "btn_sure_1", "发送" } });
                    Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE Subject = '没有收件人'"));
                }
            }
            finally
            {
                Site.Sql("DELETE FROM t_SystemProfile WHERE FCategory = 'Notice'");
                smtp.Stop();
            }
            Assert.Equal(account, Site.Sql("SELECT SenderName FROM MS_Message WHERE RecieverID = @p0 AND Subject = '周五聚餐'", UserId(second)));
            using (Site site = new Site())
            {
                site.Login(first, "pw");
                Assert.Contains("未读消息(<span id=\"unreadmsg\">1</span>)", site.GetText("/MessageCenter/MessageCenter_My.aspx"));
                Assert.Contains("周五聚餐", site.GetText("/MessageCenter/Inbox.aspx"));
            }
        }

        [Fact]
        public void OlderSendFlowSendsTheMessageItIsGiven()
        {
            string account = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            Guid id = NewMessage(other, "草拟的通知", "明天停电");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string path = "/MessageCenter/Send.aspx?MessageID=" + id, page = site.GetText(path);
                Assert.Contains("明天停电", page);
                Assert.Contains(other, site.GetText("/MessageCenter/RecipientsList.aspx?MessageID=" + id));
                HttpResponseMessage sent = site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbSend" } });
                Assert.Equal("/MessageCenter/Send_Success.aspx?MessageID=" + id, sent.Headers.Location.ToString());
                Assert.Contains("消息已发送", site.GetText(sent.Headers.Location.ToString()));
            }
        }

        [Fact]
        public void MessagesAreListedAndDeleted()
        {
            string account = Site.CreateUser("pw");
            Guid first = NewMessage(account, "旧通知一"), second = NewMessage(account, "旧通知二"), kept = NewMessage(account, "留着的通知");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // An ID that is neither a message's nor a host message's number is left out of the list.
                Assert.Contains("1: 旧通知一<BR>2: 旧通知二<BR>", site.GetText("/MessageCenter/MessageItemDelete.aspx?DeleteUsersID=" + first + ",x," + second));
                string path = "/MessageCenter/MessageItemDelete.aspx?DeleteUsersID=" + first + "," + second;
                string page = site.GetText(path);
                string done = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "btnSave", "确定" } }));
                Assert.Contains("m_dictReturn = true;window.close();", done);
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE ID IN (@p0, @p1)", first, second));
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM MS_Message WHERE ID = @p0", kept));
        }

        [Fact]
        public void RecipientListIsFilledAndEmptied()
        {
            string account = Site.CreateUser("pw"), first = Site.CreateUser("pw"), second = Site.CreateUser("pw");
            Guid owner = Site.EmployeeOf(account);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string path = "/MessageCenter/RecipientsSetting.aspx?Category=0&OwnerID=" + owner, page = site.GetText(path);
                string picked = Site.EmployeeOf(first) + "," + Site.EmployeeOf(second);
                page = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbnInsertRecipients" }, { "hdEmIDs", picked } }));
                page = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbnInsertRecipients" }, { "hdEmIDs", picked } }));
                Assert.Contains(first + "@example.com", page);
                Assert.Equal(2L, Site.Sql("SELECT count(*) FROM HR_MS_RecipientList WHERE FOwnerID = @p0", owner));

                string row = (string)Site.Sql("SELECT r.FID::text FROM HR_MS_RecipientList r JOIN HM_Employees e ON e.EM_ID = r.FEmID WHERE r.FOwnerID = @p0 AND e.Name = @p1", owner, first);
                HttpResponseMessage asked = site.PostBack("/MessageCenter/RecipientsRemove.aspx", "", new Dictionary<string, string> { { "hdParam", row } });
                string question = Site.Text(asked);
                Assert.Contains("你真的要删除下列收件人吗？", question);
                Assert.Contains(first, question);
                string removed = Site.Text(site.PostBack("/MessageCenter/RecipientsRemove.aspx", question,
                    new Dictionary<string, string> { { "deleteDialogBox1$btnDelete", "删除" } }));
                Assert.Contains("value=\"ok\"", removed);
                Assert.DoesNotContain(first + "@example.com", site.GetText(path));
            }
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_MS_RecipientList WHERE FOwnerID = @p0", owner));
        }

        [Fact]
        public void FeedServiceListsTasksAndMessagesOfTheConfiguredAccountSet()
        {
            string account = Site.CreateUser("pw");
            Guid task = Message.SendTaskForSingle(UserId(account), Guid.Empty, "请审批调动", "", "../MessageCenter/WorkflowForm.aspx?a=1", Guid.Empty);
            Guid message = NewMessage(account, "放假通知");
            using (Site site = new Site())
            {
                Func<string, string, string, string> call = (method, name, value) =>
                    Site.Text(site.PostBack("/WebService/MessageTaskService.asmx/" + method, "", new Dictionary<string, string> { { name, value } }));
                string tasks = call("GetTaskReturnXml", "account", account);
                Assert.Contains("&lt;ID&gt;" + task + "&lt;/ID&gt;", tasks);
                Assert.Contains("MessageCenter%2fWorkflowForm.aspx%3fa%3d1", tasks);
                Assert.Contains(message + "~!~~!~~!~放假通知~!~", call("GetMessageReturnString", "account", account));

                call("SetMessageRead", "msgId", message.ToString());
                Assert.DoesNotContain("放假通知", call("GetMessageReturnXml", "account", account));
                Assert.Contains("任务ID错误", call("SetMessageRead", "msgId", "abc"));

                site.Login(account, "pw");
                Assert.Contains(">true<", call("HasNewMessageTask", "temp", ""));
            }
        }

        [Fact]
        public void TemporaryTableBatchBecomesPostgreSqlStatements()
        {
            string batch = "create table #T\r\n( fkey varchar(36), Name nvarchar(200), At datetime )\r\n"
                + "insert into #T\r\nSELECT a.ID, b.Name, now() FROM A a WHERE a.X IN (SELECT X FROM B) Order By a.ID\r\n"
                + "Create Clustered index idx_T ON #T(fkey)\r\n"
                + "DECLARE @K uniqueidentifier, @V nvarchar(2000)\r\n"
                + "UPDATE #T SET @V = ( CASE WHEN @K = fkey THEN @V + ';' + ISNULL(Name, '') ELSE ISNULL(Name, '') END ), @K = fkey, Name = @V\r\n"
                + "SELECT fkey, MAX(Name) AS Names INTO #R FROM #T GROUP BY fkey\r\n"
                + "SELECT TOP 5 r.Names, '#x' FROM #R r ORDER BY r.Names\r\n"
                + "drop table #T\r\ndrop table #R";
            string[] statements = DbUtils.TranslateSql(batch).Split(new[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(8, statements.Length);
            Assert.Equal("CREATE TEMP TABLE T\r\n( fkey varchar(36), Name varchar(200), At timestamp )", statements[0]);
            Assert.StartsWith("insert into T\r\nSELECT a.ID", statements[1]);
            Assert.Equal("CREATE INDEX idx_T ON T(fkey)", statements[2]);
            Assert.Equal("UPDATE T SET Name = r.v FROM (SELECT ctid AS rid, string_agg(coalesce(Name, ''), ';') OVER (PARTITION BY fkey ORDER BY ctid) AS v FROM T) r WHERE T.ctid = r.rid",
                statements[3]);
            Assert.Equal("SELECT fkey, MAX(Name) AS Names INTO TEMP R FROM T GROUP BY fkey", statements[4]);
            Assert.Equal("SELECT r.Names, '#x' FROM R r ORDER BY r.Names LIMIT 5", statements[5]);
            Assert.Equal("drop table R", statements[7]);
        }
    }
}
