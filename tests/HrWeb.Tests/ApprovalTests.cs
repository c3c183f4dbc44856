using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using HrWebUIV92;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Approval records (HR affairs, recruitment, training, custom business), the recruitment interview
    /// workflow, WorkflowWebUtils' starts and callbacks, and the HR-affairs batch service.
    /// </summary>
    public class ApprovalTests
    {
        static ApprovalTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
            // Transactions read their settings once; under Mono that fails while a page's context is current.
            new RunInTransaction().Run(delegate() { });
        }

        private const string Fire = "E0C8A753-D8E6-4224-AF80-9751D09A2120";

        private static Site LoggedIn(string account)
        {
            Site site = new Site();
            site.Login(account, "pw");
            return site;
        }

        private static Guid UserOf(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>Gives the user the function right.</summary>
        private static void Grant(string account, string right)
        {
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '人事专员')", group);
            Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1)", group, new Guid(right));
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", UserOf(account), group);
        }

        /// <summary>A built-in service (created once) with its business table.</summary>
        private static Guid Service(string id, string name, string bizTable)
        {
            Site.Sql("INSERT INTO HRMS_Services (ID, Name, BizTable) VALUES (@p0, @p1, @p2) ON CONFLICT DO NOTHING", new Guid(id), name, bizTable);
            return new Guid(id);
        }

        /// <summary>A process of the service that the owner may start, approved by the approvers in turn.</summary>
        private static Guid Process(Guid service, string name, Guid owner, params Guid[] approvers)
        {
            Guid process = Guid.NewGuid();
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName, FServiceID) VALUES (@p0, @p1, @p2)", process, name, service);
            Site.Sql("INSERT INTO HRMS_ProcessOwners (ProcessID, OwnerType, OwnerID) VALUES (@p0, 1, @p1)", process, owner);
            for (int i = 0; i < approvers.Length; i++)
            {
                Guid activity = Guid.NewGuid();
                Site.Sql("INSERT INTO T_WF_defactivity (FActivityID, FProcessID, FName, FSeq) VALUES (@p0, @p1, @p2, @p3)", activity, process, "审批" + (i + 1), i + 1);
                Site.Sql("INSERT INTO T_WF_defparticipant (FActivityID, FParticipantType, FParticipantID) VALUES (@p0, 1, @p1)", activity, approvers[i]);
            }
            return process;
        }

        /// <summary>A form key of the process: the name stored in the business table's column.</summary>
        private static void Key(Guid process, string name, string field, string idField = null)
        {
            Site.Sql("INSERT INTO T_WF_defvariant (FVariantID, FProcessID, FName, FFieldName, FIDFieldName) VALUES (@p0, @p1, @p2, @p3, @p4)",
                Guid.NewGuid(), process, name, field, idField);
        }

        private static string Js(string page, string key)
        {
            return Regex.Match(page, "tmp\\[\"" + key + "\"\\] = \"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void HrAffairRecordsAreListedPerServiceSwitchedByTheDropDownAndFiltered()
        {
            string hr = Site.CreateUser("pw"), approver = Site.CreateUser("pw"), worker = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            Grant(hr, "60036620-0F1B-4090-8112-47940DF3052D");
            Guid hrEmp = Site.EmployeeOf(hr), position = Site.CreateOrg("华东制造有限公司", "人事专员");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", hrEmp, position);
            Guid process = Process(Service(Fire, "辞退员工审批", "Wf_biz_FireInfo"), "辞退审批流程", hrEmp, Site.EmployeeOf(approver));
            Key(process, "辞退对象", "EmName", "EmID");
            Key(process, "辞退类别", "FireType");
            Key(process, "辞退原因", "Reason");
            Key(process, "同步工资生效日期", "SynPaDate");
            Guid[] ids = new Guid[2];
            string[] names = { worker, other };
            for (int i = 0; i < 2; i++)
            {
                ProcessInstance pi = ProcessFactory.Instance.GetProcess(process).CreateProcessInstance(Employee.GetEmployee(hrEmp), Employee.GetEmployee(Site.EmployeeOf(names[i])));
                pi.Start();
                ids[i] = pi.Id;
                Site.Sql("INSERT INTO Wf_biz_FireInfo (ID, ProcessInstanceID, EmID, EmName, FireType, Reason, SynPaDate) VALUES (@p0, @p1, @p2, @p3, '违纪辞退', @p4, '2024-07-01')",
                    Guid.NewGuid(), pi.Id, Site.EmployeeOf(names[i]), names[i], i == 0 ? "多次旷工" : "严重失职");
            }
            Site.Sql("UPDATE Wf_ProcessInstances SET State = 5 WHERE ID = @p0", ids[1]);

            using (Site site = LoggedIn(hr))
            {
                HttpResponseMessage refused = site.Get("/WorkflowExcute/ProcessInstanceMain.aspx");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());
                Assert.DoesNotContain("ErrorInfoNoBanner", site.GetText("/WorkflowExcute/BizMainInfoList.aspx"));

                string vacation = site.GetText("/WorkflowExcute/VacationInfoList.aspx");
                Assert.Contains("员工请假审批", vacation);
                string fire = Site.Text(site.PostBack("/WorkflowExcute/VacationInfoList.aspx", vacation,
                    new Dictionary<string, string> { { "ddlServcieList", Fire }, { "__EVENTTARGET", "ddlServcieList" } }));
                Assert.Contains(worker, fire);
                Assert.Contains("多次旷工", fire);
                Assert.Contains("<b>" + approver + "</b>", fire);
                Assert.Contains("审批中", fire);
                Assert.Contains("严重失职", fire);

                string filter = site.GetText("/WorkflowExcute/ProcessInstanceFilter.aspx");
                string chosen = Site.Text(site.PostBack("/WorkflowExcute/ProcessInstanceFilter.aspx", filter, new Dictionary<string, string>
                {
                    { "ddlServcieType", Fire }, { "ddlResult", "审批中" }, { "ddlObjectType", "employee" }, { "hdObjectID", hrEmp.ToString() }, { "imgBtnSure", "确定" }
                }));
                HttpResponseMessage invalid = site.PostBack("/WorkflowExcute/ProcessInstanceFilter.aspx", filter,
                    new Dictionary<string, string> { { "ddlServcieType", "" }, { "imgBtnSure", "确定" } });
                Assert.Contains("ErrHandle/HumanSystemError.aspx", invalid.Headers.Location.ToString());
                string sql = Js(chosen, "sqlstring");
                Assert.Contains("Wf_ProcessInstances.State = 1", sql);
                string list = site.GetText("/WorkflowExcute/FireInfoList.aspx");
                string filtered = Site.Text(site.PostBack("/WorkflowExcute/FireInfoList.aspx", list, new Dictionary<string, string> { { "hdFilter", sql } }));
                Assert.Contains("多次旷工", filtered);
                Assert.DoesNotContain("严重失职", filtered);
            }
        }

        /// <summary>A recruitment interview process with one activity per round, each done by the interviewer its variable holds.</summary>
        private static Guid RecruitProcess(int level)
        {
            Guid process = Guid.NewGuid();
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName, FRecruitLevel) VALUES (@p0, @p1, @p2)", process, "面试流程" + process, level);
            for (int i = 1; i <= level; i++)
            {
                Guid variant = Guid.NewGuid(), activity = Guid.NewGuid();
                Site.Sql("INSERT INTO T_WF_defvariant (FVariantID, FProcessID, FName) VALUES (@p0, @p1, @p2)", variant, process, "@@第 " + i + " 面试人");
                Site.Sql("INSERT INTO T_WF_defactivity (FActivityID, FProcessID, FName, FSeq, FFinishMode) VALUES (@p0, @p1, @p2, @p3, 0)", activity, process, "第" + i + "轮面试", i);
                Site.Sql("INSERT INTO T_WF_defparticipant (FActivityID, FParticipantType, FParticipantID) VALUES (@p0, 4, @p1)", activity, variant);
            }
            return process;
        }

        private static Guid Applicant(string name)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO RC_Applicant (ID, Name) VALUES (@p0, @p1)", id, name);
            return id;
        }

        /// <summary>The link of the interviewer's open interview task, as a path of the site.</summary>
        private static string TaskLink(string account)
        {
            string body = (string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 1", UserOf(account));
            return WebUtility.HtmlDecode(Regex.Match(body, "href=\"\\.\\.([^\"]+)\"").Groups[1].Value);
        }

        private static string Save(Site site, string path, string page, bool goOn, string grade)
        {
            Dictionary<string, string> form = new Dictionary<string, string>
            {
                { "txtExamScore", grade }, { "rbnValue", "2" }, { "txtComment", "表达清楚" }, { "__EVENTTARGET", "lknSave" }
            };
            if (goOn)
            {
                form["ckContinue"] = "on";
            }
            HttpResponseMessage response = site.PostBack(path, page, form);
            return response.StatusCode == HttpStatusCode.Found ? response.Headers.Location.ToString() : Site.Text(response);
        }

        [Fact]
        public void InterviewersEnterResultsInTurnAndTheLastMarksTheApplicantHireable()
        {
            string hr = Site.CreateUser("pw"), first = Site.CreateUser("pw"), second = Site.CreateUser("pw");
            RecruitProcess(2);
            Guid applicant = Applicant("应聘人" + first + "&Co");
            using (Site site = LoggedIn(hr))
            {
                string started = site.GetText("/WorkflowExecute/RecruitProcessStart.aspx?ApplicantId=" + applicant + "&InterviewPersonIds="
                    + Site.EmployeeOf(first) + "," + Site.EmployeeOf(second) + "&Level=2&CompanyCode=01");
                Assert.Contains("rtnValue = true; window.close();", started);
            }
            Assert.Equal(6, Site.Sql("SELECT ConfirmStatus FROM RC_Interview WHERE ApplicantID = @p0", applicant));
            Assert.Equal("请填写应聘人" + first + "&amp;Co的面试结果！", Site.Sql("SELECT Subject FROM MS_Message WHERE RecieverID = @p0", UserOf(first)));
            Assert.Contains("应聘人" + first + "&amp;Co的面试结果", (string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0", UserOf(first)));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE RecieverID = @p0", UserOf(second)));

            string link = TaskLink(first);
            Assert.Contains("/WorkflowExecute/RecruitProcessForm.aspx?ProcessInstanceId=", link);
            using (Site site = LoggedIn(first))
            {
                string form = site.GetText(link);
                Assert.Contains("txtExamScore", form);
                Assert.EndsWith("RecruitProcessForm_Finish.aspx", Save(site, link, form, true, "85"));
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE RecieverID = @p0", UserOf(first)));
            Assert.Equal("85", Site.Sql("SELECT ExamGrade FROM RC_Interview WHERE ApplicantID = @p0", applicant));
            Assert.Equal(2, Site.Sql("SELECT s.ResultValue FROM RC_InterviewScore s JOIN RC_Interview i ON i.ID = s.InterviewID WHERE i.ApplicantID = @p0", applicant));

            link = TaskLink(second);
            Assert.Contains("应聘人" + first + "&amp;Co的面试结果", (string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0", UserOf(second)));
            Assert.DoesNotContain("IsFirstStep", link);
            using (Site site = LoggedIn(second))
            {
                string form = site.GetText(link);
                string grade = Regex.Match(form, "<input[^>]*name=\"txtExamScore\"[^>]*>").Value;
                Assert.Contains("value=\"85\"", grade);
                Assert.Contains("readonly", grade);
                Assert.Contains("aspNetDisable", Regex.Match(form, "<a[^>]*id=\"lbnCanBeHire\"[^>]*>").Value);
                string done = Save(site, link, form, true, "");
                Assert.Contains("面试流程处理完毕", done);
                Assert.Equal(5, Site.Sql("SELECT p.State FROM Wf_ProcessInstances p JOIN RC_Interview i ON i.ProcessInstanceID = p.ID WHERE i.ApplicantID = @p0", applicant));
                string hired = Site.Text(site.PostBack(link, done, new Dictionary<string, string> { { "__EVENTTARGET", "lbnCanBeHire" } }));
                Assert.Contains("处理完毕", hired);
                Assert.Contains("该任务已经处理完毕", site.GetText(link));
            }
            Assert.Equal(1, Site.Sql("SELECT Status FROM RC_Applicant WHERE ID = @p0", applicant));
            Assert.Equal(1, Site.Sql("SELECT Result FROM RC_Interview WHERE ApplicantID = @p0", applicant));
        }

        [Fact]
        public void AnInterviewerWhoStopsTheInterviewRejectsTheApplicantAndAMissingProcessIsAnError()
        {
            string hr = Site.CreateUser("pw"), first = Site.CreateUser("pw"), second = Site.CreateUser("pw");
            RecruitProcess(1);
            Guid applicant = Applicant("应聘人" + first);
            using (Site site = LoggedIn(hr))
            {
                site.GetText("/WorkflowExecute/RecruitProcessStart.aspx?ApplicantId=" + applicant + "&InterviewPersonIds=" + Site.EmployeeOf(first) + "&Level=1&CompanyCode=01");
                HttpResponseMessage missing = site.Get("/WorkflowExecute/RecruitProcessStart.aspx?ApplicantId=" + applicant + "&InterviewPersonIds=" + Site.EmployeeOf(first) + "&Level=9&CompanyCode=01");
                Assert.NotEqual(HttpStatusCode.OK, missing.StatusCode);
            }
            string link = TaskLink(first);
            using (Site site = LoggedIn(first))
            {
                string form = site.GetText(link);
                Assert.Contains("处理完毕", Save(site, link, form, false, "60"));
            }
            Assert.Equal(2, Site.Sql("SELECT Status FROM RC_Applicant WHERE ID = @p0", applicant));
            Assert.Equal(2, Site.Sql("SELECT Result FROM RC_Interview WHERE ApplicantID = @p0", applicant));
            Assert.Equal(5, Site.Sql("SELECT p.State FROM Wf_ProcessInstances p JOIN RC_Interview i ON i.ProcessInstanceID = p.ID WHERE i.ApplicantID = @p0", applicant));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE RecieverID = @p0", UserOf(second)));
        }

        /// <summary>Runs what follows as the user, the way a page of the site runs it.</summary>
        private static void ActAs(string account)
        {
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://127.0.0.1/", ""),
                new System.Web.HttpResponse(new System.IO.StringWriter()));
            System.Web.HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(account), new string[0]);
        }

        private static string Query(string url, string name)
        {
            return Regex.Match(url, "[?&]" + name + "=([^&\"]+)").Groups[1].Value;
        }

        private const string RecruitPlanService = "063CC463-F5B4-4865-ADD7-963206A57EE8";
        private const string Form = "../RecruitManage/RecruitPlanApprove.aspx";

        private class PlanApproval
        {
            public string Hr = Site.CreateUser("pw"), First = Site.CreateUser("pw"), Second = Site.CreateUser("pw");
            public Guid Plan = Guid.NewGuid(), Process;

            public PlanApproval()
            {
                Process = Process(Service(RecruitPlanService, "招聘计划审批", null), "招聘计划审批流程", Site.EmployeeOf(Hr), Site.EmployeeOf(First), Site.EmployeeOf(Second));
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(Hr), Site.CreateOrg("华南招聘中心", "招聘主管"));
                Site.Sql("INSERT INTO RC_RecruitPlan (ID, Name, BeginDate, EndDate, Budget) VALUES (@p0, @p1, '2025-03-01', '2025-06-30', 50000)", Plan, "校园招聘" + Hr);
            }

            public ProcessInstance Start()
            {
                ActAs(Hr);
                return WorkflowWebUtils.StartProcess(RecruitPlanService, Employee.GetEmployee(Site.EmployeeOf(Hr)), DateTime.Now, Plan, "招聘计划审批", Form);
            }

            /// <summary>The approver decides on his open task (0 agree, 1 send back, 2 refuse); returns the task's link.</summary>
            public string Decide(string approver, string feedback, int agree)
            {
                string url = (string)Site.Sql("SELECT UrlPath FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 1 AND IsDeal = 0", UserOf(approver));
                ActAs(approver);
                WorkflowWebUtils.Trans(new Guid(Query(url, "ActivityInstanceId")), new Guid(Query(url, "MainDataId")), Plan, "招聘计划审批", Form, feedback, agree);
                return url;
            }
        }

        [Fact]
        public void RecruitmentApprovalsStartPassFromApproverToApproverAndCompleteThePlan()
        {
            PlanApproval a = new PlanApproval();
            ProcessInstance pi = a.Start();
            Assert.Equal(1, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            string first = a.Decide(a.First, "同意", 0);
            Assert.StartsWith(Form + "?dataID=" + a.Plan + "&MainDataId=", first);
            Assert.True(WorkflowWebUtils.IsDealed(new Guid(Query(first, "ActivityInstanceId")), new Guid(Query(first, "MainDataId"))));
            Assert.Equal((short)1, Site.Sql("SELECT IsDeal FROM MS_Message WHERE RecieverID = @p0", UserOf(a.First)));
            a.Decide(a.Second, "同意招聘", 0);

            Assert.Equal(5, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            Assert.Equal(2, Site.Sql("SELECT Status FROM RC_RecruitPlan WHERE ID = @p0", a.Plan));
            Assert.NotNull(Site.Sql("SELECT ApproveDate FROM RC_RecruitPlan WHERE ID = @p0", a.Plan));
            Assert.Equal(2, Site.Sql("SELECT Status FROM Wf_ServiceData WHERE ProcessInstanceID = @p0", pi.Id));
            Assert.Equal("招聘计划：校园招聘" + a.Hr + "审批已经通过", Site.Sql("SELECT Subject FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 0", UserOf(a.Hr)));

            Grant(a.Hr, "03cdd5bc-cc98-4eef-a5c6-6ebff567fb39");
            using (Site site = LoggedIn(a.Hr))
            {
                Assert.Contains("RecruitHumanPlanInfoList.aspx", site.GetText("/WorkflowExcute/RecruitMainInfo.aspx"));
                string list = site.GetText("/WorkflowExcute/RecruitPlanInfoList.aspx");
                Assert.Contains("校园招聘" + a.Hr, list);
                Assert.Contains("2025-03-01 - 2025-06-30", list);
                Assert.Contains("同意", list);
            }
            using (Site site = LoggedIn(a.First))
            {
                HttpResponseMessage refused = site.Get("/WorkflowExcute/RecruitMainInfo.aspx");
                Assert.Contains("ErrorInfoNoBanner.aspx", refused.Headers.Location.ToString());
            }
        }

        [Fact]
        public void RefusedOrSentBackApprovalsBreakThePlanAndTellTheApplicantAndTheReceivers()
        {
            PlanApproval refused = new PlanApproval();
            string watcher = Site.CreateUser("pw");
            Site.Sql("INSERT INTO Wf_ProcessOverReceivers (ProcessID, Conditions, EmID) VALUES (@p0, 2, @p1), (@p0, 0, NULL)", refused.Process, Site.EmployeeOf(watcher));
            Site.Sql("UPDATE RC_RecruitPlan SET Status = 1 WHERE ID = @p0", refused.Plan);
            ProcessInstance pi = refused.Start();
            refused.Decide(refused.First, "预算超标", 2);
            Assert.Equal(4, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            Assert.Equal(0, Site.Sql("SELECT Status FROM RC_RecruitPlan WHERE ID = @p0", refused.Plan));
            Assert.Contains("预算超标", (string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0", UserOf(watcher)));
            Assert.Equal(refused.First + "审批未通过！", Site.Sql("SELECT Subject FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 0", UserOf(refused.Hr)).ToString().Substring(("招聘计划：校园招聘" + refused.Hr + " ").Length));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM MS_Message WHERE RecieverID = @p0", UserOf(refused.Second)));

            PlanApproval sentBack = new PlanApproval();
            pi = sentBack.Start();
            sentBack.Decide(sentBack.First, "请补充预算", 1);
            Assert.Equal(4, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            Assert.Contains("请补充预算", (string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 0", UserOf(sentBack.Hr)));

            Site.Sql("INSERT INTO HM_Employees (EM_ID, Name) VALUES (@p0, '无账号的经理')", Guid.NewGuid());
            PlanApproval nobody = new PlanApproval();
            Site.Sql("UPDATE T_WF_defparticipant SET FParticipantID = (SELECT EM_ID FROM HM_Employees WHERE Name = '无账号的经理' LIMIT 1)"
                + " WHERE FActivityID::text IN (SELECT FActivityID FROM T_WF_defactivity WHERE FProcessID = @p0)", nobody.Process.ToString());
            Assert.Equal("某一个节点没有处理人，流程无法启动！", Assert.Throws<Exception>(() => nobody.Start()).Message);
        }

        /// <summary>Gives the user's employee a primary position in a new company; returns the department's code.</summary>
        private static string Place(string account, string company)
        {
            Guid position = Site.CreateOrg(company, "专员");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(account), position);
            return (string)Site.Sql("SELECT u.Code FROM ORG_Position p JOIN ORG_Unit u ON u.ID = p.UnitID WHERE p.ID = @p0", position);
        }

        [Fact]
        public void TrainingApprovalsCopyTheActivityAndWriteTrainingNotesWhenItPasses()
        {
            string hr = Site.CreateUser("pw"), approver = Site.CreateUser("pw"), trainee = Site.CreateUser("pw");
            Place(hr, "西南培训中心");
            Guid service = Service("1C879F98-047A-4F52-9169-A2735DDE5EE6", "培训计划审批", null);
            Process(service, "培训活动审批流程", Site.EmployeeOf(hr), Site.EmployeeOf(approver));
            Guid plan = Guid.NewGuid(), planClass = Guid.NewGuid();
            string name = "安全生产培训" + hr;
            Site.Sql("INSERT INTO TR_Plan (ID, Name, BeginDate, EndDate, Budget) VALUES (@p0, @p1, '2025-04-01', '2025-04-03', 8000)", plan, name);
            Site.Sql("INSERT INTO TR_PlanClass (ID, PlanID, ClassID, PlanStartDate, PlanEndDate, ClassCharacter, TrainCharacter) VALUES (@p0, @p1, @p2, '2025-04-01', '2025-04-03', '内训', '必修')",
                planClass, plan, Guid.NewGuid());
            Site.Sql("INSERT INTO TR_ClassParticipator (ActivityClassID, EmployeeID) VALUES (@p0, @p1)", planClass, Site.EmployeeOf(trainee));

            ActAs(hr);
            ProcessInstance pi = WorkflowWebUtils.StartProcess_RC("培训计划审批", Employee.GetEmployee(Site.EmployeeOf(hr)), DateTime.Now, "TR_Plan", plan, "请审批培训活动", "../Train/ActivityApprove.aspx", "&From=list");
            Guid copy = (Guid)Site.Sql("SELECT DataID FROM Wf_ServiceData WHERE ProcessInstanceID = @p0", pi.Id);
            Assert.NotEqual(plan, copy);
            Assert.Equal(name, Site.Sql("SELECT Name FROM TR_Plan WHERE ID = @p0", copy));
            string body = WebUtility.HtmlDecode((string)Site.Sql("SELECT Body FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 0", UserOf(approver)));
            Assert.Contains("../Train/ActivityApprove.aspx?RowId=" + copy, body);
            Assert.Contains("&From=list", body);

            Grant(hr, "2DA8B8B1-B8C4-40C6-83FB-051441C5992D");
            using (Site site = LoggedIn(hr))
            {
                Assert.Contains("TrainLayoutInfoList.aspx", site.GetText("/WorkflowExcute/TrainMainInfoList.aspx"));
                string list = site.GetText("/WorkflowExcute/TrainPlanInfoList.aspx");
                Assert.Contains(name, list);
                Assert.Contains("8000", list);
                Assert.Contains("审批中", list);
            }

            ActAs(approver);
            WorkflowWebUtils.Trans(new Guid(Query(body, "ActivityInstanceId")), new Guid(Query(body, "MainDataId")), plan, "培训活动", "../Train/ActivityApprove.aspx", "同意", 0);
            Assert.Equal(5, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0", pi.Id));
            Assert.Equal(2, Site.Sql("SELECT RunStatus FROM TR_Plan WHERE ID = @p0", plan));
            Assert.Equal(new DateTime(2025, 4, 1), Site.Sql("SELECT StartDate FROM TR_EmpTrainNote WHERE EmployeeID = @p0 AND ActivityID = @p1 AND ClassType = '内训'", Site.EmployeeOf(trainee), plan));
            Assert.Equal("培训活动审批已经通过！", Site.Sql("SELECT Subject FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 0", UserOf(hr)));
        }

        [Fact]
        public void HrPlanApprovalTasksTheApproverAndAProcessWithoutApproversCallsBackAtOnce()
        {
            string hr = Site.CreateUser("pw"), approver = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            string code = Place(hr, "东北分公司");
            Guid service = Service("B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48", "人力规划审批", null);
            Process(service, "人力规划审批流程", Site.EmployeeOf(hr), Site.EmployeeOf(approver));
            Process(service, "人力规划备案", Site.EmployeeOf(other));
            List<string> calls = new List<string>();

            ActAs(hr);
            Assert.Equal("该业务未设置流程！", Assert.Throws<WorkflowException>(() => WorkflowWebUtils.StartHrPlanProcess(service.ToString(), null, code, null)).Message);
            ProcessInstance pi = WorkflowWebUtils.StartHrPlanProcess(service.ToString(), Employee.GetEmployee(Site.EmployeeOf(hr)), code, delegate (string unit, Guid user) { calls.Add(unit + "/" + user); });
            Assert.Empty(calls);
            Assert.Equal("请审批[人事部]的年度人力规划！", Site.Sql("SELECT Subject FROM MS_Message WHERE RecieverID = @p0 AND MsgType = 1", UserOf(approver)));
            Assert.Equal("OrganizationalManage/PositionPlanManage.aspx?UnitCode=" + code + "&ProcessInstanceId=" + pi.Id + "&InitiatorId=" + UserOf(hr),
                Site.Sql("SELECT UrlPath FROM MS_Message WHERE RecieverID = @p0", UserOf(approver)));

            ActAs(other);
            pi = WorkflowWebUtils.StartHrPlanProcess(service.ToString(), Employee.GetEmployee(Site.EmployeeOf(other)), code, delegate (string unit, Guid user) { calls.Add(unit + "/" + user); });
            Assert.True(pi.IsCompleted);
            Assert.Equal(new[] { code + "/" + UserOf(other) }, calls);
        }

        [Fact]
        public void CustomBusinessRecordsAreListedForTheChosenServiceToThoseWithTheRight()
        {
            string hr = Site.CreateUser("pw"), approver = Site.CreateUser("pw");
            Place(hr, "华中商贸有限公司");
            Guid service = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Services (ID, Name, FTopClassID, IsBuildIn) VALUES (@p0, @p1, 60, 0)", service, "出差申请" + hr);
            Guid process = Process(service, "出差审批流程", Site.EmployeeOf(hr), Site.EmployeeOf(approver));
            ProcessFactory.Instance.GetProcess(process).CreateProcessInstance(Employee.GetEmployee(Site.EmployeeOf(hr)), null).Start();
            Grant(hr, "02149009-7546-4DC5-873B-CFA9E2AADF5B");
            using (Site site = LoggedIn(hr))
            {
                string page = site.GetText("/WorkflowExcute/CustomBizInfoList.aspx");
                Assert.Contains("出差申请" + hr, page);
                Assert.DoesNotContain("dgItemList", page);
                string list = Site.Text(site.PostBack("/WorkflowExcute/CustomBizInfoList.aspx", page,
                    new Dictionary<string, string> { { "ddlServcieList", service.ToString() }, { "__EVENTTARGET", "ddlServcieList" } }));
                Assert.Contains("<td>" + hr + "</td>", list);
                Assert.Contains("<td>专员</td>", list);
                Assert.Contains("<b>" + approver + "</b>", list);
                Assert.Contains("审批中", site.GetText("/WorkflowExcute/CustomBizInfoList.aspx?ServiceID=" + service));

                string filter = site.GetText("/MessageCenter/ProcessInstanceFilter.aspx");
                Assert.Contains("--出差申请" + hr, filter);
                string chosen = Site.Text(site.PostBack("/MessageCenter/ProcessInstanceFilter.aspx", filter, new Dictionary<string, string>
                {
                    { "ddlServcieType", service.ToString() }, { "ddlResult", "同意" }, { "hdDate", "2025-01-01" }, { "hdDate1", "x\"</script>" }, { "imgBtnSure", "确定" }
                }));
                Assert.Equal(service.ToString(), Js(chosen, "serviceid"));
                Assert.Equal("同意", Js(chosen, "status"));
                Assert.Equal("x\\\"\\u003c/script\\u003e", Regex.Match(chosen, "tmp\\[\"end_date\"\\] = \"(.*)\";").Groups[1].Value);
            }
            using (Site site = LoggedIn(approver))
            {
                Assert.Contains("ErrorInfoNoBanner.aspx", site.Get("/WorkflowExcute/CustomBizInfoList.aspx").Headers.Location.ToString());
                Assert.Contains("ErrorInfoNoBanner.aspx", site.GetText("/WorkflowExcute/BizMainInfoList.aspx"));
            }
        }

        /// <summary>Calls a method of the HR-affairs batch service over SOAP; returns the answer.</summary>
        private static string Soap(string method, string parameters)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            using (HttpClient client = new HttpClient())
            {
                StringContent content = new StringContent(envelope, System.Text.Encoding.UTF8, "text/xml");
                content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
                return Site.Text(client.PostAsync(Site.BaseUrl + "/WebServices/HumanOperationService.asmx", content).Result);
            }
        }

        private static string Caller(string account)
        {
            return "<language>zh-CHS</language><conString>" + WebUtility.HtmlEncode(Site.ConnectionString) + "</conString><userIDStr>" + account + "</userIDStr>";
        }

        private static string Affair(string account, DataTable rows, int type)
        {
            DataSet set = new DataSet("Affairs");
            set.Tables.Add(rows);
            System.IO.StringWriter diffgram = new System.IO.StringWriter();
            set.WriteXml(diffgram, XmlWriteMode.DiffGram);
            string schema = Regex.Replace(set.GetXmlSchema(), "^<\\?xml[^>]*>", "");
            return Soap("SubmitAffair", Caller(account) + "<redeploySet>" + schema + diffgram.ToString().Replace("<Affairs>", "<Affairs xmlns=\"\">") + "</redeploySet><humanAfairType>" + type
                + "</humanAfairType><paBatchID>" + Guid.NewGuid() + "</paBatchID><ip>127.0.0.1</ip><machineName>hr-pc</machineName>");
        }

        [Fact]
        public void TheBatchServiceSubmitsDismissalsAndRefusesFullPositionsAndStoppedUsers()
        {
            string hr = Site.CreateUser("pw"), approver = Site.CreateUser("pw"), worker = Site.CreateUser("pw"), stopped = Site.CreateUser("pw", 0, true);
            Guid fire = Service(Fire, "辞退员工审批", "Wf_biz_FireInfo");
            string[][] fields = { new[] { "辞退对象", "EmName", "EmID" }, new[] { "辞退类别", "FireType", "FireTypeID" }, new[] { "辞退日期", "FireDate", null },
                new[] { "辞退通知日期", "NoticeDate", null }, new[] { "辞退原因", "Reason", "ReasonID" }, new[] { "部门", "DeptName", "DeptID" } };
            foreach (string[] f in fields)
            {
                Site.Sql("INSERT INTO HRMS_ServiceBizFields (ServiceID, Name, FieldName, IDFieldName) SELECT @p0, @p1, @p2, @p3"
                    + " WHERE NOT EXISTS (SELECT 1 FROM HRMS_ServiceBizFields WHERE ServiceID = @p0 AND Name = @p1)", fire, f[0], f[1], f[2]);
            }
            Guid process = Process(fire, "辞退审批流程", Site.EmployeeOf(hr), Site.EmployeeOf(approver));
            Assert.Contains("<IsNeedUpdateWorkflowResult>true</IsNeedUpdateWorkflowResult>", Soap("IsNeedUpdateWorkflow", Caller(hr)));

            DataTable rows = new DataTable("Fire");
            foreach (string column in new[] { "FireDate", "FireReason", "FireReasonID", "FireDepartment", "FireDepartmentID", "Remark", "FireTypeName", "FireTypeID",
                "FireEmpName", "FireEmpID", "OldPositionName", "OldPositionID", "OldDepartmentName", "OldDepartmentID", "OldSpeciality", "OldSpecialityID", "PAEffectiveDate" })
            {
                rows.Columns.Add(column);
            }
            Guid dept = Guid.NewGuid();
            rows.Rows.Add("2025-08-01", "连续旷工", null, null, null, null, "违纪辞退", "T1", worker, Site.EmployeeOf(worker).ToString(), "操作工", "", "生产部", dept.ToString(), "", "", "2025-08-01");
            string answer = Affair(hr, rows, 3);
            Assert.DoesNotContain("diffgr:hasErrors", answer);
            Assert.Equal(1, Site.Sql("SELECT FPublished FROM T_WF_defprocess WHERE FProcessID = @p0", process) is short p ? p : -1);
            Guid pi = (Guid)Site.Sql("SELECT ProcessInstanceID FROM Wf_biz_FireInfo WHERE EmID = @p0 AND EmName = @p1 AND FireType = '违纪辞退' AND Reason = '连续旷工'"
                + " AND DeptID = @p2 AND FireDate = '2025-08-01' AND NoticeDate IS NOT NULL", Site.EmployeeOf(worker), worker, dept.ToString());
            Assert.Equal(1, Site.Sql("SELECT State FROM Wf_ProcessInstances WHERE ID = @p0 AND DefinitionID = @p1 AND FProcessEmpID = @p2", pi, process, Site.EmployeeOf(worker)));
            Assert.StartsWith("MessageCenter/WorkflowForm.aspx?ActivityInstanceId=", (string)Site.Sql("SELECT UrlPath FROM MS_Message WHERE RecieverID = @p0", UserOf(approver)));

            Process(Service("B313C077-9F2E-4229-A385-88F26E8A8383", "内部异动审批", "Wf_biz_RedployInfo"), "异动审批流程", Site.EmployeeOf(hr), Site.EmployeeOf(approver));
            Guid full = Site.CreateOrg("西北物流有限公司", "司机");
            Site.Sql("UPDATE ORG_Position SET Number_ = 1 WHERE ID = @p0", full);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(approver), full);
            DataTable moves = new DataTable("Redeploy");
            moves.Columns.Add("NewPositionID");
            moves.Columns.Add("EM_ID");
            moves.Rows.Add(full.ToString(), Site.EmployeeOf(worker).ToString());
            Assert.Contains("异动到的职位没有空缺编制.", Affair(hr, moves, 1));

            string refused = Soap("IsNeedUpdateWorkflow", Caller(stopped));
            Assert.Contains("当前用户已经被停用，不能再执行业务操作!", refused);
            Assert.DoesNotContain("IsNeedUpdateWorkflowResult", refused);
        }
    }
}
