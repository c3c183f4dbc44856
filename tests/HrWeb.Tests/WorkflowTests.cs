/*
 * Workflow tests that drive the engine classes in-process and check the same rows through the web
 * pages over HTTP. The static constructor points HRMSRuntime.DbSetting at the test database before
 * any engine or facade call runs. The nested Setup seeds two users, a position for the applicant,
 * a service, one process owned by that position and a single approval activity whose participant
 * is the approver's employee; Submit then creates and starts an instance as the applicant. Each
 * test mixes direct SQL seeding, engine calls such as Start and Complete, and page fetches through
 * LoggedIn sites, then checks the database rows the pages and engine left behind.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Human;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Workflow: employee self-service applications, my process instances, unsubmitted bills,
    /// approval-opinion rights and the HR-transaction-or-workflow choice.
    /// </summary>
    public class WorkflowTests
    {
        /// <summary>
        /// Runs once, before the class is first used, so every engine and facade call in these
        /// tests reads the database that TestDbSetting describes.
        /// </summary>
        static WorkflowTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        /// <summary>An applicant (with a position in a new company), an approver, and a self-service
        /// leave service whose process the applicant's position may use, approved by the approver.</summary>
        private class Setup
        {
            /// <summary>
            /// Accounts of the two created users; both log in with password 'pw'.
            /// </summary>
            public string Applicant, Approver;
            /// <summary>
            /// The two users' employee IDs, the applicant's primary position, and the new service
            /// and process IDs.
            /// </summary>
            public Guid ApplicantEmp, ApproverEmp, Position, Service, Process;

            public Setup(string serviceName)
            {
                Applicant = Site.CreateUser("pw");
                Approver = Site.CreateUser("pw");
                ApplicantEmp = Site.EmployeeOf(Applicant);
                ApproverEmp = Site.EmployeeOf(Approver);
                Position = Site.CreateOrg("华南贸易有限公司", "销售代表");
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", ApplicantEmp, Position);
                Service = Guid.NewGuid();
                Process = Guid.NewGuid();
                Site.Sql("INSERT INTO HRMS_Services (ID, Name, FTopClassID) VALUES (@p0, @p1, 40)", Service, serviceName);
                // The process name is the service name plus '流程'; pages show it and the tests
                // search for it.
                Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName, FServiceID) VALUES (@p0, @p1, @p2)", Process, serviceName + "流程", Service);
                // OwnerType 2 with the position ID makes the applicant's position an owner; other
                // tests add owner types 1, 3 and 4 with an employee, a job and a unit ID.
                Site.Sql("INSERT INTO HRMS_ProcessOwners (ProcessID, OwnerType, OwnerID) VALUES (@p0, 2, @p1)", Process, Position);
                Guid activity = Guid.NewGuid();
                // One activity at FSeq 1, whose participant (type 1) is the approver's employee,
                // so starting an instance sends the approver a single task message that the tests
                // then find in MS_Message.
                Site.Sql("INSERT INTO T_WF_defactivity (FActivityID, FProcessID, FName, FSeq) VALUES (@p0, @p1, '经理审批', 1)", activity, Process);
                Site.Sql("INSERT INTO T_WF_defparticipant (FActivityID, FParticipantType, FParticipantID) VALUES (@p0, 1, @p1)", activity, ApproverEmp);
            }

            /// <summary>The applicant submits an application of the process.</summary>
            public ProcessInstance Submit()
            {
                // The second argument is null here; UnsubmittedBillsAreListedAndDeleted passes the
                // approver instead and never calls Start, which leaves a draft.
                ProcessInstance pi = ProcessFactory.Instance.GetProcess(Process).CreateProcessInstance(Employee.GetEmployee(ApplicantEmp), null);
                // Start submits; calling it a second time on the same instance throws
                // InvalidOperationException, as
                // ProcessesFollowTheirOwnersAndCompletedActivitiesDealTheirTasks checks.
                pi.Start();
                return pi;
            }
        }

        /// <summary>
        /// The caller owns the returned Site and disposes it; every user created here has password
        /// 'pw'.
        /// </summary>
        private static Site LoggedIn(string account)
        {
            Site site = new Site();
            site.Login(account, "pw");
            return site;
        }

        /// <summary>Posts a raw body as the page's script does; returns the answer.</summary>
        private static string Post(Site site, string path, string body)
        {
            // A separate HttpClient shares the Site's cookie container so the post carries the
            // login session; redirects are not followed, so the answer is read as returned. The
            // body goes out raw, not as form fields.
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                return Site.Text(client.PostAsync(Site.BaseUrl + path, new StringContent(body)).Result);
            }
        }

        /// <summary>
        /// The cast assumes the account exists; Site.Sql returns the single ID it selects.
        /// </summary>
        private static Guid UserOf(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>
        /// The self-service page itself answers 302 to the error page, so the test checks what it
        /// would list through the facade and then loads the workflow form directly.
        /// </summary>
        [Fact]
        public void EmployeeStartsAnApplicationAndTheTaskReachesTheApprover()
        {
            Setup s = new Setup("请假申请");
            using (Site site = LoggedIn(s.Applicant))
            {
                HttpResponseMessage refused = site.Get("/MessageCenter/EmployeeAssistant.aspx");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());

                // Behind the licence check: the services the page lists for this employee.
                Employee applicant = Employee.GetEmployee(s.ApplicantEmp);
                ServiceCollection services = ServiceFactory.Instance.GetHumanAssistantServices();
                // IndexOf returns -1 when the new service is missing from the listed services.
                Assert.True(services.IndexOf(ServiceFactory.Instance.GetService(s.Service)) >= 0);
                Assert.True(ProcessManage.ExistProcess(s.Service.ToString(), applicant));

                string form = site.GetText("/MessageCenter/WorkflowForm.aspx?ServiceID=" + s.Service + "&ProcessID=" + s.Process);
                Assert.Contains("id=\"StatusCode\" value=\"Create\"", form);
                // The form carries the service and process IDs with isStarter=true, the start mode
                // shown by StatusCode Create.
                Assert.Contains("value=\"ServiceID=" + s.Service + "&ProcessID=" + s.Process + "&isStarter=true\"", form);
            }

            ProcessInstance pi = s.Submit();
            // After Start the instance row is at State 1, the same value WorkflowListTests inserts
            // for its instances.
            Assert.Equal(1, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            // The approver's open (IsDeal 0) message of type 1; its UrlPath is relative, with no
            // leading slash, so a '/' is added before it is fetched.
            string url = (string)Site.Sql("SELECT UrlPath FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 1 AND IsDeal = 0", UserOf(s.Approver));
            Assert.StartsWith("MessageCenter/WorkflowForm.aspx?ActivityInstanceId=", url);

            using (Site site = LoggedIn(s.Approver))
            {
                // The home page names the applicant by account, since a created user's employee
                // name is its account.
                Assert.Contains("请审批：" + s.Applicant + "的请假申请流程", site.GetText("/Public/_Default.aspx"));
                string task = site.GetText("/" + url);
                Assert.Contains("id=\"StatusCode\" value=\"Transition\"", task);
                Assert.Contains("value=\"ActivityInstanceId=", task);
            }
        }

        /// <summary>
        /// Two submitted instances: 'approved' is set to State 5 by SQL, while 'running' stays at
        /// 1. The leave list must show only the uncancelled row of the approved instance; the
        /// cancelled row (IsCancel 1) and the running instance's row stay hidden.
        /// </summary>
        [Fact]
        public void ApplicationFormsOfferOnlyWhatMayBeCancelledOrRecalledAndNameTheProcessOwners()
        {
            Setup s = new Setup("销假申请");
            Guid approved = s.Submit().Id, running = s.Submit().Id;
            Site.Sql("UPDATE Wf_ProcessInstances SET State = 5 WHERE ID = @p0", approved);
            Site.Sql("INSERT INTO Wf_biz_VacationInfo (ID, ProcessInstanceID, EmID, VacationType, BeginTime, EndTime, IsCancel) VALUES"
                + " (@p0, @p3, @p5, '年假', '2024-05-06 09:00', '2024-05-08 18:00', 0), (@p1, @p3, @p5, '病假', '2024-04-01', '2024-04-02', 1),"
                + " (@p2, @p4, @p5, '事假', '2024-06-03', '2024-06-04', 0)", Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), approved, running, s.ApplicantEmp);
            // The transfer row belongs to the approver's employee, not the applicant's, under the
            // approved instance.
            Site.Sql("INSERT INTO Wf_biz_TransferOutInfo (ID, ProcessInstanceID, EmID, TransferType, TargetCompany, TargetPosition, BeginTime)"
                + " VALUES (@p0, @p1, @p2, '短期借调', '华北分公司', '仓库主管', '2024-03-01')", Guid.NewGuid(), approved, s.ApproverEmp);
            Guid job = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Job (ID, Name) VALUES (@p0, '销售类')", job);
            // Adds an employee owner (type 1) and a job owner (type 3) beside the position owner
            // from Setup; the owner page lists the three names, each followed by its kind.
            Site.Sql("INSERT INTO HRMS_ProcessOwners (ProcessID, OwnerType, OwnerID) VALUES (@p0, 1, @p1), (@p0, 3, @p2)", s.Process, s.ApproverEmp, job);

            using (Site site = LoggedIn(s.Applicant))
            {
                string leave = site.GetText("/MessageCenter/VacationList.aspx");
                Assert.Contains("年假", leave);
                Assert.Contains("2024-05-06 09:00", leave);
                Assert.DoesNotContain("病假", leave);
                Assert.DoesNotContain("事假", leave);

                string transfers = site.GetText("/MessageCenter/TransferinList.aspx?emid=" + s.ApplicantEmp);
                Assert.Contains("没有找到该职员的借调调出流程", transfers);
                Assert.Contains("华北分公司", transfers);
                Assert.Contains("华北分公司", site.GetText("/MessageCenter/TransferinList.aspx?emid=" + s.ApproverEmp));

                string owners = site.GetText("/MessageCenter/ProcessOwnerInfo.aspx?processId=" + s.Process);
                Assert.Contains(s.Approver + "（员工）销售代表（职位）销售类（职务）", owners);
            }
            using (Site site = LoggedIn(s.Approver))
            {
                // The approver has no leave rows of their own, so the page shows its empty-list
                // message.
                Assert.Contains("没有需要销假的请假数据", site.GetText("/MessageCenter/VacationList.aspx"));
            }
        }

        [Fact]
        public void TrackSearchViewAndDeleteMyProcessInstances()
        {
            Setup s = new Setup("离职申请");
            ProcessInstance pi = s.Submit();
            using (Site site = LoggedIn(s.Applicant))
            {
                Assert.Contains("value=\"" + s.ApplicantEmp + "\"", site.GetText("/WorkflowExcute/ProcessInstanceUserSelfList.aspx"));
                string mine = site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?StartActorId=" + s.ApplicantEmp);
                Assert.Contains("离职申请流程", mine);
                Assert.Contains("审批中", mine);
                // The applicant is not a participant of any activity, so searching by them as
                // checker finds nothing; the approver's employee together with the process ID
                // finds the instance.
                Assert.DoesNotContain("离职申请流程", site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?CheckActorId=" + s.ApplicantEmp));
                Assert.Contains(pi.Id.ToString(), site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?CheckActorId=" + s.ApproverEmp + "&ProcessId=" + s.Process));
                Assert.Contains("ProcessInstanceViewer.aspx?ProcessInstanceId=" + pi.Id, site.GetText("/WorkflowExcute/ProcessInstanceList.aspx?ProcessId=" + s.Process));
                Assert.Contains("id=\"StatusCode\" value=\"View\"", site.GetText("/MessageCenter/WorkflowForm.aspx?ProcessInstanceId=" + pi.Id + "&Mode=read"));

                // Two IDs, the second not a Guid: the confirmation must list the real instance by
                // its creation time's minutes and seconds, and must not show a second numbered
                // entry.
                string path = "/WorkflowExcute/DeleteProcessInstance.aspx?DeleteItemsID=" + pi.Id + ",not-an-id";
                string confirm = site.GetText(path);
                Assert.Contains(pi.CreationTime.ToString("mm:ss") + "<BR>", confirm);
                Assert.DoesNotContain("2: ", confirm);
                // Confirming posts btnSave against the confirmation page; the answer's script
                // closes the dialog with m_dictReturn set to true.
                string done = Site.Text(site.PostBack(path, confirm, new Dictionary<string, string> { { "btnSave", "确定" } }));
                Assert.Contains("m_dictReturn = true;window.close();", done);
            }
            // The expected values are typed as long and short because Assert.Equal compares the
            // boxed database values, and a boxed int never equals a boxed long.
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM T_WF_RunObject WHERE FKey = @p0 OR FProcessInstID = @p0", pi.Id));
            // Deleting the instance also marks the approver's task message as dealt with (IsDeal
            // 1).
            Assert.Equal((short)1, Site.Sql("SELECT IsDeal FROM MS_Message WHERE RecieverID = @p0", UserOf(s.Approver)));
        }

        [Fact]
        public void UnsubmittedBillsAreListedAndDeleted()
        {
            Setup s = new Setup("转正申请");
            // Created with the approver as second argument and never started, so it stays a draft;
            // the submitted instance must not appear in the bill list.
            Guid draft = ProcessFactory.Instance.GetProcess(s.Process).CreateProcessInstance(Employee.GetEmployee(s.ApplicantEmp), Employee.GetEmployee(s.ApproverEmp)).Id;
            Guid submitted = s.Submit().Id;
            using (Site site = LoggedIn(s.Applicant))
            {
                Assert.Contains("WfBillList.aspx?ServiceID=" + s.Service, site.GetText("/MessageCenter/WfBillListFrameset.aspx?ServiceID=" + s.Service));
                string list = site.GetText("/MessageCenter/WfBillList.aspx?ServiceID=" + s.Service);
                Assert.Contains(draft.ToString(), list);
                Assert.Contains("转正申请流程", list);
                Assert.DoesNotContain(submitted.ToString(), list);
                // The same list also answers by process ID and ProcessEmpID, here the approver's
                // employee.
                Assert.Contains(draft.ToString(), site.GetText("/MessageCenter/WfBillList.aspx?PermissionID=x&ProcessID=" + s.Process + "&ProcessEmpID=" + s.ApproverEmp));

                // The delete call takes the IDs quoted inside a <root> element and answers "true";
                // a body that is not XML gets "false" and deletes nothing.
                Assert.Equal("true", Post(site, "/MessageCenter/WfBillList.aspx?ServiceID=" + s.Service + "&method=delete", "<root>'" + draft + "'</root>"));
                Assert.Equal("false", Post(site, "/MessageCenter/WfBillList.aspx?method=delete", "not xml"));
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM Wf_ProcessInstances WHERE ID = @p0", draft));
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM Wf_ProcessInstances WHERE ID = @p0", submitted));
        }

        /// <summary>
        /// The two right pages are opened for a process ID that exists in no table, and the test
        /// checks only their links and labels. A new user's workflow mode reads 0 until the
        /// workflow choice is confirmed.
        /// </summary>
        [Fact]
        public void ApprovalOpinionAndAppraisalRightTreesAndTheWorkflowModeChoice()
        {
            string account = Site.CreateUser("pw");
            Guid process = Guid.NewGuid();
            using (Site site = LoggedIn(account))
            {
                string opinion = site.GetText("/Public/OperationConfigureDefault.aspx?type=WFApproveOpinion&processId=" + process);
                Assert.Contains("节点间审批意见查看", opinion);
                Assert.Contains("../workflow/WfApproveOpinionRightEdit.aspx?processId=" + process, opinion);
                string appraisal = site.GetText("/Public/OperationConfigureDefault.aspx?type=AppraisalFlowRightControl&enableEdit=1&processId=" + process);
                Assert.Contains("评分", appraisal);
                Assert.Contains("OperationType=AppraisalFlowRightControl_summary&amp;enableEdit=1", appraisal);

                string mode = site.GetText("/OutOfPositionManage/WorkFlowMode.aspx");
                Assert.Contains("var IsWorkflow = 0;", mode);
                string chosen = Site.Text(site.PostBack("/OutOfPositionManage/WorkFlowMode.aspx", mode,
                    new Dictionary<string, string> { { "mode", "rdbWorkflow" }, { "__EVENTTARGET", "lbChose" } }));
                Assert.Contains("var IsWorkflow = 1;", chosen);
            }
        }

        [Fact]
        public void ProcessesFollowTheirOwnersAndCompletedActivitiesDealTheirTasks()
        {
            Setup s = new Setup("调动申请");
            Service service = ServiceFactory.Instance.GetService(s.Service);
            Employee approver = Employee.GetEmployee(s.ApproverEmp);
            // The approver holds no position yet, so no process is offered to them.
            Assert.Null(ServiceFactory.Instance.GetProcess(service, approver, false));

            // A part-time position counts only when not restricted to the primary one.
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 0)", s.ApproverEmp, s.Position);
            // Passing true restricts the check to the primary position, which the approver lacks,
            // so the part-time position is ignored.
            Assert.Null(ServiceFactory.Instance.GetProcess(service, approver, true));
            Assert.Equal(s.Process, ServiceFactory.Instance.GetProcess(service, approver.PartTimePositions[0]).ID);

            // An org-unit owner covers the units below it; a stopped process is offered to nobody.
            string other = Site.CreateUser("pw");
            Guid otherPosition = Site.CreateOrg("华北物流有限公司", "司机");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(other), otherPosition);
            // OwnerType 4 with the parent of the unit holding the other user's position; that user
            // is then offered the process until FUseStatus is set to 0, and a null employee is
            // never offered it.
            Site.Sql("INSERT INTO HRMS_ProcessOwners (ProcessID, OwnerType, OwnerID) SELECT @p0, 4, u.ParentID FROM ORG_Unit u JOIN ORG_Position p ON p.UnitID = u.ID WHERE p.ID = @p1", s.Process, otherPosition);
            Assert.True(ProcessManage.ExistProcess(s.Service.ToString(), Employee.GetEmployee(Site.EmployeeOf(other))));
            Site.Sql("UPDATE T_WF_defprocess SET FUseStatus = 0 WHERE FProcessID = @p0", s.Process);
            Assert.False(ProcessManage.ExistProcess(s.Service.ToString(), Employee.GetEmployee(Site.EmployeeOf(other))));
            Assert.False(ProcessManage.ExistProcess(s.Service.ToString(), null));

            // Submit fetches the process by ID through ProcessFactory and does not go through the
            // owner check.
            ProcessInstance pi = s.Submit();
            Assert.Throws<InvalidOperationException>(() => pi.Start());
            Assert.True(pi.StartActivityInstance.Actors.Contains(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(s.Applicant)));
            string url = (string)Site.Sql("SELECT UrlPath FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 1", UserOf(s.Approver));
            // The activity instance ID is read from the task message's URL, which is how the
            // approver's page reaches it.
            Guid activityId = new Guid(Regex.Match(url, "ActivityInstanceId=([^&]+)").Groups[1].Value);
            ActivityInstance activity = ActivityInstanceFactory.Instance.GetActivityInstance(activityId);
            Assert.Equal(ActivityInstanceState.Open, activity.State);
            // Completing the activity marks the approver's message as dealt with and moves the
            // activity from Open to Completed.
            activity.Complete();
            Assert.Equal((short)1, Site.Sql("SELECT IsDeal FROM MS_Message WHERE RecieverID = @p0", UserOf(s.Approver)));
            Assert.Equal(ActivityInstanceState.Completed, ActivityInstanceFactory.Instance.GetActivityInstance(activityId).State);

            using (Site site = LoggedIn(s.Approver))
            {
                // A completed task opens in View mode, while an unknown activity ID yields the
                // message that the process's business data does not exist.
                Assert.Contains("id=\"StatusCode\" value=\"View\"", site.GetText("/" + url));
                Assert.Contains("该流程的业务数据不存在", site.GetText("/MessageCenter/WorkflowForm.aspx?ActivityInstanceId=" + Guid.NewGuid()));
            }
        }
    }
}
