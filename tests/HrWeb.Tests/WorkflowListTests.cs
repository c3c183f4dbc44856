using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Approval records, the search of process instances with its employee lookup, and the workflow-mode
    /// choice.
    /// </summary>
    public class WorkflowListTests
    {
        private const string Fire = "E0C8A753-D8E6-4224-AF80-9751D09A2120";

        private static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        }

        /// <summary>A unit with the given code in the lookups' framework and a position in it; returns the position.</summary>
        private static Guid Position(string code, string name)
        {
            Guid unit = Site.CreateUnit(Site.LookupFramework(), null, code, "部门" + code, 4), position = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Code, Name, IsPrincipal) VALUES (@p0, @p1, '0001', @p2, 1)", position, unit, name);
            return position;
        }

        /// <summary>A submitted instance of a new process of the service, started by the employee.</summary>
        private static Guid Instance(string service, string processName, Guid initiator)
        {
            Guid process = Guid.NewGuid(), instance = Guid.NewGuid();
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName, FServiceID) VALUES (@p0, @p1, @p2)", process, processName, new Guid(service));
            Site.Sql("INSERT INTO Wf_ProcessInstances (ID, DefinitionID, InitiatorEmID, State) VALUES (@p0, @p1, @p2, 1)", instance, process, initiator);
            return instance;
        }

        [Fact]
        public void ApprovalRecordsShowThePositionOfTheBusinessRow()
        {
            string u = Tag(), hr = Site.CreateUser("pw");
            Guid hrEmp = Site.EmployeeOf(hr);
            Site.GrantRanges(hr, null);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", hrEmp, Site.CreateOrg("公司" + u, "人事专员" + u));
            Site.Sql("INSERT INTO HRMS_Services (ID, Name, BizTable) VALUES (@p0, '辞退员工审批', 'Wf_biz_FireInfo') ON CONFLICT DO NOTHING", new Guid(Fire));
            Guid instance = Instance(Fire, "辞退审批流程", hrEmp);
            Site.Sql("INSERT INTO T_WF_defvariant (FVariantID, FProcessID, FName, FFieldName) SELECT @p0, DefinitionID, '职位', 'PositionName' FROM Wf_ProcessInstances WHERE ID = @p1",
                Guid.NewGuid(), instance);
            Site.Sql("INSERT INTO Wf_biz_FireInfo (ID, ProcessInstanceID, EmName, PositionName) VALUES (@p0, @p1, @p2, @p3)", Guid.NewGuid(), instance, "被辞退者" + u, "车间主任" + u);

            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                string list = site.GetText("/WorkflowExcute/FireInfoList.aspx");
                Assert.Contains("<td>车间主任" + u + "</td>", list);
                Assert.DoesNotContain("人事专员" + u, list);
            }
        }

        [Fact]
        public void ProcessInstancesAreSearchedByAnEmployeePickedInTheLookupOfTheUsersRange()
        {
            string u = Tag(), hr = Site.CreateUser("pw"), starter = Site.CreateUser("pw"), outsider = Site.CreateUser("pw");
            Site.GrantRanges(hr, "W" + u, Guid.NewGuid().ToString());
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1), (@p2, @p3, 1)",
                Site.EmployeeOf(starter), Position("W" + u, "文员"), Site.EmployeeOf(outsider), Position("X" + u, "文员"));
            Instance(Fire, "离职流程" + u, Site.EmployeeOf(starter));

            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                string form = site.GetText("/WorkflowExcute/ProcessInstanceSearchForm.aspx");
                string range = Regex.Match(form, "id=\"RangesCode\" value=\"([^\"]*)\"").Groups[1].Value;
                Assert.Equal("W" + u, range);

                site.GetText("/Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=false&CustomRootItemData=" + range);
                string search = "/Public/F7Content.aspx?type=employee&searchType=exact&InParam=&displayField=&Field=HM_Employees.Name&Compare=exact&FieldValue=";
                Assert.Empty(Site.LookupKeys(site.LookupFrame(search + outsider, range)));
                string[] picked = Site.LookupKeys(site.LookupFrame(search + starter, range));
                Assert.Equal(new[] { Site.EmployeeOf(starter).ToString() }, picked);

                Assert.Contains("离职流程" + u, site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?StartActorId=" + picked[0]));
                Assert.DoesNotContain("离职流程" + u, site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?StartActorId=" + Site.EmployeeOf(hr)));
            }
        }

        [Fact]
        public void TheWorkflowModeFollowsTheCheckedChoiceOnEveryConfirmation()
        {
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                const string path = "/OutOfPositionManage/WorkFlowMode.aspx";
                Dictionary<string, string> workflow = new Dictionary<string, string> { { "mode", "rdbWorkflow" }, { "__EVENTTARGET", "lbChose" } };
                string chosen = Site.Text(site.PostBack(path, site.GetText(path), workflow));
                Assert.Contains("var IsWorkflow = 1;", chosen);
                string again = Site.Text(site.PostBack(path, chosen, workflow));
                Assert.Contains("var IsWorkflow = 1;", again);
                Assert.Contains("var IsWorkflow = 0;", Site.Text(site.PostBack(path, again,
                    new Dictionary<string, string> { { "mode", "rdbHuman" }, { "__EVENTTARGET", "lbChose" } })));
            }
        }
    }
}
