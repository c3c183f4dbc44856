using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Report schemes: my reports, the condition editor, organising and assigning schemes, history and
    /// statistical-analysis reports, group sites.
    /// </summary>
    public class ReportSchemeTests
    {
        private const string Root = "BDC25650-8BDE-1698-BA8C-169888169888";
        private const string FilterPage = "/Public/ReportFilter.aspx?IsReport=true&Type=EmployeeDetailInfo&xmlpath=../XML/FilterReport.xml&path=../Report/EmployeeDetailInfoStat.aspx";

        public ReportSchemeTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        private static Guid UserOf(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>A scheme of a report type maintained by the user, filed in a category when one is given.</summary>
        private static Guid Scheme(Guid owner, string name, string reportName, string category = null, int sort = 1)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_RPT_Schema (ID, Name, ReportName, OwnerID, Content) VALUES (@p0, @p1, @p2, @p3, '<Schema><Advance>KD01~总部</Advance><StatMode>1</StatMode></Schema>')",
                id, name, reportName, owner);
            if (category != null)
            {
                Site.Sql("INSERT INTO HR_RPT_CategorySchemes (ID, CategoryID, SchemeID, SortCode) VALUES (@p0, @p1, @p2, @p3)", Guid.NewGuid(), new Guid(category), id, sort);
            }
            return id;
        }

        private static string Script(string page)
        {
            MatchCollection m = Regex.Matches(page, "<script type=\"text/javascript\">([^<]*)</script>\\s*(?:<div class=\"aspNetHidden\">|</form>)");
            return m.Count == 0 ? string.Empty : m[m.Count - 1].Groups[1].Value;
        }

        /// <summary>The scheme the condition page shows as chosen (after 新建 or 另存为).</summary>
        private static Guid SelectedScheme(string page)
        {
            return new Guid(Regex.Match(page, "eID=\"([^\"]*)\" isSelected=\"true\"").Groups[1].Value);
        }

        private static Dictionary<string, string> Click(string target, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", "" } };
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return form;
        }

        [Fact]
        public void MyReportsListAnAssignedSchemeAndOpenItsReport()
        {
            string account = Site.CreateUser("pw");
            Guid position = Site.CreateOrg("报表测试公司", "人事经理");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(account), position);
            string other = Site.CreateUser("pw");
            Guid assigned = Scheme(UserOf(other), "在职人员分布", "EmpBaseInfoRpt", Root);
            Site.Sql("INSERT INTO HR_RPT_SchemaOwner (SchemaID, OwnerID, OwnerType) VALUES (@p0, @p1, 1)", assigned, position);
            Scheme(UserOf(other), "别人的方案", "EmpBaseInfoRpt", Root);

            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage refused = site.Get("/Report/MySchemeFrameset.aspx");
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());
                Guid user = UserOf(account);
                Assert.Equal(0, SchemeTypeTree.GetFavSchemeTypeTreeDataTable(user).Rows.Count);
                SchemeTypeTree.DefaultInsertData(user);
                SchemeTypeTree.DefaultInsertHistoryData(user);
                DataTable favourites = SchemeTypeTree.GetFavSchemeTypeTreeDataTable(user);
                Assert.Equal(new object[] { user, "0001", user }, new[] { favourites.Rows[0]["ID"], favourites.Rows[0]["Code"], favourites.Rows[0]["OwnerID"] });
                Assert.Equal("0001.0001", favourites.Rows[1]["Code"]);
                Assert.Equal("历史报表", SchemeTypeTree.GetFavSchemeHistoryType(user).Rows[0]["Name"]);
                Assert.Equal("0001", SchemeTypeTree.GetSchemeTypeTreeDataTable().Rows[0]["Code"]);

                string list = site.GetText("/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root);
                Assert.Contains("在职人员分布", list);
                Assert.DoesNotContain("别人的方案", list);
                Assert.Contains("当前类别名称：报表统一分类", list);
                string opened = Site.Text(site.PostBack("/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root, list, Click("lbWizard", "hdSchemaId", assigned.ToString())));
                Assert.Contains("window.open('../Report/HRBaseInfoReport_Default.aspx?schemaId=" + assigned + "&type=EmpBaseInfoRpt'", Script(opened));
                string detail = Site.Text(site.PostBack("/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root, list, Click("lbReportDetail", "hdSchemaId", assigned.ToString())));
                Assert.Contains("../Public/ReportFilter.aspx?IsReport=true&Type=EmpBaseInfoRpt", Script(detail));

                Assert.Contains("在职人员分布", site.GetText("/Report/MySchemeForCEO.aspx"));
                string wizard = site.GetText("/Report/SchemaWizard.aspx");
                Assert.Contains("在职人员分布", wizard);
                site.PostBack("/Report/SchemaWizard.aspx", wizard, Click("cbxIsDisplay"));
                Assert.Equal((short)0, Site.Sql("SELECT IsDisplay FROM HR_RPT_WizardSetting WHERE EmployeeID = @p0", Site.EmployeeOf(account)));
                Assert.Contains("src=\"../Report/x.aspx?a=1&amp;b=2\"", site.GetText("/Public/ReportDisplay.aspx?path=" + WebUtility.UrlEncode("../Report/x.aspx?a=1&b=2")));
            }
        }

        [Fact]
        public void ConditionEditorCreatesSavesAsSetsDefaultSubmitsAndDeletesSchemes()
        {
            string account = Site.CreateUser("pw");
            Guid user = UserOf(account);
            string condition = "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Name\" fieldName=\"姓名\" compare=\"like\" value=\"张\" last=\"AND\" valueType=\"String\" />";
            string sort = "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Code\" fieldName=\"职员代码\" sort=\"DESC\" />";
            string project = "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Name\" fieldName=\"姓名\" />";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText(FilterPage);
                Assert.Contains("fieldName=\"出生日期\"", page);

                Dictionary<string, string> form = Click("lbSaveScheme", "hdQueryName", "姓张的职员", "constr", condition + "$" + sort + "$" + project,
                    "hdSelect", WebUtility.UrlEncode(project), "hdWhere", WebUtility.UrlEncode(condition), "hdSort", WebUtility.UrlEncode(sort),
                    "hdAdvance", WebUtility.UrlEncode("KD01~总部"), "hdStatMode", "0");
                Assert.Contains("alert('请选择方案! ')", Script(Site.Text(site.PostBack(FilterPage, page, form))));

                form["__EVENTTARGET"] = "lbSchemeNew";
                string created = Site.Text(site.PostBack(FilterPage, page, form));
                Guid id = SelectedScheme(created);
                Assert.Contains("value=\"张\"", created);
                FilterSchema schema = new FilterSchema(id);
                Assert.Equal("EmployeeDetailInfo", schema.ReportName);
                Assert.Equal("KD01~总部", schema.HighLevels);
                Assert.Equal("HR_v_Report_EmployeeAllDetailInfo.Name LIKE '%张%'", SchemaConvert.GetSqlWhere(schema.Content));

                form["__EVENTTARGET"] = "lbSaveAs";
                site.PostBack(FilterPage, created, form);
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_Schema WHERE OwnerID = @p0", user));
                form["hdQueryName"] = "另一方案";
                site.PostBack(FilterPage, created, form);
                Assert.Equal(2L, Site.Sql("SELECT count(*) FROM HR_RPT_Schema WHERE OwnerID = @p0", user));

                form["__EVENTTARGET"] = "lbSetDefault";
                form["hdSchemeID"] = id.ToString();
                site.PostBack(FilterPage, created, form);
                Assert.Equal(FilterSchemeType.DefaultScheme, new FilterSchema(id).SchemeType);

                form["__EVENTTARGET"] = "lbsubmit";
                HttpResponseMessage submitted = site.PostBack(FilterPage, created, form);
                Assert.Equal(HttpStatusCode.Found, submitted.StatusCode);
                Assert.Equal("/Report/EmployeeDetailInfoStat.aspx", submitted.Headers.Location.ToString());

                form["__EVENTTARGET"] = "lbSchemeDeleted";
                site.PostBack(FilterPage, created, form);
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_Schema WHERE ID = @p0", id));
            }
        }

        [Fact]
        public void ConditionEditorLeavesOutFieldsTheEmployeeMayNotSee()
        {
            string account = Site.CreateUser("pw");
            Guid id = Guid.NewGuid();
            FilterSchema.CreateSchema(id, UserOf(account), "权限方案", "EmployeeDetailInfo", false, false, false, "<Schema/>",
                "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Name\" value=\"张\" />"
                + "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Birthday\" value=\"1990-01-01\" />"
                + "<Variable table=\"HM_Employees\" field=\"Name\" value=\"李\" /><Variable table=\"HM_Employees\" field=\"EMail\" value=\"x@example.com\" />", "", "");
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '数据权限')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", UserOf(account), group);
            Site.Sql("INSERT INTO HRMS_RightGroupTables (GroupID, TableName, RightType) VALUES (@p0, 'HR_v_Report_EmployeeAllDetailInfo', 1), (@p0, 'HM_Employees', 1)", group);
            Site.Sql("INSERT INTO HRMS_RightGroupFields (GroupID, TableName, FieldName) VALUES (@p0, 'HR_v_Report_EmployeeAllDetailInfo', 'Birthday')", group);
            Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'IsNeedCheckEmployeeDataRight', '1') ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = '1'");
            try
            {
                using (Site site = new Site())
                {
                    site.Login(account, "pw");
                    string path = FilterPage + "&IsNeedCheckPermission=true";
                    string page = Site.Text(site.PostBack(path, site.GetText(path), Click("lbSchemeSelected", "hdSchemeID", id.ToString())));
                    string conditions = Regex.Match(page, "<div id=\"tabCondition\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
                    Assert.Contains("1990-01-01", conditions);
                    Assert.DoesNotContain("value=\"张\"", conditions);
                    Assert.Contains("value=\"李\"", conditions);
                    Assert.DoesNotContain("x@example.com", conditions);
                }
            }
            finally
            {
                Site.Sql("UPDATE t_SystemProfile SET FValue = '0' WHERE FKey = 'IsNeedCheckEmployeeDataRight'");
            }
        }

        [Fact]
        public void SchemesAreFiledInFavouritesGivenOwnersMovedAndSorted()
        {
            string account = Site.CreateUser("pw");
            Guid user = UserOf(account);
            string colleague = Site.CreateUser("pw");
            Guid colleagueEmployee = Site.EmployeeOf(colleague);
            Guid first = Scheme(user, "甲方案", "EmpNewInfoRpt", Root, 1);
            Guid second = Scheme(user, "乙方案", "EmpNewInfoRpt", Root, 2);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // The list opens the favourites dialog for the chosen scheme and its owner; the dialog's picker opens that owner's category tree.
                string list = site.GetText("/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root);
                Assert.Contains("value=\"" + first + "\"", list);
                string favPath = "/Report/SetFavSchemeType.aspx?schemaId=" + first + "&ownerId=" + Regex.Match(list, "ownerId = '([^']*)'").Groups[1].Value;
                string fav = site.GetText(favPath);
                string tree = site.GetText("/Report/SchemeFavTypeTrees.aspx?action=set&ownerid=" + Regex.Match(fav, "ownerId = '([^']*)'").Groups[1].Value);
                string often = Regex.Match(tree, "nodeid=\"([^\"]*)\"[^>]*>\\s*<span>常用报表").Groups[1].Value;
                Assert.Equal(Site.Sql("SELECT ID FROM HR_RPT_SchemeType WHERE OwnerID = @p0 AND Code = '0001.0001'", user).ToString(), often);

                Assert.Contains("pageReturnValue=true", Script(Site.Text(site.PostBack(favPath, fav,
                    new Dictionary<string, string> { { "hdCategoryID", often }, { "imgBtnOk", "确定" } }))));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0 AND CategoryID = @p1", first, new Guid(often)));
                Assert.Contains("甲方案", site.GetText("/Report/MySchemeList.aspx?isfav=1&type=1&parentid=" + often));

                site.GetText("/Report/SchemeFavTypeTrees.aspx?ownerid=" + colleagueEmployee);
                object colleagueOften = Site.Sql("SELECT ID FROM HR_RPT_SchemeType WHERE OwnerID = @p0 AND Code = '0001.0001'", UserOf(colleague));
                string add = site.GetText("/Report/SchemaOwnerAdd.aspx?schemaId=" + second);
                Dictionary<string, string> owner = Click("lbSure", "ddlType", "0", "hdOwnerID", colleagueEmployee.ToString(), "hdTypeID", colleagueOften.ToString());
                Assert.Contains("添加拥有者成功", Script(Site.Text(site.PostBack("/Report/SchemaOwnerAdd.aspx?schemaId=" + second, add, owner))));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0 AND CategoryID = @p1", second, colleagueOften));
                Assert.Contains("该拥有者已经存在", Script(Site.Text(site.PostBack("/Report/SchemaOwnerAdd.aspx?schemaId=" + second, add, owner))));
                string remove = site.GetText("/Report/SchemaOwnerDelete.aspx?schemaId=" + second + "&DeleteItemsID=" + colleagueEmployee);
                Assert.Contains(colleague, remove);
                site.PostBack("/Report/SchemaOwnerDelete.aspx?schemaId=" + second + "&DeleteItemsID=" + colleagueEmployee, remove,
                    new Dictionary<string, string> { { "imgBtnSure", "确定" } });
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_SchemaOwner WHERE SchemaID = @p0", second));
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0 AND CategoryID = @p1", second, colleagueOften));

                string sort = site.GetText("/Report/SchemeSort.aspx?parentId=" + Root);
                site.PostBack("/Report/SchemeSort.aspx?parentId=" + Root, sort, Click("lbsave", "sortValue", second + "!" + first));
                Assert.Equal(1, Site.Sql("SELECT SortCode FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0", second));

                string move = site.GetText("/Report/SchemaMove.aspx?schemaId=" + first);
                Assert.Contains("操作成功", Script(Site.Text(site.PostBack("/Report/SchemaMove.aspx?schemaId=" + first, move,
                    new Dictionary<string, string> { { "imgBtnSure", "确定" }, { "hdEmployeeId", colleagueEmployee.ToString() }, { "txtEmployeeName", colleague } }))));
                Assert.Equal(UserOf(colleague), Site.Sql("SELECT OwnerID FROM HR_RPT_Schema WHERE ID = @p0", first));
                Assert.Contains("你不是此方案的维护者", site.GetText("/Report/SchemaMove.aspx?schemaId=" + first));

                string other = site.GetText("/Report/MOtherSchemeType.aspx");
                Assert.Contains("必须先选择要维护的用户", Script(Site.Text(site.PostBack("/Report/MOtherSchemeType.aspx", other, Click("lbSure")))));
                Assert.Contains("MySchemeFrameset.aspx?emid=" + colleagueEmployee + "&PaClsTypeID=0",
                    Script(Site.Text(site.PostBack("/Report/MOtherSchemeType.aspx", other, Click("lbSure", "hdUserID", colleagueEmployee.ToString())))));
            }
        }

        [Fact]
        public void AdministratorMarksASchemeAssignableAndSeesItInTheCategory()
        {
            Guid scheme = Scheme(UserOf(Site.CreateUser("pw")), "可分配的方案", "EmpDimissionInfoRpt");
            using (Site site = new Site())
            {
                site.Login("administrator", "");
                string page = site.GetText("/Report/SetSchemeAssign.aspx?SchemeID=" + scheme);
                Assert.Contains("可分配的方案", page);
                Assert.Contains("此方案已成功设置为可分配方案", Script(Site.Text(site.PostBack("/Report/SetSchemeAssign.aspx?SchemeID=" + scheme, page,
                    new Dictionary<string, string> { { "imgBtnOk", "确定" } }))));
                Assert.Contains("此方案已成功设置为可分配方案", Script(Site.Text(site.PostBack("/Report/SetSchemeAssign.aspx?SchemeID=" + scheme, page,
                    new Dictionary<string, string> { { "hdCategoryID", Root }, { "imgBtnOk", "确定" } }))));
                Assert.True(CategorySchemes.IsSchemeType(scheme));
                Assert.Contains("可分配的方案", site.GetText("/Report/ManagerSchemeList.aspx?parentid=" + Root));
                Assert.Contains("报表统一分类", site.GetText("/Report/SchemeTypeTrees.aspx"));
                Assert.Contains("ErrHandle/ErrorInfo.aspx", site.Get("/Report/MSchemeLeftTree.aspx").Headers.Location.ToString());
            }
        }

        [Fact]
        public void HistoryReportOpensAsPdfFromTheWebFolder()
        {
            string account = Site.CreateUser("pw");
            Guid user = UserOf(account), id = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_RPT_History (FRptHistoryID, FHistoryCode, FHistoryName, RptCategory, FUserID, FRptFile) VALUES (@p0, 'H001', '三月人员月报', '人事报表', @p1, @p2)",
                id, user, System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 history"));
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string list = site.GetText("/Report/MyHistoryList.aspx?userid=" + user);
                Assert.Contains("三月人员月报", list);
                string viewed = Site.Text(site.PostBack("/Report/MyHistoryList.aspx?userid=" + user, list,
                    new Dictionary<string, string> { { "hdSchemaId", id.ToString() }, { "bntViewRpt", "查看报表" } }));
                Assert.Contains("PDFRptView.aspx?fieName=" + id + "'", viewed);
                Assert.Contains("HistoryRpt\\" + id + ".pdf", site.GetText("/Report/PDFRptView.aspx?fieName=" + id));
                Assert.Equal("%PDF-1.4 history", site.GetText("/Report/HistoryRpt/" + id + ".pdf"));
            }
        }

        [Fact]
        public void StatisticalAnalysisReportIsServedWithItsPictures()
        {
            int report = new Random().Next(100000, 999999);
            byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            Site.Sql("INSERT INTO t_HR_StatAnalysisRpt (FID, FName, FContent) VALUES (@p0, '年度人员结构分析', @p1)", report,
                System.Text.Encoding.UTF8.GetBytes("<Table><tr><td>第一页</td></tr></Table><Table><tr><td>第二页</td></tr></Table>"));
            Site.Sql("INSERT INTO t_HR_StatAnalysisRptPicture (FID, FRptID, FSheetID, FReportPictureBlob) VALUES (@p0, @p0, 2, @p1)", report, picture);
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("ErrHandle/ErrorInfo.aspx", site.Get("/Report/StatAnalysisRptList.aspx").Headers.Location.ToString());
                DataTable list = WebReport.GetStatAnalysisRptList(UserOf(account));
                Assert.Contains(list.Select(), r => r["FName"].ToString() == "年度人员结构分析");

                string detail = site.GetText("/Report/DataAreaPic.aspx?RptID=" + report);
                Assert.Contains("第二页</td></tr></Table>\r\n<img src='StatAnalysisReportPicture.aspx?PictureID=" + report + "'>", detail);
                Assert.Equal(picture, site.Get("/Report/StatAnalysisReportPicture.aspx?PictureID=" + report).Content.ReadAsByteArrayAsync().Result);
            }
        }

        [Fact]
        public void GroupSitesComeFromTheControlCentreServiceTheSystemParameterNames()
        {
            string account = Site.CreateUser("pw");
            int site1 = new Random().Next(100000, 999999);
            Site.Sql("INSERT INTO t_HR_CCWebSite (FID, FName, FURL, FAccountCode, FRemark, FUserAccount) VALUES (@p0, '上海分公司', 'http://sh.example/hr', '002', '华东', @p1),"
                + " (@p0 + 1, '北京分公司', 'http://bj.example/hr', '003', '华北', 'someone')", site1, account);
            Site.Sql("INSERT INTO HRMS_Users (ID, Account, Name, UserType, FOpenPwd) VALUES (@p0, @p1, '集成用户', 4, 'open')", Guid.NewGuid(), "cc" + site1);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("ErrHandle/ErrorInfo.aspx", site.Get("/Report/MyCCWebSiteList.aspx").Headers.Location.ToString());
                Assert.StartsWith("true!@!cc", site.GetText("/Report/ClientGetData.aspx?source=GetIntegrationUserInfo&accountid=1&centerUrl=" + WebUtility.UrlEncode(Site.BaseUrl)));
            }

            string url = BaseInfo.GetSystemParamValue("HRControlCenter", "WebSiteAddress").Rows[0]["FValue"].ToString();
            Assert.Equal(Site.BaseUrl, url);
            string acct = BaseInfo.GetSystemParamValue("HRControlCenter", "AccountNumber").Rows[0]["FValue"].ToString();
            DataSet sites = (DataSet)WebServiceUtil.InvokeWebservice(url + "/WebServices/ControlCenterService.asmx", "HrWebService", "ControlCenterService",
                "GetWebSites", new object[] { acct, account });
            Assert.Equal(1, sites.Tables[0].Rows.Count);
            Assert.Equal("http://sh.example/hr", sites.Tables[0].Rows[0]["FURL"]);
            Assert.Equal("FURL", sites.Tables[0].Columns[2].ColumnName);
            Assert.ThrowsAny<Exception>(() => WebServiceUtil.InvokeWebservice(url + "/WebServices/ControlCenterService.asmx", "HrWebService",
                "ControlCenterService", "GetWebSites", new object[] { "99", account }));
        }

        [Fact]
        public void CompanyTreeShowsTheGroupsAndCompaniesOfTheUsersRange()
        {
            string account = Site.CreateUser("pw");
            object fw = Site.BaseFramework();
            string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 4);
            Guid group = Site.CreateUnit(fw, null, code, "华东集团", 1);
            Site.CreateUnit(fw, group, code + ".0001", "上海公司", 2);
            Site.CreateUnit(fw, group, code + ".0002", "财务部", 3);
            Site.GrantRanges(account, code, "8E786925-EC61-46ED-A4E4-532394E9C558");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string tree = site.GetText("/Public/CompanyTree.aspx");
                Assert.Contains("nodeindex=\"0\" nodetype=\"businessGroup\" nodedata=\"" + code + "\"", tree);
                Assert.Contains("nodeindex=\"0.0\" nodetype=\"company\" nodedata=\"" + code + ".0001\"", tree);
                Assert.DoesNotContain("财务部", tree);
            }
        }

        [Fact]
        public void SchemaContentGivesTheReportsSql()
        {
            XmlDocument content = SchemaFactory.Instance.CreateSchemaContent(
                "<Variable table=\"HM_Employees\" field=\"Name\" fieldName=\"姓名\" /><Variable table=\"x; drop\" field=\"y\" fieldName=\"坏\" />",
                "<JoinTable>HM_Employees</JoinTable><JoinTable key=\"EM_ID\">HM_EM_WorkInfo</JoinTable>",
                "<Variable table=\"HM_Employees\" field=\"Name\" compare=\"=\" value=\"O'Neil\" last=\"or\" left=\"(\" />"
                + "<Variable table=\"HM_Employees\" field=\"Age\" compare=\"&gt;=\" value=\"30\" valueType=\"Num\" right=\")\" last=\"AND\" />"
                + "<Variable table=\"HM_Employees\" field=\"Code\" compare=\"; delete\" value=\"1\" />",
                "<Variable table=\"HM_Employees\" field=\"Code\" sort=\"DESC\" />", "KD01~总部", "<Mode>2</Mode>", "", "");
            Assert.Equal("HM_Employees.Name AS [姓名]", SchemaConvert.GetSqlSelect(content));
            Assert.Equal("(HM_Employees.Name = 'O''Neil' OR HM_Employees.Age >= 30)", SchemaConvert.GetSqlWhere(content));
            Assert.Equal("HM_Employees.Code DESC", SchemaConvert.GetSqlOrder(content));
            SchemaContentParser parser = new SchemaContentParser(content, true);
            Assert.Equal("KD01~总部", parser.Advance.InnerText);
            Assert.Equal("2", parser.StatMode.InnerText);
            Assert.Equal("SELECT HM_Employees.Name AS [姓名] FROM HM_Employees LEFT JOIN HM_EM_WorkInfo ON HM_EM_WorkInfo.EM_ID = HM_Employees.EM_ID"
                + " WHERE (HM_Employees.Name = 'O''Neil' OR HM_Employees.Age >= 30) ORDER BY HM_Employees.Code DESC", parser.Sql);
        }

        [Fact]
        public void UsersSchemesAreTheirOwnAndThoseGivenToTheirUnitWithOneStraightShowPerReport()
        {
            string account = Site.CreateUser("pw");
            Guid user = UserOf(account);
            Guid position = Site.CreateOrg("范围测试公司", "专员");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(account), position);
            object company = Site.Sql("SELECT c.ID FROM ORG_Position p JOIN ORG_Unit d ON d.ID = p.UnitID JOIN ORG_Unit c ON c.ID = d.ParentID WHERE p.ID = @p0", position);
            Guid mine = Scheme(user, "我的", "EmpRedeployInfo"), straight = Scheme(user, "直接进入", "EmpRedeployInfo");
            Guid given = Scheme(UserOf(Site.CreateUser("pw")), "公司的", "EmpRedeployInfo");
            Scheme(UserOf(Site.CreateUser("pw")), "不相干的", "EmpRedeployInfo");
            SchemaOwnersManager.Instance.Insert(new FilterSchema(given), (Guid)company, 2);

            List<string> names = new List<string>();
            foreach (FilterSchema schema in FilterSchema.ListByUser(user, "emPredeployinfo"))
            {
                names.Add(schema.Name);
            }
            Assert.Equal(new[] { "我的", "直接进入", "公司的" }, names.ToArray());
            Assert.Equal("范围测试公司", SchemaOwnersManager.Instance.GetISchemaOwners(new FilterSchema(given), (Guid)company).Name);

            FilterSchema.SetPersonalSchemeType(mine, user, "EmpRedeployInfo", FilterSchemeType.StraightShow);
            FilterSchema.SetPersonalSchemeType(straight, user, "EmpRedeployInfo", FilterSchemeType.StraightShow);
            Assert.Equal(FilterSchemeType.Normal, new FilterSchema(mine).SchemeType);
            Assert.Equal(FilterSchemeType.PublicPersonScheme, new FilterSchema(straight).SchemeType);
            Assert.True(FilterSchema.CanBeDelete(mine.ToString(), user.ToString()));
            Assert.False(FilterSchema.CanBeDelete(given.ToString(), user.ToString()));
        }

        [Fact]
        public void SchemesCreatedOnAConditionPageAreListedSortedOpenedAndAssignedFromTheSchemeLists()
        {
            string account = Site.CreateUser("pw");
            Guid first, second;
            string mine = "/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root, all = "/Report/ManagerSchemeList.aspx";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText(FilterPage);
                Dictionary<string, string> form = Click("lbSchemeNew", "hdQueryName", "方案一" + account, "constr", "$$", "hdStatMode", "0");
                first = SelectedScheme(Site.Text(site.PostBack(FilterPage, page, form)));
                form["hdQueryName"] = "方案二" + account;
                second = SelectedScheme(Site.Text(site.PostBack(FilterPage, page, form)));

                string sort = site.GetText("/Report/SchemeSort.aspx?parentId=" + Root);
                site.PostBack("/Report/SchemeSort.aspx?parentId=" + Root, sort, Click("lbsave", "sortValue", second + "!" + first));
                string list = site.GetText(mine);
                Assert.True(list.IndexOf("方案二" + account) < list.IndexOf("方案一" + account));
                Assert.Contains("window.open('../Report/EmployeeDetailInfoStat.aspx?SchemaId=" + first + "&type=EmployeeDetailInfo'",
                    Script(Site.Text(site.PostBack(mine, list, Click("lbWizard", "hdSchemaId", first.ToString())))));
            }
            using (Site site = new Site())
            {
                site.Login("administrator", "");
                string list = site.GetText(all);
                Assert.Contains("方案一" + account, list);
                Assert.Contains("../Public/ReportFilter.aspx?IsReport=true&Type=EmployeeDetailInfo",
                    Script(Site.Text(site.PostBack(all, list, Click("lbReportDetail", "hdSchemaId", second.ToString())))));
                string assign = site.GetText("/Report/SetSchemeAssign.aspx?SchemeID=" + second);
                Assert.Contains("此方案已成功设置为可分配方案", Script(Site.Text(site.PostBack("/Report/SetSchemeAssign.aspx?SchemeID=" + second, assign,
                    new Dictionary<string, string> { { "hdCategoryID", Root }, { "imgBtnOk", "确定" } }))));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0", second));
            }

            Guid rule = Guid.NewGuid();
            FilterSchema.CreateSchema(rule, UserOf(account), "预警条件", "PreviseAdvSearch", false, false, false, "<Schema/>", "", "", "");
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0", rule));
        }
    }
}
