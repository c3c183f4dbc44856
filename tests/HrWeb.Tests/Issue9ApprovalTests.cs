using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Approval records (HR affairs, recruitment, training, custom business), the recruitment interview
    /// workflow, WorkflowWebUtils' starts and callbacks, and the HR-affairs batch service (issue 9).
    /// </summary>
    public class Issue9ApprovalTests
    {
        private class TestDbSetting : IDbSetting
        {
            public string ConnectionString
            {
                get { return Site.ConnectionString; }
            }
        }

        static Issue9ApprovalTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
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
            Site.Sql("INSERT INTO HRMS_Rights (ID, Name) VALUES (@p0, '审批记录') ON CONFLICT DO NOTHING", new Guid(right));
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
                string sql = Js(chosen, "sqlstring");
                Assert.Contains("Wf_ProcessInstances.State = 1", sql);
                string list = site.GetText("/WorkflowExcute/FireInfoList.aspx");
                string filtered = Site.Text(site.PostBack("/WorkflowExcute/FireInfoList.aspx", list, new Dictionary<string, string> { { "hdFilter", sql } }));
                Assert.Contains("多次旷工", filtered);
                Assert.DoesNotContain("严重失职", filtered);
            }
        }
    }
}
