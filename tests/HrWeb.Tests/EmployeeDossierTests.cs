using System;
using System.Net;
using System.Net.Http;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// The employee dossier (Report/EmpBaseInfo.aspx and its tabs, the read-only forms), today's
    /// birthdays as XML, and the ledger page setup with its column schemes.
    /// </summary>
    public class EmployeeDossierTests
    {
        private const string BaseTable = "F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F";
        private const string AddInfoTable = "66BB2DD9-05EA-4E0D-9592-11FC78D99F77";
        private const string ContractTable = "95526CA7-4FDB-4584-9138-BC7715938274";
        private const string SkillTable = "5A1D2C3B-0000-4000-8000-00000000A001";
        private const string SexTable = "5A1D2C3B-0000-4000-8000-00000000A002";
        private const string WorkHistory = "DE2090CE-1024-4876-A70E-5E78B79B882F";

        /// <summary>The information tables and fields of the catalogue the dossier shows.</summary>
        private static void SeedCatalogue()
        {
            if ((long)Site.Sql("SELECT count(*) FROM HRMS_Tables WHERE ID = @p0", new Guid(SkillTable)) > 0)
            {
                return;
            }
            Site.Sql(@"INSERT INTO HRMS_Tables (ID, Name, sys_table_name, Category) VALUES
                (@p3, '职员技能', 'HM_EM_SkillInfo', 'Human.Employee'),
                (@p4, '性别', 'HM_EM_Sex_Code', 'Code')",
                new Guid(BaseTable), new Guid(AddInfoTable), new Guid(ContractTable), new Guid(SkillTable), new Guid(SexTable));
            Guid sexId = new Guid("5A1D2C3B-0000-4000-8000-00000000B001"), sexName = new Guid("5A1D2C3B-0000-4000-8000-00000000B002");
            Site.Sql(@"INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType, RefFieldID, RefShowFieldID, InputType, Category, Sequence_) VALUES
                (@p5, @p4, 'ID', 'ID', 'int', NULL, NULL, '', '', 1), (@p6, @p4, '性别', 'SexType', 'nvarchar', NULL, NULL, '', '', 2),
                (gen_random_uuid(), @p3, 'ID', 'ID', 'uniqueidentifier', NULL, NULL, '', '', 1),
                (gen_random_uuid(), @p3, '员工', 'EM_ID', 'uniqueidentifier', NULL, NULL, '', '', 2),
                (gen_random_uuid(), @p3, '技能名称', 'Name', 'nvarchar', NULL, NULL, '', '', 3),
                (gen_random_uuid(), @p3, '备注', 'Remark', 'nvarchar', NULL, NULL, '隐藏', '', 4)",
                new Guid(BaseTable), new Guid(AddInfoTable), new Guid(ContractTable), new Guid(SkillTable), new Guid(SexTable), sexId, sexName);
            Site.Sql("UPDATE HRMS_Fields SET RefFieldID = @p1, RefShowFieldID = @p2 WHERE TableID = @p0 AND sys_field_name_ = 'Sex'", new Guid(BaseTable), sexId, sexName);
            Site.Sql("INSERT INTO HM_EM_Sex_Code (ID, SexType) VALUES (1, '男'), (2, '女') ON CONFLICT (ID) DO NOTHING");
        }

        /// <summary>
        /// An employee with a card worth showing: a position (with job and a higher-up position held
        /// by a principal) in a department (category 4) of a company, a skill, a position held
        /// before, a training and a contract. Returns the employee ID.
        /// </summary>
        private static Guid CreateDossier(string account, string name)
        {
            Guid emp = Site.EmployeeOf(account);
            Guid position = Site.CreateOrg(name + "科技有限公司", name + "的职位");
            Guid dept = (Guid)Site.Sql("SELECT UnitID FROM ORG_Position WHERE ID = @p0", position);
            Guid company = (Guid)Site.Sql("SELECT ParentID FROM ORG_Unit WHERE ID = @p0", dept);
            Site.Sql("UPDATE ORG_Unit SET CategoryID = 4 WHERE ID = @p0", dept);
            Site.Sql("INSERT INTO ORG_Department (UnitID, CompanyID) VALUES (@p0, @p1)", dept, company);
            Guid job = Guid.NewGuid(), boss = Guid.NewGuid(), bossPosition = Guid.NewGuid(), oldPosition = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Job (ID, Name) VALUES (@p0, '软件工程师')", job);
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Name) VALUES (@p0, @p1, '技术总监'), (@p2, @p1, '助理工程师')", bossPosition, dept, oldPosition);
            Site.Sql("UPDATE ORG_Position SET ParentID = @p1, JobID = @p2 WHERE ID = @p0", position, bossPosition, job);
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p2)", boss, "B" + name, name + "的上级");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1), (@p2, @p3, 1)", emp, position, boss, bossPosition);
            Site.Sql("UPDATE HM_Employees SET Name = @p1, Code = @p2, Sex = 2, Birthday = '1990-05-12', Status = 2 WHERE EM_ID = @p0", emp, name, "E" + name);
            Site.Sql("INSERT INTO HM_EM_SkillInfo (ID, EM_ID, Name, SkillLevel, Remark) VALUES (gen_random_uuid(), @p0, 'C#编程', '高级', '内部备注')", emp);
            Site.Sql("INSERT INTO HM_EM_PositionHistory (ID, EM_ID, PositionID, StartDateTime, StopDateTime) VALUES (gen_random_uuid(), @p0, @p1, '2018-03-01', '2020-06-30')", emp, oldPosition);
            Guid activity = Guid.NewGuid(), planActivity = Guid.NewGuid();
            Site.Sql("INSERT INTO TR_ActivityBase (ID, Subject) VALUES (@p0, '项目管理培训')", activity);
            Site.Sql("INSERT INTO TR_TrainingPlanActivity (ID, ActivityBaseID, StartTime, OrganizingDept) VALUES (@p0, @p1, '2021-04-01', '人力资源部')", planActivity, activity);
            Site.Sql("INSERT INTO TR_Attendee (ID, EmpID, TrainingPlanActivityID, Cost) VALUES (gen_random_uuid(), @p0, @p1, 1200)", emp, planActivity);
            Site.Sql("INSERT INTO HM_EM_Contracts (ID, EM_ID, SignatureDate, EndDate) VALUES (gen_random_uuid(), @p0, '2022-01-01', '2025-12-31')", emp);
            Site.Sql("INSERT INTO HM_EmployeesAddInfo (ID, EM_ID) VALUES (gen_random_uuid(), @p0)", emp);
            return emp;
        }

        [Fact]
        public void AdministratorOpensTheDossierAndItsTabs()
        {
            SeedCatalogue();
            string account = Site.CreateUser("pw", userType: 1);
            Guid emp = CreateDossier(account, "林晓");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string card = site.GetText("/Report/EmpBaseInfo.aspx?emid=" + emp);
                Assert.Contains("E林晓", card);
                Assert.Contains("(离职)", card);
                Assert.Contains("林晓科技有限公司/人事部", card);
                Assert.Contains("林晓的职位", card);
                Assert.Contains("软件工程师", card);
                Assert.Contains("林晓的上级", card);
                Assert.Contains("../HumanManage/Photos/none.gif", card);
                foreach (string tab in new[] { "EmpBaseInfoTableList.aspx", "EmpPositionHistoryInfo.aspx", "EmployeeSkillList.aspx", "EmpTrainingChangingHistory.aspx", "HRpactTermRemind.aspx", "EmployeeWorkHistoryInfo.aspx" })
                {
                    Assert.Contains(tab, card);
                }

                string tables = site.GetText("/Report/EmpBaseInfoTableList.aspx?EmployeeID=" + emp);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(tables, "HumanManage/ContractManage.aspx"));
                Assert.Contains("TableID=" + SkillTable.ToLower(), tables);
                Assert.Contains("培训历史", tables);

                string history = site.GetText("/Report/EmpPositionHistoryInfo.aspx?EmployeeID=" + emp);
                Assert.Contains("助理工程师", history);
                Assert.Contains("2020-06-30", history);
                Assert.Contains("高级", site.GetText("/Report/EmployeeSkillList.aspx?emid=" + emp));
                string training = site.GetText("/Report/EmpTrainingChangingHistory.aspx?EmployeeID=" + emp);
                Assert.Contains("项目管理培训", training);
                Assert.Contains("人力资源部", training);
                string contract = site.GetText("/Report/HRpactTermRemind.aspx?EmployeeID=" + emp);
                Assert.Contains("到期日期", contract);
                Assert.Contains(new DateTime(2025, 12, 31).ToShortDateString(), contract);
                Assert.Contains("EmpPositionHistoryInfo.aspx?EmployeeID=" + emp, site.GetText("/Report/EmployeeWorkHistoryInfo.aspx?EmployeeID=" + emp));

                string baseInfo = site.GetText("/Report/EmployeeBaseInfo.aspx?EmployeeID=" + emp);
                Assert.Contains("出生日期", baseInfo);
                Assert.Contains("女", baseInfo);
                string skills = site.GetText("/Report/EmpTableInfoMultiViewer.aspx?EmployeeID=" + emp + "&TableID=" + SkillTable + "&DisplayAll=True");
                Assert.Contains("C#编程", skills);
                Assert.DoesNotContain("内部备注", skills);
            }
        }

        [Fact]
        public void ReadOnlyBaseAndWorkFormsShowTheEmployee()
        {
            SeedCatalogue();
            string account = Site.CreateUser("pw", userType: 1);
            Guid emp = CreateDossier(account, "周航");
            Site.Sql("INSERT INTO HM_EM_Degree_Code (ID, Degree) VALUES ('D1', '本科'), ('D2', '硕士') ON CONFLICT DO NOTHING");
            Site.Sql("INSERT INTO HM_EM_BloodType (ID, Name) VALUES ('a0a0a0a0-0000-4000-8000-00000000000a', 'A型'), ('a0a0a0a0-0000-4000-8000-00000000000f', 'O型') ON CONFLICT DO NOTHING");
            Site.Sql("INSERT INTO HM_EM_Diploma (ID, EM_ID, DegreeID, IsMain) VALUES (gen_random_uuid(), @p0, 'D1', 0), (gen_random_uuid(), @p0, 'D2', 1)", emp);
            Site.Sql("UPDATE HM_Employees SET BloodType = 'O型', Mobile = '13900001111', StartWorkTime = '2010-07-01' WHERE EM_ID = @p0", emp);
            Guid category = Guid.NewGuid(), level = Guid.NewGuid(), title = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_EM_Speciality_Category (ID, Name) VALUES (@p0, '工程技术')", category);
            Site.Sql("INSERT INTO HM_EM_Speciality_Level (ID, Name) VALUES (@p0, '中级')", level);
            Site.Sql("INSERT INTO HM_EM_Speciality (ID, Name, CategoryID, LevelID) VALUES (@p0, '工程师', @p1, @p2)", title, category, level);
            Site.Sql("INSERT INTO HM_EM_Speciality_Employee (ID, EM_ID, SpecialityID, AwardDate) VALUES (gen_random_uuid(), @p0, @p1, '2015-09-01')", emp, title);
            Guid position = (Guid)Site.Sql("SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @p0", emp);
            Guid grade = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_JobLevel (ID, JobID, Name) SELECT @p0, JobID, '三级' FROM ORG_Position WHERE ID = @p1", grade, position);
            Site.Sql("INSERT INTO HM_EM_EmployeeType (FieldValue, Text_) VALUES ('1', '正式员工'), ('2', '试用员工') ON CONFLICT DO NOTHING");
            Site.Sql("INSERT INTO HM_EM_WorkInfo (EM_ID, Type_, ProbationTerm, EnterDate, JobLevelID) VALUES (@p0, 2, 6, '2019-02-01', @p1)", emp, grade);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string form = site.GetText("/HumanManage/EmpBaseInfo1.aspx?EmployeeID=" + emp);
                Assert.Contains("value=\"周航\"", form);
                Assert.Contains("value=\"硕士\"", form);
                Assert.Contains("value=\"工程技术\"", form);
                Assert.Contains("value=\"中级\"", form);
                Assert.Contains("value=\"13900001111\"", form);
                Assert.Contains("1990-05-12", form);
                Assert.Matches("<option selected=\"selected\" value=\"2\">女</option>", form);
                Assert.Matches("<option selected=\"selected\" value=\"a0a0a0a0-0000-4000-8000-00000000000f\">O型</option>", form);

                string work = site.GetText("/HumanManage/EmpWorkInfo.aspx?EmployeeID=" + emp);
                Assert.Contains("value=\"周航的职位\"", work);
                Assert.Contains("value=\"周航科技有限公司\"", work);
                Assert.Contains("value=\"技术总监\"", work);
                Assert.Contains("周航的上级", work);
                Assert.Matches("<option selected=\"selected\" value=\"2\">试用员工</option>", work);
                Assert.Matches("<option selected=\"selected\" value=\"" + grade + "\">三级</option>", work);
                Assert.Contains("value=\"6\"", work);
            }
        }

        [Fact]
        public void TableRightsDecideTheTabsAndTablesWhenEmpDataRightIsOn()
        {
            SeedCatalogue();
            Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'EmpDataRight', '1') ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = '1'");
            string owner = Site.CreateUser("pw", userType: 1);
            Guid emp = CreateDossier(owner, "郑敏");
            string viewer = Site.CreateUser("pw");
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '档案查看')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, viewer);
            Site.Sql("INSERT INTO HRMS_RightGroupTables (GroupID, TableID, RightType) VALUES (@p0, @p1, 1), (@p0, @p2, 1), (@p0, @p3, 0), (@p0, @p4, 2)",
                group, new Guid(BaseTable), new Guid(WorkHistory), new Guid(ContractTable), new Guid(SkillTable));
            using (Site site = new Site())
            {
                site.Login(viewer, "pw");
                string card = site.GetText("/Report/EmpBaseInfo.aspx?emid=" + emp);
                Assert.Contains("EmpBaseInfoTableList.aspx", card);
                Assert.Contains("EmployeeWorkHistoryInfo.aspx", card);
                Assert.DoesNotContain("EmpTrainingChangingHistory.aspx", card);
                Assert.DoesNotContain("HRpactTermRemind.aspx", card);

                string tables = site.GetText("/Report/EmpBaseInfoTableList.aspx?EmployeeID=" + emp);
                Assert.Contains("TableID=" + SkillTable.ToLower(), tables);
                Assert.DoesNotContain("ContractManage.aspx", tables);
                Assert.Contains("本公司任职历史", tables);
                Assert.DoesNotContain("培训历史", tables);

                string baseInfo = site.GetText("/Report/EmployeeBaseInfo.aspx?EmployeeID=" + emp);
                Assert.Contains("郑敏", baseInfo);
                Assert.DoesNotContain("id=\"SingletonInfo\"", baseInfo);
            }
            using (Site site = new Site())
            {
                site.Login(owner, "pw");
                Assert.Contains("id=\"SingletonInfo\"", site.GetText("/Report/EmployeeBaseInfo.aspx?EmployeeID=" + emp));
            }
        }

        [Fact]
        public void DossierOpenedForViewingIsRefusedByTheLicence()
        {
            string account = Site.CreateUser("pw", userType: 1);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage refused = site.Get("/Report/EmpBaseInfo.aspx?Condition=view&emid=" + Site.EmployeeOf(account));
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());
            }
        }

        [Fact]
        public void BirthdayXmlListsTodaysBirthdaysInService()
        {
            string account = Site.CreateUser("pw");
            Guid position = Site.CreateOrg("生日测试有限公司", "出纳");
            Guid dept = (Guid)Site.Sql("SELECT UnitID FROM ORG_Position WHERE ID = @p0", position);
            Site.Sql("UPDATE ORG_Unit SET CategoryID = 4 WHERE ID = @p0", dept);
            Site.Sql("INSERT INTO ORG_Department (UnitID, CompanyID) SELECT ID, ParentID FROM ORG_Unit WHERE ID = @p0", dept);
            Guid today = Guid.NewGuid(), other = Guid.NewGuid(), left = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name, Birthday, Status) VALUES (@p0, 'BD1', '寿星甲', @p3, 1), (@p1, 'BD2', '寿星乙', @p4, 1), (@p2, 'BD3', '离职寿星', @p3, 2)",
                today, other, left, DateTime.Today.AddYears(-30), DateTime.Today.AddYears(-30).AddDays(1));
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p3, 1), (@p1, @p3, 1), (@p2, @p3, 1)", today, other, left, position);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage response = site.Get("/WebServices/EmployeeBirthdayXML.aspx");
                Site.Assert200(response, "birthday");
                Assert.Contains("EmployeeBirthday.xml", response.Content.Headers.ContentDisposition?.ToString() ?? response.Headers.ToString());
                string xml = Site.Text(response);
                Assert.Contains("<name>寿星甲</name>", xml);
                Assert.Contains("<CompanyName>生日测试有限公司</CompanyName>", xml);
                Assert.Contains("<DepartmentName>人事部</DepartmentName>", xml);
                Assert.Contains("<positionname>出纳</positionname>", xml);
                Assert.Contains("<birthday>" + DateTime.Today.AddYears(-30).ToString("yyyy-MM-dd") + "</birthday>", xml);
                Assert.DoesNotContain("寿星乙", xml);
                Assert.DoesNotContain("离职寿星", xml);
            }
        }

        [Fact]
        public void UserSavesSchemesSetsDefaultAndSharesThem()
        {
            string account = Site.CreateUser("pw");
            string colleague = Site.CreateUser("pw");
            string url = "HrWebUIV92.Report.UnitMonthlyEmpAmount." + Guid.NewGuid().ToString("N");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("var reportURL = '" + url + "'", site.GetText("/BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=" + url));
                Assert.Equal("", site.LedgerSave("save", url, name: "按部门", main: "<cols>部门,人数</cols>", other: "<page>A4</page>"));
                Assert.Equal("", site.LedgerSave("save", url, name: "按职位", main: "<cols>职位</cols>", other: "<page>A3</page>"));
                Assert.Equal("方案名称重复！", site.LedgerSave("save", url, name: "按部门"));

                string list = site.LedgerSave("getschemalist", url);
                string id = System.Text.RegularExpressions.Regex.Match(list, @"FItemID\|\|(\d+)~~FName\|\|按部门~~FIsAll\|\|0").Groups[1].Value;
                string second = System.Text.RegularExpressions.Regex.Match(list, @"FItemID\|\|(\d+)~~FName\|\|按职位").Groups[1].Value;
                Assert.NotEqual("", id);
                Assert.Equal("FXmlMain||<cols>部门,人数</cols>~~FXmlElse||<page>A4</page>", site.LedgerSave("GetSchemeByID", url, id));

                Assert.Equal("True", site.LedgerSave("savedefault", url, id, "按部门", "<cols>部门</cols>", "<page>A4横向</page>"));
                Guid owner = Site.EmployeeOf(account);
                Assert.Equal("<page>A4横向</page>", Site.Sql("SELECT FXmlElse FROM HR_LedgerSetup WHERE FUserID = @p0 AND FURL = @p1", owner, url));
                Assert.Equal("命名重复，该方案名称已经存在。", site.LedgerSave("update", url, second, "按部门"));
                Assert.Equal("", site.LedgerSave("setpublic", url, id));
                Assert.Contains("按部门~~FIsAll||1", site.GetText("/BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=" + url));
            }
            using (Site site = new Site())
            {
                site.Login(colleague, "pw");
                string list = site.LedgerSave("getschemalist", url);
                Assert.Contains("按部门~~FIsAll||1", list);
                Assert.DoesNotContain("按职位", list);
            }
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string id = Site.Sql("SELECT FItemID FROM HR_PageSetSchema WHERE FURL = @p0 AND FName = '按部门'", url).ToString();
                Assert.Equal("", site.LedgerSave("delete", url, id));
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_LedgerSetup WHERE FURL = @p0", url));
                Assert.Equal("False", site.LedgerSave("savedefault", url, id));
                Assert.Equal("SQL语句执行错误，删除方案失败！", site.LedgerSave("delete", url, id));
            }
        }

        [Fact]
        public void ControlCentreUserMayNotSetUpLedgerPages()
        {
            string account = Site.CreateUser("pw", userType: 4);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=x");
                Assert.Contains("不能进行页面设置！');window.close();", page);
            }
        }

        [Fact]
        public void TSqlAliasesSubqueryTopConvertAndDatePartAreRewritten()
        {
            Assert.Equal("SELECT (SELECT Name FROM ORG_Unit WHERE CategoryID = '1' LIMIT 1) AS \"Group\" , CASE WHEN a = 'x, y' THEN b END AS \"Dept\" FROM T",
                DbUtils.TranslateSql("SELECT 'Group' = (SELECT TOP 1 Name FROM ORG_Unit WHERE CategoryID = '1'), 'Dept' = CASE WHEN a = 'x, y' THEN b END FROM T"));
            Assert.Equal("SELECT CAST(Birthday AS varchar(10)), CAST(datepart('MM', getdate()) AS varchar(2)) + '-' FROM T WHERE s = 'nvarchar ''a'' = b'",
                DbUtils.TranslateSql("SELECT Convert(NVARCHAR(10), Birthday, 120), CAST(DATEPART(MM, getdate()) AS NVARCHAR(2)) + '-' FROM T WHERE s = 'nvarchar ''a'' = b'"));
        }
    }
}
