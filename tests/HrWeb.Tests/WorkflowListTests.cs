/*
 * Integration tests that seed organisation, process and business rows straight into the database
 * through Site.Sql, then log in over HTTP with Site and check the HTML of list, search, lookup and
 * import pages. Position and Instance build the shared fixtures: a unit holding one principal
 * position in the fixed framework, and a fresh process definition with one instance at State 1.
 * LookupKeys replays the lookup frame's form post and reads back each table row's key attribute,
 * so a test picks an employee or position the way the browser would and then hands that key to the
 * next page. Tag gives each test a short random suffix, so rows left by other tests or earlier
 * runs cannot satisfy the assertions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Approval records and the search of process instances with its employee lookup, the workflow-mode
    /// choice, and the employee import's primary position picked in the position lookup.
    /// </summary>
    public class WorkflowListTests
    {
        /// <summary>
        /// Service ID, parsed into a Guid where used; the first test inserts it into HRMS_Services
        /// with ON CONFLICT DO NOTHING, so whichever test runs first creates it and reruns do not
        /// fail on the duplicate key.
        /// </summary>
        private const string Fire = "E0C8A753-D8E6-4224-AF80-9751D09A2120";

        /// <summary>The organisation framework of the lookups (F7Manager.FrameworkID).</summary>
        private static readonly Guid Framework = new Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");

        /// <summary>
        /// Six upper-case hex digits from a new Guid, for example "3F9A1C", appended to names and
        /// codes so that each run's rows are distinct.
        /// </summary>
        private static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        }

        /// <summary>A unit with the given code in the lookups' framework and a position in it; returns the position.</summary>
        private static Guid Position(string code, string name)
        {
            // Each call makes a new unit and a new position, so two calls with different codes
            // give two separate units; the unit's code also fills OrderCode (@p2 is used twice),
            // and the position's own code is always '0001' with IsPrincipal 1.
            Guid unit = Guid.NewGuid(), position = Guid.NewGuid();
            // ON CONFLICT (ID) DO NOTHING lets every call insert the shared framework without
            // failing once it exists.
            Site.Sql("INSERT INTO ORG_Framework (ID, Name) VALUES (@p0, '组织') ON CONFLICT (ID) DO NOTHING", Framework);
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, Code, OrderCode, Name, CategoryID) VALUES (@p0, @p1, @p2, @p2, @p3, 4)", unit, Framework, code, "部门" + code);
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Code, Name, IsPrincipal) VALUES (@p0, @p1, '0001', @p2, 1)", position, unit, name);
            return position;
        }

        /// <summary>A submitted instance of a new process of the service, started by the employee.</summary>
        private static Guid Instance(string service, string processName, Guid initiator)
        {
            // A new process definition per call, tied to the service through FServiceID, so the
            // process name a page shows belongs to this instance alone; the instance row is
            // inserted directly with State 1 instead of being started through the workflow engine.
            Guid process = Guid.NewGuid(), instance = Guid.NewGuid();
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName, FServiceID) VALUES (@p0, @p1, @p2)", process, processName, new Guid(service));
            Site.Sql("INSERT INTO Wf_ProcessInstances (ID, DefinitionID, InitiatorEmID, State) VALUES (@p0, @p1, @p2, 1)", instance, process, initiator);
            return instance;
        }

        /// <summary>Opens a frame of the lookup as F7Select.aspx does (a form post with the data range) and returns its rows' keys.</summary>
        private static string[] LookupKeys(Site site, string path, string range)
        {
            // PostBack gets an empty string as the previous page, so hdParam is the only form
            // field posted; the position test passes an empty range.
            string page = Site.Text(site.PostBack(path, string.Empty, new Dictionary<string, string> { { "hdParam", range } }));
            // Keys come back in page order from every <tr> that carries a key attribute; a page
            // without such rows gives an empty array, which the outsider check relies on.
            MatchCollection rows = Regex.Matches(page, "<tr[^>]* key=\"([^\"]*)\"");
            string[] keys = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                keys[i] = rows[i].Groups[1].Value;
            }
            return keys;
        }

        /// <summary>
        /// The initiator's own position name ('人事专员' + u) and the business row's PositionName share
        /// the same suffix, so the negative check proves the list column comes from Wf_biz_FireInfo
        /// and not from the initiator's position.
        /// </summary>
        [Fact]
        public void ApprovalRecordsShowThePositionOfTheBusinessRow()
        {
            string u = Tag(), hr = Site.CreateUser("pw");
            Guid group = Guid.NewGuid(), hrEmp = Site.EmployeeOf(hr);
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '人事专员')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES ((SELECT ID FROM HRMS_Users WHERE Account = @p0), @p1)", hr, group);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", hrEmp, Site.CreateOrg("公司" + u, "人事专员" + u));
            // The service ID is fixed, so the insert must tolerate an existing row.
            Site.Sql("INSERT INTO HRMS_Services (ID, Name, BizTable) VALUES (@p0, '辞退员工审批', 'Wf_biz_FireInfo') ON CONFLICT DO NOTHING", new Guid(Fire));
            Guid instance = Instance(Fire, "辞退审批流程", hrEmp);
            // The variable is inserted for the instance's own process, found through its
            // DefinitionID, and names the business column PositionName.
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

        /// <summary>
        /// The HR user's right group has one range, unit code 'W' + u; the starter sits in that
        /// unit and the outsider in 'X' + u. The form must pass that range to the lookup, the
        /// lookup must find only the starter, and the search list must filter by the picked
        /// StartActorId.
        /// </summary>
        [Fact]
        public void ProcessInstancesAreSearchedByAnEmployeePickedInTheLookupOfTheUsersRange()
        {
            string u = Tag(), hr = Site.CreateUser("pw"), starter = Site.CreateUser("pw"), outsider = Site.CreateUser("pw");
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '流程管理')", group);
            // A fresh PermissionID is enough here; the test only reads the range back from the
            // form's RangesCode field.
            Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group, Guid.NewGuid(), "W" + u);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES ((SELECT ID FROM HRMS_Users WHERE Account = @p0), @p1)", hr, group);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1), (@p2, @p3, 1)",
                Site.EmployeeOf(starter), Position("W" + u, "文员"), Site.EmployeeOf(outsider), Position("X" + u, "文员"));
            Instance(Fire, "离职流程" + u, Site.EmployeeOf(starter));

            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                string form = site.GetText("/WorkflowExcute/ProcessInstanceSearchForm.aspx");
                string range = Regex.Match(form, "id=\"RangesCode\" value=\"([^\"]*)\"").Groups[1].Value;
                Assert.Equal("W" + u, range);

                // The frameset is opened first, with the range as CustomRootItemData, as the
                // browser does before requesting content; its answer is not checked.
                site.GetText("/Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=false&CustomRootItemData=" + range);
                // An exact match on HM_Employees.Name with the account appended as FieldValue, so
                // the test relies on each created user's employee being named by its account.
                string search = "/Public/F7Content.aspx?type=employee&searchType=exact&InParam=&displayField=&Field=HM_Employees.Name&Compare=exact&FieldValue=";
                Assert.Empty(LookupKeys(site, search + outsider, range));
                string[] picked = LookupKeys(site, search + starter, range);
                Assert.Equal(new[] { Site.EmployeeOf(starter).ToString() }, picked);

                // The picked key finds the starter's process; searching by the HR user's own
                // employee must not.
                Assert.Contains("离职流程" + u, site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?StartActorId=" + picked[0]));
                Assert.DoesNotContain("离职流程" + u, site.GetText("/WorkflowExcute/ProcessInstanceSearchList.aspx?StartActorId=" + Site.EmployeeOf(hr)));
            }
        }

        /// <summary>
        /// Confirms the workflow choice twice, each time from the page the previous post returned,
        /// then switches to the human choice; IsWorkflow must read 1, 1 and then 0, so a repeated
        /// confirmation must not toggle the mode.
        /// </summary>
        [Fact]
        public void TheWorkflowModeFollowsTheCheckedChoiceOnEveryConfirmation()
        {
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                const string path = "/OutOfPositionManage/WorkFlowMode.aspx";
                Dictionary<string, string> workflow = new Dictionary<string, string> { { "mode", "rdbWorkflow" }, { "__EVENTTARGET", "lbChose" } };
                // Later posts reuse the previous answer as their page, so that page's hidden form
                // fields carry forward into the next post.
                string chosen = Site.Text(site.PostBack(path, site.GetText(path), workflow));
                Assert.Contains("var IsWorkflow = 1;", chosen);
                string again = Site.Text(site.PostBack(path, chosen, workflow));
                Assert.Contains("var IsWorkflow = 1;", again);
                Assert.Contains("var IsWorkflow = 0;", Site.Text(site.PostBack(path, again,
                    new Dictionary<string, string> { { "mode", "rdbHuman" }, { "__EVENTTARGET", "lbChose" } })));
            }
        }

        [Fact]
        public void AnImportedEmployeeGetsThePrimaryPositionPickedInThePositionLookup()
        {
            string u = Tag();
            Guid emp = Guid.NewGuid(), position = Position("Y" + u, "出纳" + u);
            // An employee with an empty Code and no position row, which the import page must list
            // by name.
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, '', @p1)", emp, "王五" + u);

            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                const string path = "/DataImport/EmployeeDataImport.aspx";
                string page = site.GetText(path);
                Assert.Contains("<td>王五" + u + "</td>", page);

                site.GetText("/Public/F7Select.aspx?SelectType=position&AllowMultiSelect=false");
                // A fuzzy search on ORG_Position.Name for the unique name, with an empty range;
                // exactly one key, the created position, is expected.
                string[] picked = LookupKeys(site, "/Public/F7Content.aspx?type=position&searchType=fuzzy&InParam=&displayField=&Field=ORG_Position.Name&Compare=fuzzy&FieldValue=出纳" + u, "");
                Assert.Equal(new[] { position.ToString() }, picked);

                // psinfo holds four comma-separated parts: the employee ID, the name, an empty
                // third part, and the picked position ID.
                string set = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                {
                    { "psinfo", emp + ",王五" + u + ",," + picked[0] }, { "__EVENTTARGET", "lbsubmit" }
                }));
                Assert.Contains("var message = '设职成功！'", set);
                // Once the position is set, the employee drops off the import list and the
                // database holds the position as the primary one.
                Assert.DoesNotContain("<td>王五" + u + "</td>", set);
                Assert.Equal(position, Site.Sql("SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @p0 AND IsPrimary = 1", emp));
            }
        }
    }
}
