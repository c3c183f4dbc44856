using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Common.Exceptions;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.DataAccess.ReportDB;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Custom reports and prints: module list, designer list, designer frame, data dictionary, advanced filter, delete.
    /// </summary>
    public class CustomReportTests
    {
        private const string ReportsDir = "ca19c5a9-7ff8-43a4-9d4e-26b3bddd13bc";
        private const string PrintsDir = "9550955c-6e7d-47b7-8fbf-ea62570d5a3e";

        public CustomReportTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        private static Guid UserOf(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        private static Guid Table(string name, string sysName)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Tables (ID, Name, Name_Cht, Name_En, sys_table_name) VALUES (@p0, @p1, @p1, @p2, @p3)", id, name, sysName + " en", sysName);
            return id;
        }

        private static Guid Field(Guid table, string name, string sysName, string type, Guid? refField = null)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Fields (ID, TableID, Name, Name_CHT, Name_EN, sys_field_name_, DataType, RefFieldID, FbusinessTypeID, Sequence_) VALUES (@p0, @p1, @p2, @p2, @p2, @p3, @p4, @p5, 'BT01', 1)",
                id, table, name, sysName, type, (object)refField ?? DBNull.Value);
            return id;
        }

        private static Guid Report(Guid owner, string name, int category, int isDefault, int issued, string contents)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_RPT_WebReport (ID, Name, ReportType, Contents, Category, OwnerID, IsDefault, IsIssued) VALUES (@p0, @p1, 1, @p2, @p3, @p4, @p5, @p6)",
                id, name, contents, category, owner, isDefault, issued);
            return id;
        }

        private static Guid Grant(string account, params Guid[] rights)
        {
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '报表组')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", UserOf(account), group);
            foreach (Guid right in rights)
            {
                Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1)", group, right);
            }
            return group;
        }

        private static string Script(string page)
        {
            MatchCollection m = Regex.Matches(page, "<script type=\"text/javascript\">([^<]*)</script>");
            return m.Count == 0 ? string.Empty : m[m.Count - 1].Groups[1].Value;
        }

        private static string Hidden(string page, string name)
        {
            return WebUtility.HtmlDecode(Regex.Match(page, "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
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

        private static void BuildDictionary()
        {
            DictReport dict = new DictReport();
            foreach (string culture in new[] { "zh-chs", "zh-cht", "en" })
            {
                dict.Upgrade(culture, 1);
            }
        }

        [Fact]
        public void ModuleListShowsThePublishedReportsAndBuiltInReportsTheUserHoldsBehindTheLicenceCheck()
        {
            string account = Site.CreateUser("pw");
            Guid granted = Report(Guid.Empty, "人员花名册" + account, 0, 0, 1, "");
            Guid notGranted = Report(Guid.Empty, "未授权报表" + account, 0, 0, 1, "");
            Guid unpublished = Report(Guid.Empty, "未发布报表" + account, 0, 0, 0, "");
            Guid builtIn = new Guid("9EEC379B-C320-438B-8F5F-DD7D979144CF");
            foreach (Guid id in new[] { granted, notGranted, unpublished })
            {
                Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name, IsReport) VALUES (@p0, @p1, 2, 'r', 1)", id, new Guid(ReportsDir));
            }
            Grant(account, granted, unpublished, builtIn);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                HttpResponseMessage refused = site.Get("/Report/WebReport_Main.aspx?ReportType=1");
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());
            }
            DataTable reports = WebReport.GetPemissionReportList(Site.EmployeeOf(account), 1, 1);
            Assert.Equal(granted, (Guid)Assert.Single(reports.Select())["ID"]);
            Assert.Equal(0, WebReport.GetPemissionReportList(Site.EmployeeOf(account), 2, 1).Rows.Count);
            DataTable buildIn = WebReport.GetBuildInPemissionReports(Site.EmployeeOf(account), new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"), 1);
            Assert.Equal("员工基本信息", buildIn.Rows[0]["Name"]);
        }

        [Fact]
        public void DesignerListRenamesAndPublishesTheUsersReportsAndPrints()
        {
            string account = Site.CreateUser("pw");
            Guid user = UserOf(account);
            Guid mine = Report(user, "我的报表" + account, 0, 0, 0, "<Report/>");
            Report(UserOf(Site.CreateUser("pw")), "别人的报表" + account, 0, 0, 0, "");
            Report(Guid.Empty, "内置报表" + account, 0, 1, 0, "");
            Guid print = Report(user, "我的打印" + account, 1, 0, 0, "");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string list = site.GetText("/Report/WebReport_List.aspx?Category=0");
                Assert.Contains("我的报表" + account, list);
                Assert.Contains("内置报表" + account, list);
                Assert.DoesNotContain("别人的报表" + account, list);
                Assert.DoesNotContain("我的打印" + account, list);

                string renamed = Site.Text(site.PostBack("/Report/WebReport_List.aspx?Category=0", list, Click("lbnChangeReportName", "reportId", mine.ToString(), "reportName", "花名册" + account)));
                Assert.Contains("花名册" + account, renamed);
                string issued = Site.Text(site.PostBack("/Report/WebReport_List.aspx?Category=0", renamed, Click("lbnIssueReport", "reportId", mine.ToString())));
                Assert.Contains("花名册" + account + " 发布成功", Script(issued));
                Assert.Equal(1, Site.Sql("SELECT IsIssued FROM HR_RPT_WebReport WHERE ID = @p0", mine));
                Assert.Equal(new Guid(ReportsDir), Site.Sql("SELECT ParentID FROM HRMS_Rights WHERE ID = @p0 AND IsReport = 1", mine));
                Assert.Contains("该报表已发布", Script(Site.Text(site.PostBack("/Report/WebReport_List.aspx?Category=0", issued, Click("lbnIssueReport", "reportId", mine.ToString())))));
                Assert.Contains("要发布的报表不存在", Script(Site.Text(site.PostBack("/Report/WebReport_List.aspx?Category=0", issued, Click("lbnIssueReport", "reportId", "")))));

                string prints = site.GetText("/Report/WebReport_List.aspx?Category=1");
                Assert.Contains("人事之职员信息", prints);
                site.PostBack("/Report/WebReport_List.aspx?Category=1", prints, Click("lbnIssueReport", "reportId", print.ToString()));
                Assert.Equal(new Guid(PrintsDir), Site.Sql("SELECT ParentID FROM HRMS_Rights WHERE ID = @p0", print));
            }
        }

        [Fact]
        public void DesignerFetchesRecordSetsSavesCoverSavesAndPublishesAReport()
        {
            string account = Site.CreateUser("pw");
            Guid table = Table("设计用表", "t_design_" + account);
            Field(table, "姓名", "Name", "nvarchar");
            string name = "设计报表" + account;
            string fixedFormat = "<Report><Cell table=\"t_design_" + account + "\" field=\"Name\" /></Report>";
            Guid id;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("ErrHandle/ErrorInfo.aspx", site.Get("/Report/WebReport.aspx").Headers.Location.ToString());

                string frame = site.GetText("/Report/WebReportFrame.aspx");
                string rs = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnCreateRsXml", "strSql", "SELECT Code, Name FROM HM_Employees WHERE Code = '" + account + "'", "TypeNum", "2")));
                Assert.Equal("parent.f_setRsXmlSrc(2);", Script(rs));
                string rsPath = new Uri(Hidden(rs, "rsXmlSrc")).AbsolutePath;
                string rsXml = site.GetText(rsPath);
                Assert.Contains("<s:AttributeType name=\"code\"", rsXml);
                Assert.Contains("<z:row code=\"" + account + "\" name=\"" + account + "\" />", rsXml);
                site.PostBack("/Report/WebReportFrame.aspx", rs, Click("lbnDeleteRsXml"));
                Assert.Equal(HttpStatusCode.NotFound, site.Get(rsPath).StatusCode);
                string none = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnCreateRsXml", "strSql", "SELECT Code FROM HM_Employees WHERE 1 = 0")));
                Assert.Contains("没有符合要求的结果", Script(none));

                string saved = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnSaveFormatXml", "reportName", name + "|3",
                    "formatXml", "<Report><Cell table=\"t_design_" + account + "\" field=\"Code\" /></Report>")));
                Assert.Equal(name, Hidden(saved, "CurrReportName"));
                id = WebReport.GetReportId(name, 0);
                Assert.Equal(new object[] { 3, UserOf(account), 0 }, new[] { Site.Sql("SELECT ReportType FROM HR_RPT_WebReport WHERE ID = @p0", id),
                    Site.Sql("SELECT OwnerID FROM HR_RPT_WebReport WHERE ID = @p0", id), Site.Sql("SELECT IsIssued FROM HR_RPT_WebReport WHERE ID = @p0", id) });

                Assert.Contains("引用表/字段t_design_" + account + ".Code不存在", Script(Site.Text(site.PostBack("/Report/WebReportFrame.aspx", saved, Click("lbnIssueReport", "reportName", name)))));
                Assert.Contains("报表保存成功", Script(Site.Text(site.PostBack("/Report/WebReportFrame.aspx", saved, Click("lbnCoverSaveFormatXml", "formatXml", fixedFormat)))));
                Assert.Contains(name + "发布成功", Script(Site.Text(site.PostBack("/Report/WebReportFrame.aspx", saved, Click("lbnIssueReport", "reportName", name)))));
                Assert.Equal(1, Site.Sql("SELECT IsIssued FROM HR_RPT_WebReport WHERE ID = @p0", id));

                string opened = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnGetFormatXml", "reportId", id.ToString())));
                Assert.Equal(fixedFormat, Hidden(opened, "formatXml"));
                Assert.Equal("3", Hidden(opened, "ReportType"));
            }
            using (Site other = new Site())
            {
                other.Login(Site.CreateUser("pw"), "pw");
                string frame = other.GetText("/Report/WebReportFrame.aspx");
                // Another user opens the report to view it: the saved format, without the design tools.
                string view = Site.Text(other.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnGetFormatXml", "reportId", id.ToString(), "userType", "1")));
                Assert.Equal("parent.getFormatXmlForUser();", Script(view));
                Assert.Equal(name, Hidden(view, "CurrReportName"));
                Assert.Equal(fixedFormat, Hidden(view, "formatXml"));
                string refused = Site.Text(other.PostBack("/Report/WebReportFrame.aspx", frame, Click("lbnCoverSaveFormatXml", "CurrReportName", name, "formatXml", "<Report/>")));
                Assert.Contains("您不是该报表的所有者", Script(refused));
                Assert.NotEqual("<Report/>", Site.Sql("SELECT Contents FROM HR_RPT_WebReport WHERE Name = @p0", name));
            }
        }

        [Fact]
        public void RebuildingTheDictionaryInsertsPayFieldsAndWritesTheFilesIntoTheSite()
        {
            string account = Site.CreateUser("pw");
            Site.Sql("INSERT INTO HRMS_Tables (ID, Name, sys_table_name) SELECT newid(), '补员增', 't_paNewdata' WHERE NOT EXISTS (SELECT 1 FROM HRMS_Tables WHERE sys_table_name = 't_paNewdata')");
            Site.Sql("INSERT INTO t_PAItem (FItemID, FItemName, FEmpField, FDataType, FFieldSize, Fweisu) VALUES (1101, '岗位工资', 'FPA1101', 6, 18, 2), (1102, '员工号', 'FEmpNo', 200, 20, 0) ON CONFLICT DO NOTHING");
            Guid code = Field(Table("公共代码", "HR_Base_PublicCode"), "名称", "FName", "nvarchar");
            Guid table = Table("字典用表" + account, "t_dict_" + account);
            Field(table, "学历", "Degree", "nvarchar", code);
            Field(table, "入职日期", "JoinDate", "datetime");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string path = "/Report/WebReportXmlUpgrade.aspx?IsRebulidAll=true";
                string done = Site.Text(site.PostBack(path, site.GetText(path), Click("lbSure")));
                Assert.Contains("重新生成成功", done);
                Assert.Equal(new object[] { "decimal", 18, true, "2" }, new[] { Site.Sql("SELECT DataType FROM HRMS_Fields WHERE sys_field_name_ = 'FPA1101'"),
                    Site.Sql("SELECT DataLength FROM HRMS_Fields WHERE sys_field_name_ = 'FPA1101'"), Site.Sql("SELECT Sequence_ >= 100 FROM HRMS_Fields WHERE sys_field_name_ = 'FPA1101'"),
                    Site.Sql("SELECT FWeiSu FROM HRMS_Fields WHERE sys_field_name_ = 'FPA1101'") });
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HRMS_Fields WHERE sys_field_name_ = 'FEmpNo'"));
                Assert.True(new DictReport().Changed);

                // What the designer host (WebReport.aspx) does behind its licence check.
                DictReport dict = new DictReport();
                Assert.EndsWith(Path.Combine("SiteFile", "WebUI", "XML", "hrdb.xml"), dict.GetDbXmlPath("zh-chs", ""));
                dict.UpdateHrdbXml("zh-chs", "");
                dict.UpdateHrdbXml("en", "");
                dict.Changed = false;
                string hrdb = site.GetText("/XML/hrdb.xml");
                Assert.Contains("<NAME>字典用表" + account + "</NAME><TABLE_NAME>t_dict_" + account + "</TABLE_NAME>", hrdb);
                Assert.Contains("<NAME>学历</NAME><FIELD_NAME>Degree</FIELD_NAME><DATA_TYPE>STRING</DATA_TYPE><REF_NAME>HR_Base_PublicCode.FName.BT01</REF_NAME>", hrdb);
                Assert.Contains("<FIELD_NAME>JoinDate</FIELD_NAME><DATA_TYPE>DATETIME</DATA_TYPE>", hrdb);
                Assert.Contains("<NAME>t_dict_" + account + " en</NAME>", site.GetText("/XML/hrdbEN.xml"));
            }
        }

        [Fact]
        public void AdvancedFilterBuildsConditionsFromTheDictionaryAndDefaultsToTheUsersUnits()
        {
            string account = Site.CreateUser("pw");
            Guid position = Site.CreateOrg("筛选公司" + account, "专员");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(account), position);
            Guid table = Table("筛选表" + account, "t_filter_" + account);
            Field(table, "姓名", "Name", "nvarchar");
            Field(table, "入职日期", "JoinDate", "datetime");
            Field(table, "职员ID", "EmployeeID", "uniqueidentifier");
            BuildDictionary();
            Guid report = Report(UserOf(account), "筛选报表" + account, 0, 0, 1, "");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/Report/WebReport_FilterAdv.aspx");
                string built = Site.Text(site.PostBack("/Report/WebReport_FilterAdv.aspx", page, Click("lbnInit", "reportID", report.ToString(), "selectTables", "筛选表" + account,
                    "selectFields", "Name|JoinDate|EmployeeID~员工姓名|入职日期|职员ID")));
                Assert.Contains("<Variable fieldId=\"员工姓名\" fieldName=\"员工姓名\" valueType=\"String\" valueRef=\"\" />", built);
                Assert.Contains("<Variable fieldId=\"入职日期\" fieldName=\"入职日期\" valueType=\"Date\" valueRef=\"\" />", built);
                Assert.DoesNotContain("fieldId=\"职员ID\"", built);
                Assert.Contains("<Variable table=\"TempTable\" field=\"员工姓名\" fieldName=\"员工姓名\" sort=\"ASC\" >", built);
                Assert.Contains("value=\"筛选公司" + account + "\"", built);
                Assert.Contains("value=\"人事部\"", built);
                Assert.Contains("<Variable fieldId=\"姓名\" fieldName=\"姓名\" valueType=\"String\"", Site.Text(site.PostBack("/Report/WebReport_FilterAdv.aspx", page,
                    Click("lbnInit", "reportID", report.ToString(), "hdIsCustomSql", "true", "selectFields", "姓名|职员ID~x", "hdselectFieldTypes", "1|1"))));
            }
        }

        [Fact]
        public void DeletingRemovesTheChosenCustomReportsWithTheirRightsButNotBuiltInOnes()
        {
            string account = Site.CreateUser("pw");
            Guid custom = Report(UserOf(account), "要删的报表" + account, 0, 0, 0, "<Report/>");
            WebReport.IssueReport(custom, new Guid(ReportsDir));
            Grant(account, custom);
            Guid builtIn = Report(Guid.Empty, "内置的报表" + account, 0, 1, 0, "");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string path = "/Report/WebReport_Delete.aspx?ItemsID=" + custom + "," + builtIn;
                string page = site.GetText(path);
                Assert.Contains("要删的报表" + account + ",内置的报表" + account, page);
                string done = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "btnSave", "确定" } }));
                Assert.Contains("m_dictReturn = true;window.close();", done);
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_WebReport WHERE ID = @p0", custom));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HRMS_Rights WHERE ID = @p0", custom));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HRMS_RightGroupRights WHERE RightID = @p0", custom));
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_WebReport WHERE ID = @p0", builtIn));
        }

        [Fact]
        public void DictionaryMustBeGeneratedFirstAndAnIncrementalUpgradeRefreshesOnlyTheChangedTables()
        {
            Site.Sql("DELETE FROM HR_RPT_HrdbXml");
            Assert.Throws<BaseDBArgumentNullException>(() => new DictReport().GetHrdbXml("zh-cht"));

            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            Guid changed = Table("改名表", "t_changed_" + suffix);
            Guid untouched = Table("未动表", "t_untouched_" + suffix);
            DictReport dict = new DictReport();
            dict.Upgrade("en", 1);
            Site.Sql("UPDATE HRMS_Tables SET Name_En = Name_En || ' new' WHERE ID IN (@p0, @p1)", changed, untouched);
            ReportDB.UpdateTableHrdbXmlSetChanged("", "", changed);
            dict.Changed = false;
            dict.Upgrade("cht", 0);
            dict.Upgrade("en", 0);
            string xml = dict.GetHrdbXml("en");
            Assert.Contains("<NAME>t_changed_" + suffix + " en new</NAME>", xml);
            Assert.Contains("<NAME>t_untouched_" + suffix + " en</NAME>", xml);
            Assert.Contains("<DATE>" + ReportDB.GetXmlDateTime().ToString("yyyy-MM-dd HH:mm:ss") + "</DATE>", xml);
            Assert.True(dict.Changed);
            Assert.Equal(1, ReportDB.HaTableChanged().Select("sys_table_name = 't_changed_" + suffix + "'").Length);
            DictReport.SetTableXmlChanged(0);
            Assert.Equal(0, ReportDB.HaTableChanged().Rows.Count);
        }

        [Fact]
        public void FullRebuildWithdrawsPublishedReportsWhoseFieldsAreGone()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            Guid table = Table("撤回表", "t_withdraw_" + suffix);
            Guid field = Field(table, "工号", "WorkNo", "nvarchar");
            Guid report = Report(Guid.Empty, "撤回报表" + suffix, 0, 0, 1, "<Report><Cell table=\"t_withdraw_" + suffix + "\" field=\"WorkNo\" /></Report>");
            WebReport.UpdateByUpGrade();
            Assert.Equal(1, WebReport.GetReportIssueStatus(report));
            Site.Sql("DELETE FROM HRMS_Fields WHERE ID = @p0", field);
            Assert.Equal("t_withdraw_" + suffix + ".WorkNo", DictReport.GetIssueFailedInfo(report));
            WebReport.UpdateByUpGrade();
            Assert.Equal(0, WebReport.GetReportIssueStatus(report));
        }
    }
}
