using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>F7 lookup dialogs (Public/F7Select.aspx and its frames) and saved lookups (favourites, groups).</summary>
    public class F7LookupTests
    {
        /// <summary>A group with a department in the F7 framework; the department has a position held by 张三 and 李四.</summary>
        private class Org
        {
            public string U, Root;
            public Guid Group, Dept, Position, Zhang, Li;

            public Org()
            {
                U = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
                Root = "T" + U;
                Position = Guid.NewGuid();
                Zhang = Guid.NewGuid();
                Li = Guid.NewGuid();
                Guid fw = Site.LookupFramework();
                Group = Site.CreateUnit(fw, null, Root, "集团" + U, 1);
                Dept = Site.CreateUnit(fw, Group, Root + ".0001", "财务部" + U, 4);
                Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Code, Name, IsPrincipal) VALUES (@p0, @p1, '0001', @p2, 1)", Position, Dept, "会计" + U);
                Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p2), (@p3, @p4, @p5)", Zhang, "Z" + U, "张三" + U, Li, "L" + U, "李四" + U);
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p2, 1), (@p1, @p2, 1)", Zhang, Li, Position);
            }
        }

        private static HttpResponseMessage PostXml(Site site, string path, string xml)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                return client.PostAsync(Site.BaseUrl + path, new StringContent(xml, Encoding.UTF8, "text/xml")).Result;
            }
        }

        private static string PostXmlText(Site site, string path, string xml)
        {
            HttpResponseMessage response = PostXml(site, path, xml);
            Site.Assert200(response, path);
            return Site.Text(response);
        }

        private static string[] Sorted(params Guid[] ids)
        {
            return ids.Select(id => id.ToString()).OrderBy(k => k).ToArray();
        }

        private static string Content(string type, string field, string value, string compare, string searchType = "tree", string inParam = "")
        {
            return "/Public/F7Content.aspx?type=" + type + "&searchType=" + searchType + "&InParam=" + Uri.EscapeDataString(inParam) + "&displayField=FName&Field="
                + Uri.EscapeDataString(field) + "&FieldValue=" + Uri.EscapeDataString(value) + "&Compare=" + compare;
        }

        private static string Favourite(string searchType, string field, string value, string sql)
        {
            return "<root><searchType>" + searchType + "</searchType><conditionField>" + field + "</conditionField><conditionFieldValue>" + value
                + "</conditionFieldValue><conditionInParam></conditionInParam><conditionSql>" + WebUtility.HtmlEncode(sql)
                + "</conditionSql><conditionFields></conditionFields></root>";
        }

        private static Site LoggedIn(string account = null)
        {
            Site site = new Site();
            site.Login(account ?? Site.CreateUser("pw"), "pw");
            return site;
        }

        [Fact]
        public void EmployeeLookupFindsThePeopleOfAPickedDepartmentAndByName()
        {
            Org org = new Org();
            using (Site site = LoggedIn())
            {
                string select = site.GetText("/Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=true&CustomRootItemData=" + org.Root);
                Assert.Contains("<title>职员查询</title>", select);
                Assert.Contains("allowMultiSelect: true", select);
                string treeQuery = Regex.Match(select, "treeQuery: \"([^\"]*)\"").Groups[1].Value;
                Assert.Contains("职员维护", site.LookupFrame("/Public/F7Toolbar.aspx?SelectType=employee", org.Root));
                Assert.Contains("<option value=\"HM_Employees.Name\">姓名</option>", site.LookupFrame("/Public/F7Tree.aspx?" + treeQuery, org.Root));

                // the tree of the range, fetched by the tree page's script
                string tree = PostXmlText(site, "/Public/F7Tree.aspx?" + treeQuery + "&postdata=true", "<root>" + org.Root + "</root>");
                Assert.Contains("NodeData=\"ORG_Unit.Code~4~财务部" + org.U + "~" + org.Dept + "~" + org.Root + ".0001\"", tree);

                // a click on the department lists its people, with the data the opener gets back
                string people = site.LookupFrame(Content("employee", "ORG_Unit.Code", org.Root + ".0001", ""), org.Root);
                Assert.Equal(Sorted(org.Zhang, org.Li), Site.LookupKeys(people));
                Assert.Matches("<tr positionId=\"" + org.Position + "\" empCode=\"Z" + org.U + "\" key=\"" + org.Zhang + "\">\\s*<td>张三" + org.U + "</td>", people);

                // the quick search: a part of the name
                Assert.Equal(Sorted(org.Li), Site.LookupKeys(site.LookupFrame(Content("employee", "HM_Employees.Name", "四" + org.U, "fuzzy", "fuzzy"), org.Root)));
            }
        }

        [Fact]
        public void AdvancedConditionsNarrowTheLookup()
        {
            Org org = new Org();
            using (Site site = LoggedIn())
            {
                site.GetText("/Public/F7Select.aspx?SelectType=employee&CustomRootItemData=" + org.Root);
                Assert.Contains("showName=&quot;姓名&quot;", site.LookupFrame("/Public/F7Advance.aspx?Type=employee", org.Root));
                PostXmlText(site, "/Public/ClientGetData.aspx?source=SetF7ConditionSource", "<root><F7Condition>HM_Employees.Code = 'L"
                    + org.U + "'</F7Condition><F7ConditionFields>0,HM_Employees,Code</F7ConditionFields></root>");
                Assert.Equal(Sorted(org.Li), Site.LookupKeys(site.LookupFrame("/Public/F7Content.aspx?type=employee&searchType=adv&InParam=&displayField=", org.Root)));
            }
        }

        [Fact]
        public void FavouritesAreSavedFiledReusedAndRemoved()
        {
            Org org = new Org();
            string account = Site.CreateUser("pw");
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            using (Site site = LoggedIn(account))
            {
                site.GetText("/Public/F7Select.aspx?SelectType=employee&CustomRootItemData=" + org.Root);
                Assert.Equal("true", PostXmlText(site, "/Public/GetDataForClient.aspx?source=SaveSchemaItem&FName=" + Uri.EscapeDataString("财务" + org.U)
                    + "&FItemID=root&FItemClassKey=employee_F7_Schema&searchType=tree", Favourite("tree", "ORG_Unit.Code", org.Root + ".0001", "")));
                Guid schema = (Guid)Site.Sql("SELECT ID FROM HR_RPT_Schema WHERE OwnerID = @p0 AND ReportName = 'employee_F7_Schema'", user);

                // a folder; the same name again is refused
                string typeUrl = "/Public/F7SchemaType.aspx?ParentNumber=&FItemClassKey=employee_F7_Schema";
                string form = site.GetText(typeUrl);
                Dictionary<string, string> fields = new Dictionary<string, string>
                {
                    { "__EVENTTARGET", "lbsubmit" }, { "__EVENTARGUMENT", "" }, { "txtSchemaTypeName", "常用" }, { "txtSchemaTypeNumber", "01" }, { "txtDesc", "每天" }
                };
                Assert.Contains("m_dictReturn=true;window.close()", Site.Text(site.PostBack(typeUrl, form, fields)));
                fields["txtSchemaTypeNumber"] = "02";
                Assert.Contains("操作失败\\n名称已经存在！", Site.Text(site.PostBack(typeUrl, form, fields)));
                Guid folder = (Guid)Site.Sql("SELECT FItemID FROM HR_Item WHERE FOwnerID = @p0", user);
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_Item WHERE FOwnerID = @p0", user));

                // moved into the folder and renamed, it shows under it, and reopens the search
                Assert.Equal("true", site.GetText("/Public/GetDataForClient.aspx?source=UpdateSchema&SchemaID=" + schema + "&schemaName=" + Uri.EscapeDataString("会计们")
                    + "&newItemID=" + folder + "&OldItemID=root"));
                string tree = site.GetText("/Public/F7SchemaTree.aspx?type=employee&GroupType=Schema&IsShowDetail=true");
                Assert.Matches("nodedata=\"每天~Folder~01\"><img[^>]*><span>常用\\[01\\]</span><ul>\\s*<li nodeid=\"" + schema + "\" nodedata=\"tree~Detail\"><img[^>]*><span>会计们</span>", tree);
                Assert.Equal(Sorted(org.Zhang, org.Li), Site.LookupKeys(site.LookupFrame("/Public/F7Content.aspx?type=employee&InParam=&displayField=&schemaID=" + schema, org.Root)));

                // the folder goes, its search returns to the root; then the search goes
                Assert.Equal("true", site.GetText("/Public/GetDataForClient.aspx?source=DeleteItem&ItemID=" + folder));
                Assert.Matches("<span>我的收藏夹</span><ul>\\s*<li nodeid=\"" + schema + "\"", site.GetText("/Public/F7SchemaTree.aspx?type=employee&GroupType=Schema&IsShowDetail=true"));
                Assert.Equal("true", site.GetText("/Public/GetDataForClient.aspx?source=DeleteSchema&SchemaID=" + schema + "&OldItemID=root"));
                Assert.Null(Site.Sql("SELECT ID FROM HR_RPT_Schema WHERE ID = @p0", schema));
                Assert.Contains("<title>整理收藏夹</title>", site.GetText("/Public/F7SchemaManage.aspx?type=employee&GroupType=Schema&IsShowDetail=true"));
                Assert.Contains("<title>添加到收藏夹</title>", site.GetText("/Public/F7Schema.aspx?type=employee&GroupType=Schema"));
            }
        }

        [Fact]
        public void AGroupListsItsMembersOnly()
        {
            Org org = new Org();
            string account = Site.CreateUser("pw");
            using (Site site = LoggedIn(account))
            {
                site.GetText("/Public/F7Select.aspx?SelectType=employee&CustomRootItemData=" + org.Root);
                Assert.Equal("true", PostXmlText(site, "/Public/GetDataForClient.aspx?source=SaveSchemaItem&FName=g&FItemID=root&FItemClassKey=employee_F7_Group&searchType=group",
                    Favourite("group", "", "", "HM_Employees.EM_ID IN ('" + org.Li + "')")));
                object group = Site.Sql("SELECT s.ID FROM HR_RPT_Schema s JOIN HRMS_Users u ON u.ID = s.OwnerID WHERE u.Account = @p0", account);
                Assert.Equal(Sorted(org.Li), Site.LookupKeys(site.LookupFrame("/Public/F7SearchResult.aspx?type=employee&schemaID=" + group, org.Root)));
                Assert.Contains("<span>我的群组</span>", site.GetText("/Public/F7SchemaTree.aspx?type=employee&GroupType=Group&IsShowDetail=true"));
            }
        }

        [Fact]
        public void OtherKindsSearchTheirOwnItems()
        {
            string u = Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid system = Guid.NewGuid(), category = Guid.NewGuid(), job = Guid.NewGuid(), cls = Guid.NewGuid(), item = Guid.NewGuid(), workType = Guid.NewGuid();
            Site.Sql("INSERT INTO JobSystem (JobSystemID, JobSystemName) VALUES (@p0, @p1)", system, "体系" + u);
            Site.Sql("INSERT INTO ORG_JobCategory (ID, Name, JobSystemID) VALUES (@p0, @p1, @p2)", category, "管理类" + u, system);
            Site.Sql("INSERT INTO ORG_Job (ID, Name, JobCategoryID) VALUES (@p0, @p1, @p2), (@p3, 'other', NULL)", job, "经理" + u, category, Guid.NewGuid());
            Site.Sql("INSERT INTO HR_Base_ItemClass (FClassID, FName) VALUES (@p0, @p1)", cls, "入职方式" + u);
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, @p1, '01', @p2), (@p3, @p4, '01', 'other class')",
                item, cls, "校招" + u, Guid.NewGuid(), Guid.NewGuid());
            Site.Sql("INSERT INTO HM_EM_WorkType (FItemID, FNumber, FName) VALUES (@p0, @p1, @p2)", workType, u, "全职" + u);
            using (Site site = LoggedIn())
            {
                // jobs: the tree of job systems, a click on the category
                site.GetText("/Public/F7Select.aspx?SelectType=job&CustomRootItemData=KD01");
                Assert.Matches("nodedata=\"ORG_Jobcategory.ID\"[^>]*><span>管理类" + u, site.LookupFrame("/Public/F7Tree.aspx?ShowType=OrgUnit,Position&ShowLevel=3&SelectType=job", "KD01"));
                Assert.Equal(Sorted(job), Site.LookupKeys(site.LookupFrame(Content("job", "ORG_Jobcategory.ID", category.ToString(), ""), "KD01")));

                // public codes: fields from XMLF7/F7PublicCodeXML.xml, items of the class given as InParam
                site.GetText("/Public/F7Select.aspx?SelectType=pubcode&CustomRootItemData=10&InParam=" + cls + "&xmlpath=../XMLF7/F7PublicCodeXML.xml");
                Assert.Contains("<span>入职方式" + u + "</span>", site.LookupFrame("/Public/F7Tree.aspx?ShowType=OrgUnit,Position&ShowLevel=3&SelectType=pubcode&InParam=" + cls, "10"));
                string codes = site.LookupFrame(Content("pubcode", "", "", "", "tree", cls.ToString()), "10");
                Assert.Equal(Sorted(item), Site.LookupKeys(codes));
                Assert.Matches("<tr key=\"" + item + "\">\\s*<td>01</td><td>校招" + u + "</td>", codes);

                // a code table (fitem): the tree's node field HR_Base_Item.FNumber names the table's code
                site.GetText("/Public/F7Select.aspx?SelectType=HM_EM_WorkType&CustomRootItemData=KD01");
                Assert.Equal(Sorted(workType), Site.LookupKeys(site.LookupFrame(Content("HM_EM_WorkType", "HR_Base_Item.FNumber", u, ""), "KD01")));
            }
        }

        [Fact]
        public void UnitObjectivesOfAPositionOfferTheSiblingUnits()
        {
            Org org = new Org();
            Guid other = Site.CreateUnit(Site.LookupFramework(), org.Group, org.Root + ".0002", "人事部" + org.U, 4), objective = Guid.NewGuid();
            Site.Sql("INSERT INTO AP_Objective (ID, PerformerID, Content, FLevel) VALUES (@p0, @p1, @p2, 1)", objective, other, "招聘" + org.U);
            string inParam = org.Dept + ",1";
            using (Site site = LoggedIn())
            {
                site.GetText("/Public/F7Select.aspx?SelectType=unitobjective&CustomRootItemData=" + org.Root + "&InParam=" + inParam);
                // T-SQL "LIKE + column + '%'": unary plus on text
                string tree = site.LookupFrame("/Public/F7Tree.aspx?ShowType=OrgUnit,Position&ShowLevel=3&SelectType=unitobjective&InParam=" + inParam, org.Root);
                Assert.Contains("nodeid=\"" + other + "\" nodedata=\"AP_Objective.PerformerID\"><span>人事部" + org.U, tree);
                Assert.DoesNotContain("<span>财务部", tree);
                Assert.Equal(Sorted(objective), Site.LookupKeys(site.LookupFrame(Content("unitobjective", "AP_Objective.PerformerID", other.ToString(), "", "tree", inParam), org.Root)));
            }
        }

        [Fact]
        public void SearchesKeepToTheRangeAndCompareAsAsked()
        {
            Org org = new Org();
            Org elsewhere = new Org();
            string range = org.Root + "," + elsewhere.Root;
            using (Site site = LoggedIn())
            {
                site.GetText("/Public/F7Select.aspx?SelectType=employee");
                Func<string, string, string, string, string[]> search = (field, value, compare, within) => Site.LookupKeys(site.LookupFrame(Content("employee", field, value, compare), within));
                // a field that is not "table.column" adds no condition; a value is only a value
                Assert.Equal(Sorted(org.Zhang, org.Li), search("1; DROP TABLE HM_Employees", "x", "", org.Root));
                Assert.Equal(4, search("1; DROP TABLE HM_Employees", "x", "", range).Length);
                Assert.Equal(Sorted(org.Zhang, elsewhere.Li), search("HM_Employees.Code", "z" + org.U + ";l" + elsewhere.U, "exact", range));
                Assert.Empty(search("HM_Employees.Code", "z" + org.U.Substring(1), "exact", range));
                Assert.Equal(Sorted(org.Zhang, elsewhere.Zhang), search("HM_Employees.Name", "张三", "fuzzy", range));
                Assert.Empty(search("HM_Employees.Name", "' OR '1'='1", "fuzzy", range));
            }
            HRMSRuntime.DbSetting = new TestDbSetting();
            Assert.Equal(0, new F7Item { TableName = "no_such_table" }.GetSearchResult(null, null, null, null, null, null).Rows.Count);
        }

        [Fact]
        public void FoldersNestByNumber()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
            Guid owner = Guid.NewGuid();
            const string key = "job_F7_Schema";
            Guid parent = new Guid(F7SchemaManager.CreateFolder("上级", "01", "", owner, key));
            Guid child = new Guid(F7SchemaManager.CreateFolder("下级", "01.01", "", owner, key));
            Assert.Equal("上级文件夹不存在", F7SchemaManager.CreateFolder("孤儿", "02.01", "", owner, key));
            Assert.Equal("代码不能为空", F7SchemaManager.CreateFolder("空", "01.", "", owner, key));
            Assert.Equal("代码已经存在！", F7SchemaManager.CreateFolder("另一个", "01", "", owner, key));
            Assert.Matches("^[0-9a-f-]{36}$", F7SchemaManager.CreateFolder("上级", "01", "", Guid.NewGuid(), key));
            Assert.Equal(parent, Site.Sql("SELECT FParentID FROM HR_Item WHERE FItemID = @p0", child));
            Assert.Equal(2, Site.Sql("SELECT FLevel FROM HR_Item WHERE FItemID = @p0", child));

            Assert.Equal("true", F7SchemaManager.UpdateFolder(parent, "上级", "05", "改过"));
            Assert.Equal("05.01", Site.Sql("SELECT FNumber FROM HR_Item WHERE FItemID = @p0", child));
            Assert.Equal("true", F7SchemaManager.DeleteFolder(parent));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_Item WHERE FOwnerID = @p0", owner));
        }

        [Fact]
        public void CheckEmployeeRightAnswersByDataRange()
        {
            Org org = new Org();
            string account = Site.CreateUser("pw");
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, 'f7')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            string path = "/Public/GetDataForClient.aspx?source=CheckEmployeeRight";
            using (Site site = LoggedIn(account))
            {
                Assert.Equal("1", PostXmlText(site, path, "<root>" + Site.EmployeeOf(account) + "</root>"));
                Assert.Equal("3", PostXmlText(site, path, "<root></root>"));
                Assert.Equal("0", PostXmlText(site, path, "<root>" + org.Zhang + "</root>"));
                Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group,
                    new Guid("D6388136-CC5E-43D9-B5A2-393FF0D2D10C"), org.Root);
                Assert.Equal("1", PostXmlText(site, path, "<root>" + org.Zhang + "</root>"));
            }
        }

        [Fact]
        public void CalculatorXmlListsTheItemsOfItsKind()
        {
            Org org = new Org();
            Guid job = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Job (ID, Name) VALUES (@p0, 'j')", job);
            Site.Sql("INSERT INTO ORG_JobLevel (ID, JobID, Name) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), job, "高级" + org.U);
            Site.Sql("UPDATE ORG_Position SET JobID = @p0 WHERE ID = @p1", job, org.Position);
            using (Site site = LoggedIn())
            {
                Assert.Contains("<Item table=\"ORG_JobGrade\" field=\"Name\" name=\"Name\" showName=\"职等\"", site.GetText("/Public/GetDataForClient.aspx?source=GetCalCaculatorXml&Type=grade"));
                string indue = site.GetText("/Public/GetDataForClient.aspx?source=GetCalCaculatorXml&Type=EmployeeIndueCalculator&PositionID=" + org.Position);
                Assert.Contains("<Calculator type=\"EmployeeIndueCalculator\"><Item table=\"HM_Employees\"", indue);
                Assert.Contains("name=\"高级" + org.U + "\" />", indue);
            }
        }

        [Fact]
        public void DialogPagesTitleThemselvesByKind()
        {
            using (Site site = LoggedIn())
            {
                Assert.Contains("<title>辞退职员查询</title>", site.GetText("/Public/Dialog.aspx?type=employee&param=firewithdraw"));
                Assert.Contains("<title>选择绩效目标</title>", site.GetText("/Public/DialogPost.aspx?type=selectObjectByName"));
                Assert.Contains("<title>错误信息</title>", site.GetText("/Public/DialogInfo.aspx?type=error&title="));
                Assert.Contains("value=\"确定\"", site.GetText("/Public/QueryName.aspx"));
            }
        }
    }
}
