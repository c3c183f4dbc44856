using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using HrWebUIV92.UserControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>The pickers (Trees/*.aspx): base-data code trees, organisation trees, role and user-group trees.</summary>
    public class PickerTests
    {
        private static string Uniq()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A user whose right group grants the data ranges given as permission ID, unit code, ...</summary>
        private static string UserWithRanges(params string[] ranges)
        {
            string account = Site.CreateUser("pw");
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, 'picker')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            for (int i = 0; i < ranges.Length; i += 2)
            {
                Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group, new Guid(ranges[i]), ranges[i + 1]);
            }
            return account;
        }

        private static Guid Position(Guid unit, string code, string name, int principal, object parent)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Code, Name, IsPrincipal, ParentID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, unit, code, name, (short)principal, parent);
            return id;
        }

        private static Guid Employee(string name, Guid position)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p1)", id, name);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", id, position);
            return id;
        }

        private static Guid NewFramework()
        {
            Guid fw = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Framework (ID, Name) VALUES (@p0, 'picker')", fw);
            return fw;
        }

        [Fact]
        public void BaseDataCodePickersListTheirCodes()
        {
            string u = Uniq();
            Site.Sql("INSERT INTO HM_EM_BloodType (ID, Name) VALUES (@p0, @p1)", Guid.NewGuid(), "血型" + u);
            Site.Sql("INSERT INTO HM_EM_Nation_Code (ID, NationName) VALUES (@p0, @p1)", Guid.NewGuid(), "民族" + u);
            Site.Sql("INSERT INTO Wf_biz_RetireType (ID, Name) VALUES (@p0, @p1)", Guid.NewGuid(), "退休" + u);
            Site.Sql("INSERT INTO HR_TR_code_ScoreGrade (Code, Description, Index_) VALUES (@p0, @p1, 1)", u, "等级" + u);
            Guid category = Guid.NewGuid(), jobSystem = Guid.NewGuid(), jobCategory = Guid.NewGuid(), contractCategory = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_EM_Speciality_Category (ID, Name) VALUES (@p0, @p1)", category, "类别" + u);
            Site.Sql("INSERT INTO HM_EM_Speciality (ID, Name, CategoryID) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), "职称" + u, category);
            Site.Sql("INSERT INTO JobSystem (JobSystemID, JobSystemName) VALUES (@p0, @p1)", jobSystem, "体系" + u);
            Site.Sql("INSERT INTO ORG_JobCategory (ID, Name, JobSystemID) VALUES (@p0, @p1, @p2)", jobCategory, "职务类" + u, jobSystem);
            Site.Sql("INSERT INTO ORG_Job (ID, Name, JobCategoryID) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), "职务" + u, jobCategory);
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '14BA6361-D49E-48DB-9468-996922AC36CB', @p1, @p2)",
                contractCategory, u, "合同类" + u);
            Site.Sql("INSERT INTO HM_EM_ContractInfo (ContractID, CategoryID, Name) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), contractCategory, "合同" + u);
            Site.Sql("INSERT INTO REC_ChannelType (ID, Name) VALUES (@p0, @p1)", category, "渠道类" + u);
            Site.Sql("INSERT INTO REC_Channel (ID, Name, TypeID) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), "渠道" + u, category);

            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                Assert.Contains("<span>血型" + u + "</span>", site.GetText("/Trees/BloodTypeTree.aspx"));
                Assert.Contains("<span>民族" + u + "</span>", site.GetText("/Trees/NationTree.aspx"));
                Assert.Contains("<span>退休" + u + "</span>", site.GetText("/Trees/RetireType.aspx"));
                Assert.Contains("nodeid=\"" + u + "\" nodedata=\"\"><span>等级" + u, site.GetText("/Trees/TR_CodeScore.aspx"));
                Assert.Contains("nodedata=\"speciality\"><span>职称" + u, site.GetText("/Trees/SpecialityTree.aspx"));
                Assert.Matches("<span>职务类" + u + "</span><ul>\\s*<li nodeid=\"[^\"]+\" nodedata=\"true\"><span>职务" + u, site.GetText("/Trees/JobTree.aspx"));
                Assert.Matches("<span>合同类" + u + "</span><ul>\\s*<li nodeid=\"[^\"]+\" nodedata=\"contractInfo\"><span>合同" + u, site.GetText("/Trees/TreeContract.aspx"));
                string channels = site.GetText("/Trees/PublicCodeTree.aspx?type=recchanneltype&multi=true");
                Assert.Contains("招聘渠道树", channels);
                Assert.Matches("<span>渠道类" + u + "</span><ul>\\s*<li nodeid=\"[^\"]+\" nodedata=\"\"><input type=\"checkbox\"", channels);
            }
        }

        [Fact]
        public void CodePickersKeepToTheUsersDataRanges()
        {
            string u = Uniq();
            object fw = Site.BaseFramework();
            Guid inside = Site.CreateUnit(fw, null, "I" + u, "范围内", 2), outside = Site.CreateUnit(fw, null, "O" + u, "范围外", 2);
            Guid onProbation = Employee("试用" + u, Position(inside, "0001", "岗", 1, null));
            Guid elsewhere = Employee("别处" + u, Position(outside, "0001", "岗", 1, null));
            Guid applied = Employee("已申请" + u, Position(inside, "0002", "岗", 1, null));
            foreach (Guid emp in new[] { onProbation, elsewhere, applied })
            {
                Site.Sql("INSERT INTO HM_EM_WorkInfo (EM_ID, Type_) VALUES (@p0, 2)", emp);
            }
            Site.Sql("INSERT INTO Wf_biz_EmployeeIndueInfo (EM_ID) VALUES (@p0)", applied);
            Guid top = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '14BA6361-D49E-48DB-9468-996922AC36CB', @p1, @p2)", top, "C" + u, "可用" + u);
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName, FParentID) VALUES (@p0, '14BA6361-D49E-48DB-9468-996922AC36CB', @p1, @p2, @p3)",
                Guid.NewGuid(), "C" + u + ".01", "下级" + u, top);
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '14BA6361-D49E-48DB-9468-996922AC36CB', @p1, @p2)", Guid.NewGuid(), "D" + u, "不可用" + u);
            Guid ownSystem = Guid.NewGuid(), otherSystem = Guid.NewGuid();
            Site.Sql("INSERT INTO JobSystem (JobSystemID, JobSystemName, UnitID) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)",
                ownSystem, "本体系" + u, inside, otherSystem, "他体系" + u, outside);
            Site.Sql("UPDATE ORG_Unit SET PositionSystemKey = JobSystemID FROM JobSystem WHERE JobSystem.UnitID = ORG_Unit.ID AND ORG_Unit.ID IN (@p0, @p1)", inside, outside);
            Guid right = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Rights (ID, Name) VALUES (@p0, @p1)", right, "职等" + u);
            string account = UserWithRanges("3B343398-B6BE-4E07-8818-21132C0E91A8", "I" + u,
                "14BA6361-D49E-48DB-9468-996922AC36CB", "C" + u, right.ToString(), "I" + u);
            Site.Sql("UPDATE HRMS_Users SET FEmpID = @p0 WHERE Account = @p1", onProbation, account);

            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string indue = site.GetText("/Trees/IndueEmployeeTree.aspx");
                Assert.Contains("<input type=\"checkbox\" value=\"" + onProbation + "\" /><span>试用" + u, indue);
                Assert.DoesNotContain("别处" + u, indue);
                Assert.DoesNotContain("已申请" + u, indue);

                string contracts = site.GetText("/Trees/TreeContractCategory.aspx");
                Assert.Matches("<span>可用" + u + "</span><ul>\\s*<li nodeid=\"[^\"]+\" nodedata=\"ContractCategory\"><span>下级" + u, contracts);
                Assert.DoesNotContain("不可用" + u, contracts);

                string grades = site.GetText("/Trees/GradeSystemTree.aspx?permissionName=" + WebUtility.UrlEncode("职等" + u));
                Assert.Contains("本体系" + u, grades);
                Assert.DoesNotContain("他体系" + u, grades);
            }
        }

        [Fact]
        public void ProcessNodePickerListsManualStepsAndRefusesAnUnknownProcess()
        {
            string p = "P" + Uniq();
            Site.Sql("INSERT INTO T_WF_DefActivity (FProcessID, FActivityID, FName, FStartMode, FType, FIndex) VALUES"
                + " (@p0, 'S', '开始', 0, 1, 0), (@p0, 'A', '部门审批', 1, 0, 1), (@p0, 'B', '自动归档', 0, 0, 2), (@p0, 'C', '人事审批', 1, 0, 3), (@p0, 'E', '结束', 1, 2, 4)", p);
            Site.Sql("INSERT INTO T_WF_DefTransition (FProcessID, FFromActivityID, FToActivityID) VALUES"
                + " (@p0, 'S', 'A'), (@p0, 'A', 'B'), (@p0, 'B', 'C'), (@p0, 'C', 'E'), (@p0, 'C', 'A')", p);
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                string page = site.GetText("/Trees/ProcessNodeTree.aspx?ProcessID=" + p);
                Assert.Matches("nodeid=\"A\"[^>]*><img[^>]*><span>部门审批</span></li><li nodeid=\"C\"[^>]*><img[^>]*><span>人事审批</span></li>\\s*</ul>", page);
                Assert.DoesNotContain("自动归档", page);
                Assert.DoesNotContain("结束", page);
                Assert.DoesNotContain("<li", site.GetText("/Trees/ProcessNodeTree.aspx"));
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("/Trees/ProcessNodeTree.aspx?ProcessID=X" + p).StatusCode);
            }
        }

        [Fact]
        public void QuickTreeShowsUnitsPositionsAndEmployeesToPickFrom()
        {
            string u = Uniq();
            Guid fw = NewFramework();
            Guid group = Site.CreateUnit(fw, null, "KD01", "集团" + u, 1);
            Guid company = Site.CreateUnit(fw, group, "KD01.0001", "公司" + u, 2);
            Guid dept = Site.CreateUnit(fw, company, "KD01.0001.0001", "部门" + u, 4);
            Guid head = Position(dept, "0001", "经理" + u, 1, null);
            Guid clerk = Position(dept, "0001.0001", "专员" + u, 0, head);
            Guid emp = Employee("员工" + u, clerk);
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                string page = site.GetText("/Trees/QuickTree.aspx?ShowType=OrgUnit,Position,Employee&FrameworkId=" + fw
                    + "&AllowMultiSelect=true&ShowLevel=7&SelectType=Employee");
                Assert.Contains("nodedata=\"orgunit4~部门" + u + "~" + dept + "~KD01.0001.0001\"", page);
                Assert.Matches("<span>经理" + u + "</span><ul>\\s*<li nodeid=\"" + clerk + "\"[^>]*><img[^>]*><span>专员" + u + "</span><ul>\\s*"
                    + "<li nodeid=\"" + emp + "\" nodedata=\"Employee~" + emp + "\"><input type=\"checkbox\"", page);

                string shallow = site.GetText("/Trees/QuickTree.aspx?ShowType=OrgUnit&FrameworkId=" + fw + "&ShowLevel=2&SelectType=OrgUnit");
                Assert.Matches("<span>公司" + u + "</span><ul>\\s*<li nodeid=\"voidId\" nodedata=\"@Void\">", shallow);
                Assert.DoesNotContain("部门" + u, shallow);

                // A custom root, given by code or by ID
                Assert.Contains("nodedata=\"Employee~" + emp + "\"", site.GetText("/Trees/QuickTree.aspx?ShowType=OrgUnit,Employee&FrameworkId=" + fw
                    + "&ShowLevel=7&SelectType=Employee&CustomRootItem=true&CustomRootItemData=KD01.0001"));
                string byId = site.GetText("/Trees/QuickTree.aspx?ShowType=OrgUnit&FrameworkId=" + fw + "&ShowLevel=7&SelectType=OrgUnit"
                    + "&CustomRootItem=true&CustomRootItemDataType=UniqueId&CustomRootItemData=" + company);
                Assert.Contains("部门" + u, byId);
                Assert.DoesNotContain("集团" + u, byId);
            }
        }

        [Fact]
        public void SelectTreeImportsPickedUnitsUnderTheTarget()
        {
            string u = Uniq();
            Guid fw = NewFramework();
            Guid group = Site.CreateUnit(fw, null, "KD01", "集团" + u, 1);
            Guid source = Site.CreateUnit(fw, group, "KD01.0001", "来源" + u, 2);
            Guid dept = Site.CreateUnit(fw, source, "KD01.0001.0001", "部门" + u, 4);
            Guid head = Position(dept, "0001", "经理" + u, 1, null);
            Position(dept, "0001.0001", "专员" + u, 0, head);
            Guid target = Site.CreateUnit(fw, group, "KD01.0002", "目标" + u, 2);
            Guid targetHead = Position(target, "0001", "总经理" + u, 1, null);
            string account = UserWithRanges("203D5E11-F06B-4EA2-8835-1638C341E534", "KD01.0001");
            string url = "/Trees/SelectTree.aspx?ShowType=OrgUnit&SelectType=OrgUnit&AllowMultiSelect=true&ShowLevel=3&FrameworkId=" + fw
                + "&UnitID=" + target + "&UnitType=orgunit2";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText(url);
                Assert.Contains("导入到：目标" + u, page);
                Assert.Contains("nodedata=\"orgunit4~部门" + u + "~" + dept + "~KD01.0001.0001\"><input type=\"checkbox\"", page);
                Assert.DoesNotContain("目标" + u + "</span>", page);

                HttpResponseMessage response = site.PostBack(url, page, new Dictionary<string, string>
                {
                    { "__EVENTTARGET", "lkbCopy" }, { "__EVENTARGUMENT", "" }, { "ckbCopyAll", "on" },
                    { "hdSelectedItems", "orgunit4~部门" + u + "~" + dept + "~KD01.0001.0001" }
                });
                Assert.Contains("pageReturnValue=true;window.close();", Site.Text(response));
            }
            Guid copy = (Guid)Site.Sql("SELECT ID FROM ORG_Unit WHERE ParentID = @p0 AND Code = 'KD01.0002.0001' AND Name = @p1 AND CategoryID = 4", target, "部门" + u);
            Guid copyHead = (Guid)Site.Sql("SELECT ID FROM ORG_Position WHERE UnitID = @p0 AND Name = @p1 AND IsPrincipal = 1 AND ParentID = @p2", copy, "经理" + u, targetHead);
            Assert.Equal(copyHead, Site.Sql("SELECT ParentID FROM ORG_Position WHERE UnitID = @p0 AND Name = @p1 AND IsPrincipal = 0", copy, "专员" + u));
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM ORG_UnitHistory WHERE UnitID = @p0 AND ChangeType = 1", copy));
            Assert.Equal("KD01.0002.0001", Site.Sql("SELECT Code FROM ORG_UnitRecord WHERE UnitID = @p0", copy));
        }

        [Fact]
        public void SelectTreeImportsPositionsBelowThePickedPositionKeepingTheirOrder()
        {
            string u = Uniq();
            Guid fw = NewFramework();
            Guid group = Site.CreateUnit(fw, null, "KD01", "集团" + u, 1);
            Guid source = Site.CreateUnit(fw, group, "KD01.0001", "来源" + u, 2);
            Guid boss = Position(source, "0001", "主管" + u, 1, null);
            Guid aide = Position(source, "0001.0001", "助理" + u, 0, boss);
            Guid target = Site.CreateUnit(fw, group, "KD01.0002", "目标" + u, 2);
            Guid targetHead = Position(target, "0001", "总经理" + u, 1, null);
            string account = UserWithRanges("CE990C5C-0939-4C44-9942-1BC7BFBC6F70", "KD01.0001");
            string url = "/Trees/SelectTree.aspx?ShowType=OrgUnit,Position&SelectType=Position&ShowLevel=4&FrameworkId=" + fw
                + "&UnitID=" + targetHead + "&UnitType=position";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText(url);
                HttpResponseMessage response = site.PostBack(url, page, new Dictionary<string, string>
                {
                    { "__EVENTTARGET", "lkbCopy" }, { "__EVENTARGUMENT", "" },
                    { "hdSelectedItems", "Position~助理" + u + "~" + aide + ",Position~主管" + u + "~" + boss }
                });
                Assert.Contains("pageReturnValue=true;window.close();", Site.Text(response));
            }
            Guid newBoss = (Guid)Site.Sql("SELECT ID FROM ORG_Position WHERE UnitID = @p0 AND Name = @p1 AND ParentID = @p2 AND Code = '0001.0001'", target, "主管" + u, targetHead);
            Assert.Equal("0001.0001.0001", Site.Sql("SELECT Code FROM ORG_Position WHERE UnitID = @p0 AND Name = @p1 AND ParentID = @p2", target, "助理" + u, newBoss));
            Assert.Equal(2L, Site.Sql("SELECT count(*) FROM ORG_PositionRecord WHERE UnitID = @p0 AND ChangeType = 1", target));
        }

        [Fact]
        public void PositionTreeForOAShowsTheOAFrameworkToThreeLevels()
        {
            string u = Uniq();
            Guid fw = Site.LookupFramework();
            if (Site.Sql("SELECT ID FROM ORG_Unit WHERE FrameworkID = @p0 AND Code = 'KD01'", fw) == null)
            {
                Site.CreateUnit(fw, null, "KD01", "OA总部", 1);
            }
            string code = "KD01." + new Random().Next(1000, 10000);
            Guid dept = Site.CreateUnit(fw, Site.Sql("SELECT ID FROM ORG_Unit WHERE FrameworkID = @p0 AND Code = 'KD01'", fw), code, "行政" + u, 4);
            Guid head = Position(dept, "0001", "行政经理" + u, 1, null);
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                string page = site.GetText("/Trees/PositionTreeForOA.aspx");
                Assert.Matches("<span>行政" + u + "</span><ul>\\s*<li nodeid=\"" + head + "\" nodedata=\"Position~行政经理" + u + "~" + head
                    + "\"[^>]*><img[^>]*><span>行政经理" + u + "</span><ul>\\s*<li nodeid=\"voidId\"", page);
            }
        }

        [Fact]
        public void OrganizationalUnitTreeShowsTheCompanyOfARangeDepartmentWithoutItsSubCompanies()
        {
            string u = Uniq();
            object fw = Site.BaseFramework();
            Guid company = Site.CreateUnit(fw, null, "Q" + u, "公司" + u, 2);
            Guid dept = Site.CreateUnit(fw, company, "Q" + u + ".0001", "部门" + u, 4);
            Guid sub = Site.CreateUnit(fw, company, "Q" + u + ".0002", "子公司" + u, 2);
            Site.CreateUnit(fw, sub, "Q" + u + ".0002.0001", "子部门" + u, 4);
            string account = UserWithRanges("7D4A06F5-0E99-4FC1-87B0-F8CA88532238", "Q" + u + ".0001");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/Trees/OrganizationalUnitTree.aspx?frameworkid=" + fw + "&sourceType=question");
                Assert.Matches("nodedata=\"公司" + u + "~" + company + "~Q" + u + "~2\"><input type=\"checkbox\" value=\"" + company + "\" /><span>公司" + u + "</span><ul>\\s*"
                    + "<li nodeid=\"" + dept + "\" nodedata=\"部门" + u + "~" + dept + "~Q" + u + ".0001~4\">", page);
                Assert.DoesNotContain("子公司" + u, page);
                Assert.DoesNotContain("子部门" + u, page);
                Assert.DoesNotContain("<li", site.GetText("/Trees/OrganizationalUnitTree.aspx?frameworkid=" + fw));
            }
        }

        [Fact]
        public void RunInTransactionUndoesEverythingWhenTheActionFails()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
            Guid kept = Guid.NewGuid(), undone = Guid.NewGuid();
            // HM_EM_BloodType.ID is GUID text (varchar)
            new RunInTransaction().Run(delegate() { Site.Sql("INSERT INTO HM_EM_BloodType (ID, Name) VALUES (@p0, 'kept')", kept.ToString()); });
            Assert.Throws<InvalidOperationException>(() => new RunInTransaction().Run(delegate()
            {
                DbUtils.RunCommand("INSERT INTO HM_EM_BloodType (ID, Name) VALUES (@id, 'undone')", DbUtils.MakeNVarCharInParam("id", undone.ToString(), 36));
                DbUtils.RunCommand("UPDATE HM_EM_BloodType SET Name = 'undone too' WHERE ID = @id", DbUtils.MakeNVarCharInParam("id", undone.ToString(), 36));
                throw new InvalidOperationException("fails");
            }));
            Assert.Equal("kept", Site.Sql("SELECT Name FROM HM_EM_BloodType WHERE ID = @p0", kept.ToString()));
            Assert.Null(Site.Sql("SELECT Name FROM HM_EM_BloodType WHERE ID = @p0", undone.ToString()));
        }

        private class Prompt : TreeSelectPrompt
        {
            /// <summary>As its markup: AutoEventWireup="false".</summary>
            protected override bool SupportAutoEvents
            {
                get { return false; }
            }

            public Microsoft.Web.UI.WebControls.TreeView Show(DataTable data)
            {
                treeview = new Microsoft.Web.UI.WebControls.TreeView();
                DataSouce = data;
                RootName = "流程";
                OnInit(EventArgs.Empty);
                OnLoad(EventArgs.Empty);
                return treeview;
            }
        }

        [Fact]
        public void TreeSelectPromptHangsEachRowUnderItsParent()
        {
            DataTable data = new DataTable();
            data.Columns.Add("id");
            data.Columns.Add("name");
            data.Columns.Add("parentid");
            data.Rows.Add("b", "子", "a");
            data.Rows.Add("a", "父", "ROOTID");
            data.Rows.Add("c", "另一个", "ROOTID");
            Microsoft.Web.UI.WebControls.TreeNode root = new Prompt().Show(data).Nodes[0];
            Assert.Equal("流程", root.Text);
            Assert.Equal("ROOTID", root.NodeData);
            Assert.Equal(new[] { "a", "c" }, new[] { root.Nodes[0].ID, root.Nodes[1].ID });
            Assert.Equal("子", root.Nodes[0].Nodes[0].Text);
            Assert.Empty(new Prompt().Show(new DataTable { Columns = { "id", "name", "parentid" } }).Nodes[0].Nodes);
        }
    }
}
