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

using static HrWeb.Tests.ReportPages;

namespace HrWeb.Tests
{
    /// <summary>
    /// Built-in detail and establishment reports. Each test builds an organisation of its own: a company
    /// (code "C"), departments A ("C.0001", with A1 "C.0001.0001") and B ("C.0002"), and a user whose
    /// data range is the company for the report's permission (the user works in another company);
    /// the figures are checked by hand.
    /// </summary>
    public class DetailReportTests
    {
        private class Org
        {
            public string Code, Account;
            public Guid Company, A, A1, B;

            public Org(params string[] permissions)
            {
                Code = "R" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpper();
                object fw = Site.BaseFramework();
                Company = Site.CreateUnit(fw, null, Code, Code + "公司", 2);
                A = Site.CreateUnit(fw, Company, Code + ".0001", "销售部", 4);
                A1 = Site.CreateUnit(fw, A, Code + ".0001.0001", "华东组", 4);
                B = Site.CreateUnit(fw, Company, Code + ".0002", "研发部", 4);
                Account = Site.CreateUser("pw");
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Site.EmployeeOf(Account), Site.CreateOrg("集团总部", "人事专员"));
                Site.GrantRanges(Account, Code, permissions);
            }

            public Guid Position(Guid unit, string name, int number)
            {
                Guid id = Guid.NewGuid();
                Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Code, Name, Number_) VALUES (@p0, @p1, @p2, @p2, @p3)", id, unit, name, number);
                return id;
            }

            /// <summary>A new employee holding the position; returns the employee's ID.</summary>
            public Guid Employee(Guid position, int primary = 1, int inSetting = 1, int borrow = 0)
            {
                Guid id = Guid.NewGuid();
                Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p1)", id, "E" + id.ToString("N").Substring(0, 8));
                Hold(id, position, primary, inSetting, borrow);
                return id;
            }

            public void Hold(Guid employee, Guid position, int primary = 1, int inSetting = 1, int borrow = 0)
            {
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary, IsIncludedInPositionSetting, IsBorrow) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    employee, position, (short)primary, (short)inSetting, (short)borrow);
            }
        }




        #region 任职人数分类统计
        private const string UnitPermission = "ED7ED9CA-C831-40DC-AA11-491EA14F91C4";
        private const string PositionPermission = "48A60F4A-0653-47FC-BBD3-E4CE9A978ED9";

        /// <summary>
        /// Positions: company 1, A 3, A1 1, B 2; holders of every kind: in A primary (one not counted against
        /// the establishment) and part-time, in A1 two primary, in B one seconded to the company and one
        /// seconded in from another company; the company's own holder has left.
        /// </summary>
        private static void Holdings(Org org)
        {
            Guid pc = org.Position(org.Company, "总经理", 1);
            Guid p1 = org.Position(org.A, "销售员", 3);
            Guid p2 = org.Position(org.A1, "组长", 1);
            Guid p3 = org.Position(org.B, "工程师", 2);
            org.Employee(p1);
            org.Employee(p1, inSetting: 0);
            org.Employee(p1, primary: 0);
            org.Employee(p2);
            org.Employee(p2);
            org.Hold(org.Employee(p3, inSetting: 0), pc, primary: 0, inSetting: 0, borrow: 1);
            org.Hold(org.Employee(Site.CreateOrg("外部公司", "职员")), p3, primary: 0, borrow: 1);
            Site.Sql("UPDATE HM_Employees SET Status = 2 WHERE EM_ID = @p0", org.Employee(pc));
        }

        [Fact]
        public void PositionHoldingByUnitRollsSubunitsUpToTheChosenLevel()
        {
            Org org = new Org(UnitPermission);
            Holdings(org);
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=PositionSettingForUnitInfo&path=../Report/PositionSettingForUnitInfo.aspx";
                string page = site.GetText(filter);
                Assert.Contains("../Report/PositionSettingForUnit_Advance.aspx?Type=PositionSettingForUnitInfo", page);
                string advance = site.GetText("/Report/PositionSettingForUnit_Advance.aspx?Type=PositionSettingForUnitInfo&SchemaId=");
                Assert.Contains("value=\"" + org.Code + "\"", advance);
                Assert.Contains("<option value=\"2\">2</option>", site.GetText("/Report/PositionSettingForUnit_Stat.aspx?Type=PositionSettingForUnitInfo&SchemaId="));

                Assert.Equal("/Report/PositionSettingForUnitInfo.aspx", Submit(site, filter, org.Code + "~" + org.Code + "公司~true~true~true~true", "2"));
                List<string> rows = Rows(site.GetText("/Report/PositionSettingForUnitInfo.aspx"));
                Assert.Equal(new[]
                {
                    "1|" + org.Code + "公司|" + org.Code + "公司|1|1|0|1|1|0|0|0|0|0|0|0|1|0|1|",
                    "2|" + org.Code + "公司|销售部|4|4|0|4|3|1|1|1|0|0|0|0|0|0|0|",
                    "3|" + org.Code + "公司|研发部|2|1|0|0|0|0|0|0|0|1|0|1|1|1|0|",
                    "||合计|7|6|0|5|4|1|1|1|0|1|0|1|2|1|1|",
                }, rows.ToArray());

                // Only the in-service employees count when the statistics rule says so.
                Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'EmpStatRule', '1') ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = '1'");
                try
                {
                    rows = Rows(site.GetText(Submit(site, filter, org.Code + "~" + org.Code + "公司~true~false~false~false", "0")));
                    Assert.Equal("1|" + org.Code + "公司|" + org.Code + "公司|7|5|0|4|3|1|", rows[0]);
                    Assert.Equal(2, rows.Count);
                }
                finally
                {
                    Site.Sql("DELETE FROM t_SystemProfile WHERE FKey = 'EmpStatRule'");
                }
            }
        }

        [Fact]
        public void PositionHoldingByPositionListsEachPositionWithUnitTotals()
        {
            Org org = new Org(PositionPermission);
            Holdings(org);
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=PositionSettingForPositionInfo&path=../Report/PositionSettingForPositionInfo.aspx";
                string report = site.GetText(Submit(site, filter, org.Code + ".0001~销售部~true~true~false~false", "200"));
                Assert.Contains("'序号|公司名称|部门名称|职位名称|职位编制|在编人数|超编人数|任职总人数|任职占编制人数|任职不占编制人数|兼职总人数|兼职占编制人数|兼职不占编制人数|'", report);
                Assert.Equal(new[]
                {
                    "1|" + org.Code + "公司|销售部|销售员|3|2|0|2|1|1|1|1|0|",
                    "|" + org.Code + "公司|销售部|合计|3|2|0|2|1|1|1|1|0|",
                    "2|" + org.Code + "公司|华东组|组长|1|2|1|2|2|0|0|0|0|",
                    "|" + org.Code + "公司|华东组|合计|1|2|1|2|2|0|0|0|0|",
                }, Rows(report).ToArray());
            }
        }

        [Fact]
        public void PositionHoldingRefusesUnitsOutsideTheDataRange()
        {
            Org org = new Org(UnitPermission);
            Org other = new Org();
            using (Site site = new Site())
            {
                site.Login(other.Account, "pw");
                Assert.Contains("alert('您的权限范围为空，请与系统管理员联系！')", site.GetText("/Report/PositionSettingForUnit_Advance.aspx?Type=PositionSettingForUnitInfo&SchemaId="));
            }
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string report = Submit(site, "/Public/ReportFilter.aspx?IsReport=true&Type=PositionSettingForUnitInfo&path=../Report/PositionSettingForUnitInfo.aspx",
                    other.Code + "~" + other.Code + "公司~true~false~false~false", "0");
                Assert.Contains("alert('您的权限不够，不能查看此报表！如需查看，请与管理员联系！')", site.GetText(report));
            }
        }
        #endregion

        #region 加权人数统计
        private const string WeightPermission = "E4808C18-CF8E-463A-B81D-8D546C8FA4ED";

        private static void Change(Guid employee, int type, string date, object from, object to)
        {
            Site.Sql("INSERT INTO HM_EM_ChangeRecord (ID, EM_ID, ChangeType, ChangeDate, FromPositionID, ToPositionID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                Guid.NewGuid(), employee, type, DateTime.Parse(date), from, to);
        }

        [Fact]
        public void WeightedHeadcountAveragesTheDailyHeadcountOfEachQuarter()
        {
            Org org = new Org(WeightPermission);
            Guid sales = org.Position(org.A, "销售员", 5), engineer = org.Position(org.B, "工程师", 5);
            org.Employee(sales);
            Change(org.Employee(sales), 1, "2023-07-01", null, sales);
            Change(org.Employee(sales), 1, "2023-03-02", null, sales);
            Guid leaver = org.Employee(engineer);
            Site.Sql("UPDATE HM_Employees SET Status = 2 WHERE EM_ID = @p0", leaver);
            Change(leaver, 3, "2023-04-01", engineer, null);
            org.Employee(engineer);
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                Assert.Contains("location.replace('../Public/ReportFilter.aspx?IsReport=true&Type=EmpCountByWeight&path=../Report/EmpCountByWeightRpt_Default.aspx&advance=weight')",
                    site.GetText("/Report/EmpCountByWeightRpt_Default.aspx"));
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=EmpCountByWeight&path=../Report/EmpCountByWeightRpt_Default.aspx&advance=weight";
                Assert.Contains("../Report/OrgEmpCountWithWeightAdv.aspx?Type=EmpCountByWeight&SchemaId=&advance=weight", site.GetText(filter));
                Assert.Equal("/Report/EmpCountByWeightRpt_Default.aspx", Submit(site, filter, org.Code + "~" + org.Code + "公司~2023-01-01~2023-12-31~1~~2~true", ""));
                Assert.Contains("src=\"EmpCountByWeightRpt.aspx?Type=EmpCountByWeight&SchemaId=\"", site.GetText("/Report/EmpCountByWeightRpt_Default.aspx"));
                string report = site.GetText("/Report/EmpCountByWeightRpt.aspx?Type=EmpCountByWeight&SchemaId=");
                Assert.Contains("'序号|组织单元|2023-1|2023-2|2023-3|2023-4|加权平均人数|'", report);
                Assert.Equal(new[]
                {
                    "1|" + org.Code + "公司|3|3|4|4|4|",
                    "2|　销售部|1|2|3|3|2|",
                    "3|　研发部|2|1|1|1|1|",
                }, Rows(report).ToArray());
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Submit(site, "/Public/ReportFilter.aspx?IsReport=true&Type=EmpCountByWeight&path=../Report/EmpCountByWeightRpt_Default.aspx&advance=weight",
                    org.Code + "~" + org.Code + "公司~2023-01-01~2023-12-31~1~~2~true", "");
                Assert.Contains("alert('您的权限不够，不能查看此报表！如需查看，请与管理员联系！')", site.GetText("/Report/EmpCountByWeightRpt.aspx?Type=EmpCountByWeight"));
            }
        }
        #endregion

        #region 年度人力资源规划
        /// <summary>The seven figures of each of the 13 groups (year start, months 1 to 12), joined as the report writes them.</summary>
        private static string Groups(Func<int, int[]> group)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int m = 0; m <= 12; m++)
            {
                foreach (int figure in group(m))
                {
                    sb.Append(figure).Append('|');
                }
            }
            return sb.ToString();
        }

        [Fact]
        public void YearlyHRPlanComparesThePlanWithTheEstablishmentAndHeadcountOfEachMonth()
        {
            Org org = new Org("9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F", "8E786925-EC61-46ED-A4E4-532394E9C558");
            Guid sales = org.Position(org.A, "销售员", 3), leader = org.Position(org.A1, "组长", 1), engineer = org.Position(org.B, "工程师", 2);
            Site.Sql("UPDATE ORG_Position SET ValidFrom = '2023-07-01' WHERE ID = @p0", engineer);
            Site.Sql("INSERT INTO HR_PositionPlan (PositionID, PlanYear, PlanMonth, PlanNumber) VALUES (@p0, 2023, 0, 2), (@p0, 2023, 6, 4), (@p1, 2023, 12, 3)", sales, engineer);
            org.Employee(sales);
            Change(org.Employee(sales, inSetting: 0), 1, "2023-06-15", null, sales);
            org.Employee(leader);
            org.Employee(engineer, primary: 0);
            Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'HrPlanCurrentYear', '2023') ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = '2023'");
            try
            {
                using (Site site = new Site())
                {
                    site.Login(org.Account, "pw");
                    string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=HRPlanRpt&path=../Report/HRPlanReport_Default.aspx";
                    Assert.Contains("../Report/HRPlanReport_Advance.aspx?Type=HRPlanRpt", site.GetText(filter));
                    Assert.Equal("/Report/HRPlanReport_Default.aspx", Submit(site, filter, "Unit|" + org.Code + "|" + org.Code + "公司|2", ""));
                    string main = site.GetText("/Report/HRPlanReport_Default.aspx");
                    Assert.Contains("src=\"YearlyHRPlanToDept.aspx?Type=HRPlanRpt&UnitCode=&StatLevel=\"", main);
                    List<string> rows = Rows(site.GetText("/Report/YearlyHRPlanToDept.aspx?Type=HRPlanRpt&UnitCode=&StatLevel="));
                    Assert.Equal(4, rows.Count);
                    Assert.StartsWith("|||规划编制数|实际编制数|在编人数|任职人数|实际人数|空缺（与规划编制数比较）|空缺（与实际编制数比较）|", rows[0]);
                    Assert.Equal("2|" + org.Code + ".0001|　销售部|" + Groups(m => new[] { m == 0 ? 2 : m == 6 ? 4 : 0, 4, 2, 3, m < 6 ? 2 : 3, (m == 0 ? 2 : m == 6 ? 4 : 0) - 2, 2 }), rows[2]);
                    Assert.Equal("3|" + org.Code + ".0002|　研发部|" + Groups(m => new[] { m == 12 ? 3 : 0, m < 7 ? 0 : 2, 1, 1, 0, (m == 12 ? 3 : 0) - 1, (m < 7 ? 0 : 2) - 1 }), rows[3]);

                    // 换成按职位统计销售部
                    HttpResponseMessage posted = site.PostBack("/Report/HRPlanReport_Default.aspx", main,
                        Form("__EVENTTARGET", "lbSave", "__EVENTARGUMENT", "", "hdCondition", "Position|" + org.Code + ".0001|销售部|0"));
                    Assert.Contains("src=\"YearlyHRPlanToPosition.aspx?Type=HRPlanRpt&UnitCode=" + org.Code + ".0001&StatLevel=0\"", Site.Text(posted));
                    string positions = site.GetText("/Report/YearlyHRPlanToPosition.aspx?Type=HRPlanRpt&UnitCode=" + org.Code + ".0001&StatLevel=0");
                    rows = Rows(positions);
                    Assert.Equal(5, rows.Count);
                    Assert.Equal("1|销售部|销售员|销售员||" + Groups(m => new[] { m == 0 ? 2 : m == 6 ? 4 : 0, 3, 1, 2, m < 6 ? 1 : 2, (m == 0 ? 2 : m == 6 ? 4 : 0) - 1, 2 }), rows[0]);
                    Assert.StartsWith("|销售部||小计||2|3|1|2|1|1|2|", rows[1]);
                    Assert.StartsWith("|||合计||2|4|2|3|2|0|2|", rows[4]);
                    Assert.Contains("elseif (lRow = 6) then", positions);
                }
                using (Site site = new Site())
                {
                    site.Login(new Org().Account, "pw");
                    Assert.Contains("alert('您的权限不够，不能查看此报表！如需查看，请与管理员联系！');parent.f_close();",
                        site.GetText("/Report/YearlyHRPlanToDept.aspx?Type=HRPlanRpt&UnitCode=" + org.Code + "&StatLevel=2"));
                }
            }
            finally
            {
                Site.Sql("DELETE FROM t_SystemProfile WHERE FKey = 'HrPlanCurrentYear'");
            }
        }
        #endregion

        #region 集团人力资源统计
        /// <summary>The rows of the HRPrint ledger: the texts of each row's cells joined by "|".</summary>
        private static List<string> LedgerRows(string page)
        {
            List<string> rows = new List<string>();
            string body = page.Substring(page.IndexOf("<tbody>"));
            foreach (Match row in Regex.Matches(body.Substring(0, body.IndexOf("</tbody>")), "<tr>(.*?)</tr>"))
            {
                List<string> cells = new List<string>();
                foreach (Match cell in Regex.Matches(row.Groups[1].Value, "<td[^>]*>(.*?)</td>"))
                {
                    cells.Add(WebUtility.HtmlDecode(cell.Groups[1].Value).Replace('\u00a0', ' '));
                }
                rows.Add(string.Join("|", cells.ToArray()));
            }
            return rows;
        }

        [Fact]
        public void GroupHRStatisticsShowsEachChosenTargetForEachMonth()
        {
            Org org = new Org("6C09601F-D3F9-4511-91C9-4B790F9BC9BE");
            const string total = "B67A0FE8-5DBA-4141-B011-6BF0427AD4E8", hires = "B23D983A-9423-478D-AD34-EB03F3CA4D0A";
            foreach (object[] r in new[] { new object[] { org.Company, "2024-01-31", 10 }, new object[] { org.Company, "2024-02-29", 11 },
                new object[] { org.A, "2024-01-31", 6 }, new object[] { org.A, "2024-02-29", 7 }, new object[] { org.B, "2024-01-31", 4 } })
            {
                Site.Sql("INSERT INTO HR_TS_TotalPersonsStaticData (Unit_ID, Target_ID, StaticStartTime, StaticEndTime, Inpositiontype, Result) VALUES (@p0, @p1, @p2, @p2, 0, @p3)",
                    r[0], new Guid(total), DateTime.Parse((string)r[1]), (double)(int)r[2]);
            }
            Site.Sql("INSERT INTO HR_TS_StaticData (Unit_ID, Target_ID, StaticStartTime, StaticEndTime, Inpositiontype, Result) VALUES (@p0, @p1, '2024-01-01', '2024-01-31', 0, 2)", org.A, new Guid(hires));
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=GroupHRStat&path=../Report/GroupHRStat.aspx";
                string page = site.GetText(filter);
                Assert.Contains("../Report/GroupHRStatAdv.aspx?Type=GroupHRStat", page);
                string advance = site.GetText("/Report/GroupHRStatAdv.aspx?Type=GroupHRStat&SchemaId=");
                Assert.Contains("<option selected=\"selected\" value=\"" + DateTime.Now.Year + "\">", advance);
                string project = "<Variable table=\"HR_TS_TotalPersonsStaticData\" field=\"" + total + "#0#总人数-全部\" fieldName=\"总人数\" />"
                    + "<Variable table=\"HR_TS_StaticData\" field=\"" + hires + "#0#入职人数-全部\" fieldName=\"入职人数\" />";
                HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                    "hdSelect", WebUtility.UrlEncode(project), "hdAdvance", WebUtility.UrlEncode(org.Code + "~" + org.Code + "公司~2024~1~2024~2~3")));
                Assert.Equal("/Report/GroupHRStat.aspx", submitted.Headers.Location.ToString());
                string report = site.GetText("/Report/GroupHRStat.aspx");
                Assert.Contains("<th style=\"width:150px\">总人数(2024-02)</th>", report);
                Assert.Equal(new[]
                {
                    "1|" + org.Code + "公司|10|11|0|0",
                    "2|  销售部|6|7|2|0",
                    "3|  研发部|4|0|0|0",
                }, LedgerRows(report).ToArray());
                Assert.Equal(DBNull.Value, Site.Sql("SELECT to_regclass('maxunitlist')::text"));
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Assert.Contains("alert('您的权限范围为空，请与系统管理员联系！');window.close();", site.GetText("/Report/GroupHRStatAdv.aspx?Type=GroupHRStat&SchemaId="));
            }
        }
        #endregion

        #region 职员明细表
        private const string DetailFilter = "/Public/ReportFilter.aspx?IsReport=true&Type=EmployeeDetailInfo&xmlpath=../XML/FilterReport.xml&path=../Report/EmployeeDetailInfoStat.aspx";

        /// <summary>An employee with the given code and name holding the position.</summary>
        private static Guid Person(Org org, Guid position, string code, string name, int primary = 1)
        {
            Guid id = org.Employee(position, primary);
            Site.Sql("UPDATE HM_Employees SET Code = @p0, Name = @p1 WHERE EM_ID = @p2", code, name, id);
            return id;
        }

        /// <summary>Submits the employee detail list's condition page: the employees' code and name, sorted by code, in service only, of the unit.</summary>
        private static string SubmitDetail(Site site, string unitCode, string statMode)
        {
            string page = site.GetText(DetailFilter);
            string project = "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Code\" fieldName=\"职员代码\" />"
                + "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Name\" fieldName=\"姓名\" />";
            string sort = "<Variable table=\"HR_v_Report_EmployeeAllDetailInfo\" field=\"Code\" fieldName=\"职员代码\" sort=\"ASC\" />";
            HttpResponseMessage submitted = site.PostBack(DetailFilter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                "hdSelect", WebUtility.UrlEncode(project), "hdSort", WebUtility.UrlEncode(sort), "hdStatMode", statMode,
                "hdAdvance", WebUtility.UrlEncode("true|false|false|false~~~~~~~false~" + unitCode + "~~true~true")));
            Assert.Equal(HttpStatusCode.Found, submitted.StatusCode);
            return site.GetText(submitted.Headers.Location.ToString());
        }

        [Fact]
        public void EmployeeDetailListShowsEachHoldingOfTheInServiceEmployees()
        {
            Org org = new Org("49B8A403-6B54-4F7E-B64D-7387FD88C96E");
            Guid sales = org.Position(org.A, "销售员", 3), leader = org.Position(org.A1, "组长", 1), engineer = org.Position(org.B, "工程师", 2);
            Guid zhang = Person(org, sales, "E01", "张三");
            org.Hold(zhang, engineer, primary: 0);
            Site.Sql("UPDATE HM_Employees SET Status = 2 WHERE EM_ID = @p0", Person(org, sales, "E02", "李四"));
            Person(org, leader, "E03", "王五");
            Person(org, engineer, "E04", "赵六");
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                Assert.Contains("../Report/EmployeeDetailAdvance.aspx?Type=EmployeeDetailInfo", site.GetText(DetailFilter));
                Assert.Contains("value=\"" + org.Code + "\"", site.GetText("/Report/EmployeeDetailAdvance.aspx?Type=EmployeeDetailInfo&SchemaId="));
                string c = org.Code;
                List<string> rows = Rows(SubmitDetail(site, c, "0"));
                Assert.Equal(4, rows.Count);
                Assert.Contains(rows, r => r.EndsWith("|" + c + "|" + c + ".0001|" + c + "|" + c + ".0001|销售员|True|False||" + c + "公司|销售部|E01|张三|"));
                Assert.Contains(rows, r => r.EndsWith("|" + c + ".0002|" + c + "|" + c + ".0002|工程师|False|False||" + c + "公司|研发部|E01|张三[兼职]|"));
                Assert.StartsWith("3|", rows[2]);
                Assert.EndsWith("|组长|True|False||" + c + "公司|华东组|E03|王五|", rows[2]);

                // 按部门小计：本部门、含下级部门的合计与总计只数主职（兼职的不算）
                rows = Rows(SubmitDetail(site, c, "2"));
                Assert.Equal("小计||||||||||* 销售部人数：1人|||||||||", rows[1]);
                Assert.Equal("小计||||||||||华东组人数：1人|||||||||", rows[3]);
                Assert.Equal("合计||||||||||销售部人数：2人|||||||||", rows[4]);
                Assert.Contains(rows, r => r.EndsWith("|研发部|E01|张三[兼职]|"));
                Assert.Equal("小计||||||||||研发部人数：1人|||||||||", rows[7]);
                Assert.Equal("总计||||||||||3人|", rows[8]);
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Assert.Contains("alert('您的权限不够，不能查看此报表！如需查看，请与管理员联系！');window.close();", site.GetText("/Report/EmployeeDetailInfoStat.aspx"));
            }
        }
        #endregion

        #region 职员数据综合报表
        [Fact]
        public void ComprehensiveEmployeeReportJoinsTheChosenFieldsToEachHolding()
        {
            Org org = new Org("38101A2E-ECCB-45F9-80CC-8F746CE09CF7");
            Guid sales = org.Position(org.A, "销售员", 3), engineer = org.Position(org.B, "工程师", 2);
            Guid zhang = Person(org, sales, "E01", "张三");
            Site.Sql("INSERT INTO HM_EM_WorkInfo (EM_ID, EnterDate) VALUES (@p0, '2020-03-01')", zhang);
            org.Hold(zhang, engineer, primary: 0);
            Person(org, engineer, "E02", "李四");
            Guid table = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Tables (ID, Name, sys_table_name, Category) VALUES (@p0, '职员学历', 'HM_EM_Diploma', 'Human.Employee')", table);
            Site.Sql("INSERT INTO HR_RPT_MultiTable (ReportName, TableID) VALUES ('CustomEmpDetailInfo', @p0)", table);
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=CustomEmpDetailInfo&path=../Report/CustomEmpDetailInfo.aspx&IsNeedCheckPermission=true";
                string page = site.GetText(filter);
                Assert.Contains("../Report/CustomEmpDetailAdvance.aspx?Type=CustomEmpDetailInfo", page);
                Assert.Contains("../Report/CustomEmpDetailStatSet.aspx?Type=CustomEmpDetailInfo", page);
                string advance = site.GetText("/Report/CustomEmpDetailAdvance.aspx?Type=CustomEmpDetailInfo&SchemaId=");
                Assert.Contains("<option value=\"" + table + "\">职员学历</option>", advance);
                string project = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" />"
                    + "<Variable table=\"v_Report_StatInfo\" field=\"EmployeeName\" fieldName=\"姓名\" />"
                    + "<Variable table=\"v_HR_ReportOrgPostionEmployee\" field=\"PositionName\" fieldName=\"职位名称\" />"
                    + "<Variable table=\"v_Report_StatInfo\" field=\"EnterDate\" fieldName=\"入司日期\" />";
                string sort = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" sort=\"ASC\" />"
                    + "<Variable table=\"v_HR_ReportOrgPostionEmployee\" field=\"PositionCode\" fieldName=\"职位\" sort=\"ASC\" />";
                HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                    "hdSelect", WebUtility.UrlEncode(project), "hdSort", WebUtility.UrlEncode(sort), "hdStatMode", "0",
                    "hdAdvance", WebUtility.UrlEncode("true|false|false|false~~" + org.Code + "公司~~~~~false~" + org.Code + "~" + org.Code + "~~true")));
                Assert.Equal("/Report/CustomEmpDetailInfo.aspx", submitted.Headers.Location.ToString());
                string report = site.GetText("/Report/CustomEmpDetailInfo.aspx?Type=CustomEmpDetailInfo");
                Assert.Contains("value=\"职员套打\"", report);
                string c = org.Code;
                Assert.Contains("'序号|em_id|companycode|departmentcode|companyordercode|departmentordercode|positioncode|isprimary|公司|部门|职员代码|姓名|职位名称|入司日期|'", report);
                List<string> rows = Rows(report);
                Assert.Equal(3, rows.Count);
                string entered = new DateTime(2020, 3, 1).ToShortDateString();
                Assert.EndsWith("|" + c + "|" + c + ".0002|" + c + "|" + c + ".0002|工程师|否|" + c + "公司|研发部|E01|张三|工程师|" + entered + "|", rows[0]);
                Assert.EndsWith("|" + c + "|" + c + ".0001|" + c + "|" + c + ".0001|销售员|是|" + c + "公司|销售部|E01|张三|销售员|" + entered + "|", rows[1]);
                Assert.EndsWith("|工程师|是|" + c + "公司|研发部|E02|李四|工程师||", rows[2]);
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Assert.Contains("alert('您的权限范围为空，请与系统管理员联系！')", site.GetText("/Report/CustomEmpDetailAdvance.aspx?Type=CustomEmpDetailInfo&SchemaId="));
                Assert.Contains("alert('您的权限不够，不能查看此报表！如需查看，请与管理员联系！');window.close();", site.GetText("/Report/CustomEmpDetailInfo.aspx?Type=CustomEmpDetailInfo"));
            }
        }
        #endregion

        #region 后备人才综合报表
        private const string ReserveCategoryClass = "3C0BDBBB-26A5-42BE-977A-170B37621646";

        private static Guid Reserve(Guid employee, Guid position, Guid type, string credence)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_ReserveHuman (ID, EM_ID, PositionID, FTypeID, FCredenceDate) VALUES (@p0, @p1, @p2, @p3, @p4)",
                id, employee, position, type, DateTime.Parse(credence));
            return id;
        }

        private static string SubmitReserve(Site site, Org org, string categories)
        {
            string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=ReserveHumanBaseInfo&path=../Report/ReserveHumanBaseInfo.aspx";
            string page = site.GetText(filter);
            string project = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" />"
                + "<Variable table=\"v_Report_StatInfo\" field=\"EmployeeName\" fieldName=\"姓名\" />"
                + "<Variable table=\"v_HR_ReserveHuman\" field=\"FTypeName\" fieldName=\"后备人才类别\" />"
                + "<Variable table=\"v_HR_ReserveHuman\" field=\"PositionName\" fieldName=\"可接替职位\" />";
            string sort = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" sort=\"ASC\" />"
                + "<Variable table=\"v_HR_ReserveHuman\" field=\"FCredenceDate\" fieldName=\"认定日期\" sort=\"ASC\" />";
            HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                "hdSelect", WebUtility.UrlEncode(project), "hdSort", WebUtility.UrlEncode(sort),
                "hdAdvance", WebUtility.UrlEncode("~" + categories + "~~~~~~" + org.Code + "~" + org.Code + "公司"),
                "hdStatMode", WebUtility.UrlEncode("2023-01-01~2023-12-31~0")));
            Assert.Equal("/Report/ReserveHumanBaseInfo.aspx", submitted.Headers.Location.ToString());
            return site.GetText("/Report/ReserveHumanBaseInfo.aspx");
        }

        [Fact]
        public void ReserveTalentReportListsEachEmployeesEarliestReserveOrAllOfThem()
        {
            Org org = new Org("9CE07DB4-F2EF-4210-889B-38A1D58EAD7A");
            Guid manager = org.Position(org.Company, "总经理", 1), sales = org.Position(org.A, "销售员", 3), leader = org.Position(org.A1, "组长", 1),
                engineer = org.Position(org.B, "工程师", 2);
            Guid typeA = Guid.NewGuid(), typeB = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, @p2, '01', '管理后备'), (@p1, @p2, '02', '技术后备')",
                typeA, typeB, new Guid(ReserveCategoryClass));
            Guid zhang = Person(org, sales, "E01", "张三"), li = Person(org, engineer, "E02", "李四"), wang = Person(org, sales, "E03", "王五");
            Reserve(zhang, manager, typeA, "2023-01-10");
            Reserve(zhang, leader, typeA, "2023-05-01");
            Reserve(li, leader, typeB, "2023-03-01");
            Reserve(wang, engineer, typeA, "2024-02-01");
            string c = org.Code;
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string advance = site.GetText("/Report/ReserveHumanBaseAdvance.aspx?Type=ReserveHumanBaseInfo&SchemaId=");
                Assert.Contains("<option value=\"AD248BA8-2428-435C-A966-DDA67B3CEF11\">后备人才信息表</option>", advance);
                List<string> rows = Rows(SubmitReserve(site, org, typeA + "," + typeB));
                Assert.Equal(2, rows.Count);
                Assert.EndsWith("|" + c + "||" + c + "||总经理|是|" + c + "公司||E01|张三|管理后备|总经理|", rows[0]);
                Assert.EndsWith("|" + c + "|" + c + ".0001.0001|" + c + "|" + c + ".0001.0001|组长|是|" + c + "公司|华东组|E02|李四|技术后备|组长|", rows[1]);

                // 附加后备人才信息表：每条后备人才记录一行；只选一个类别
                site.PostBack("/Report/ReserveHumanBaseAdvance.aspx?Type=ReserveHumanBaseInfo&SchemaId=", advance,
                    Form("__EVENTTARGET", "ddlMultiTables", "__EVENTARGUMENT", "", "ddlMultiTables", "AD248BA8-2428-435C-A966-DDA67B3CEF11"));
                rows = Rows(SubmitReserve(site, org, typeA.ToString()));
                Assert.Equal(2, rows.Count);
                Assert.EndsWith("|E01|张三|管理后备|总经理|", rows[0]);
                Assert.EndsWith("|组长|否|" + c + "公司|华东组|E01|张三|管理后备|组长|", rows[1]);
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Assert.Contains("alert('您的权限不够，请与管理员联系！')", site.GetText("/Report/ReserveHumanBaseAdvance.aspx?Type=ReserveHumanBaseInfo&SchemaId="));
            }
        }
        #endregion

        #region 职员合同报表
        private static string SubmitContracts(Site site, string advance, string statMode)
        {
            string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=EmpContractReport&path=../Report/EmpContractReport.aspx";
            string page = site.GetText(filter);
            string project = "<Variable table=\"s__HM_Employees\" field=\"Code\" fieldName=\"职员代码\" />"
                + "<Variable table=\"s__HM_Employees\" field=\"Name\" fieldName=\"姓名\" />"
                + "<Variable table=\"s__ORG_Unit\" field=\"Name\" fieldName=\"部门\" />"
                + "<Variable table=\"s__HM_EM_ContractInfo\" field=\"Name\" fieldName=\"合同名称\" />"
                + "<Variable table=\"HR_Base_PublicCode1\" field=\"FName\" fieldName=\"合同状态\" />";
            string sort = "<Variable table=\"s__HM_Employees\" field=\"Code\" fieldName=\"职员代码\" sort=\"ASC\" />";
            HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                "hdSelect", WebUtility.UrlEncode(project), "hdSort", WebUtility.UrlEncode(sort),
                "hdAdvance", WebUtility.UrlEncode(advance), "hdStatMode", WebUtility.UrlEncode(statMode)));
            Assert.Equal("/Report/EmpContractReport.aspx", submitted.Headers.Location.ToString());
            return site.GetText("/Report/EmpContractReport.aspx");
        }

        [Fact]
        public void ContractReportListsTheContractsOfTheEmployeesInRangeByCategoryStatusOrEmployee()
        {
            Org org = new Org("27870A71-F575-43CE-A9A7-800723BC78F1");
            Guid sales = org.Position(org.A, "销售员", 3), engineer = org.Position(org.B, "工程师", 2);
            Guid category = Guid.NewGuid(), contract = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '14BA6361-D49E-48DB-9468-996922AC36CB', @p1, '劳动合同')", category, "C" + org.Code);
            Site.Sql("INSERT INTO HM_EM_ContractInfo (ContractID, CategoryID, Name) VALUES (@p0, @p1, '三年期合同')", contract, category);
            Site.Sql("INSERT INTO HR_Base_PublicCode (FID, FName) VALUES ('2A25A63D-51BD-410F-BE19-7189A29FDB09', '执行中'), ('53E9D1C7-B37C-477B-8526-39EA0EF31666', '已终止') ON CONFLICT (FID) DO NOTHING");
            Guid zhang = Person(org, sales, "E01", "张三"), li = Person(org, engineer, "E02", "李四");
            Guid outsider = Guid.NewGuid();
            Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, 'E03', '王五')", outsider);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", outsider, Site.CreateOrg("外部公司", "职员"));
            foreach (object[] c in new[] { new object[] { zhang, "2A25A63D-51BD-410F-BE19-7189A29FDB09" }, new object[] { li, "53E9D1C7-B37C-477B-8526-39EA0EF31666" },
                new object[] { outsider, "2A25A63D-51BD-410F-BE19-7189A29FDB09" } })
            {
                Site.Sql("INSERT INTO HM_EM_Contracts (ID, EM_ID, ContractID, ContractCategoryID, ContractStatus, SignatureDate, EndDate) VALUES (@p0, @p1, @p2, @p3, @p4, '2022-01-01', '2025-01-01')",
                    Guid.NewGuid(), c[0], contract, category, new Guid((string)c[1]));
            }
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string advance = site.GetText("/Report/EmployeesViewer.aspx?Type=EmpContractReport&SchemaId=");
                Assert.Contains("<option value=\"" + category + "\">劳动合同</option>", advance);
                List<string> rows = Rows(SubmitContracts(site, category + "~1~false!!~false!!~version:2", "false~false~false~false~false~false~~"));
                Assert.Equal(2, rows.Count);
                Assert.EndsWith("|E01|张三|销售部|三年期合同|执行中|", rows[0]);
                Assert.EndsWith("|E02|李四|研发部|三年期合同|已终止|", rows[1]);
                // 没有打开统计方式时统计方式为空
                Assert.Equal(rows, Rows(SubmitContracts(site, category + "~1~false!!~false!!~version:2", "")));

                // 只看已终止的合同；只看选定的职员
                rows = Rows(SubmitContracts(site, "1~" + contract + "~false!!~false!!~version:2", "true~false~false~false~true~false~~"));
                Assert.Equal(new[] { "1|" + li + "|" + rows[0].Split('|')[2] + "|E02|李四|研发部|三年期合同|已终止||" }, rows.ToArray());
                rows = Rows(SubmitContracts(site, "1~1~false!!~true!张三!" + zhang + "~version:2", "false~false~false~false~false~false~~"));
                Assert.Single(rows);
                Assert.EndsWith("|E01|张三|销售部|三年期合同|执行中|", rows[0]);
            }
            using (Site site = new Site())
            {
                site.Login(new Org().Account, "pw");
                Assert.Contains("alert('您的权限范围为空，请与系统管理员联系！')", site.GetText("/Report/EmployeesViewer.aspx?Type=EmpContractReport&SchemaId="));
            }
        }
        #endregion

        #region 职员薪资查看报表
        [Fact]
        public void SalaryViewSumsEachItemOverTheChosenPeriodsBehindTheLicenceCheck()
        {
            Org org = new Org("867CE51C-BFEC-42F8-9E71-042A80CF10BF");
            Guid sales = org.Position(org.A, "销售员", 3), engineer = org.Position(org.B, "工程师", 2);
            Guid zhang = Person(org, sales, "E01", "张三"), li = Person(org, engineer, "E02", "李四");
            Guid basic = Guid.NewGuid(), bonus = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_PA_Item (FItemID, FName, FSequence) VALUES (@p0, @p2 || '基本工资', 1), (@p1, @p2 || '奖金', 2)", basic, bonus, org.Code);
            foreach (object[] d in new[] { new object[] { zhang, 1, basic, 5000 }, new object[] { zhang, 1, bonus, 1000 }, new object[] { zhang, 2, basic, 5000 },
                new object[] { li, 1, basic, 6000 }, new object[] { li, 3, bonus, 500 } })
            {
                Site.Sql("INSERT INTO HR_PA_Data (EM_ID, FYear, FPeriod, FPutNo, FItemID, FValue) VALUES (@p0, 2024, @p1, 1, @p2, @p3)", d[0], d[1], d[2], (decimal)(int)d[3]);
            }
            using (Site site = new Site())
            {
                site.Login(org.Account, "pw");
                string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=EmployeeSalaryView&path=../Report/EmployeeSalaryView.aspx";
                Assert.Contains("../Report/EmployeeSalaryViewCondition.aspx?Type=EmployeeSalaryView", site.GetText(filter));
                // 条件页要求授权：演示版转到错误页
                HttpResponseMessage refused = site.Get("/Report/EmployeeSalaryViewCondition.aspx?Type=EmployeeSalaryView&SchemaId=");
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.ToString());

                Assert.Equal("/Report/EmployeeSalaryView.aspx", Submit(site, filter, org.Code + "~" + org.Code + "公司~20240101~20240201~0", "false~true"));
                string report = site.GetText("/Report/EmployeeSalaryView.aspx");
                Assert.Contains("会计期间：2024年1期1次至2024年2期1次", report);
                Assert.Contains("|职员代码|姓名|" + org.Code + "基本工资|" + org.Code + "奖金|'", report);
                List<string> rows = Rows(report);
                Assert.Equal(2, rows.Count);
                Assert.EndsWith("|True|" + org.Code + "公司|销售部|E01|张三|10000.00|1000.00|", rows[0]);
                Assert.EndsWith("|True|" + org.Code + "公司|研发部|E02|李四|6000.00||", rows[1]);

                // 按部门小计：各项目的合计与人数
                Submit(site, filter, org.Code + "~" + org.Code + "公司~20240101~20240201~0", "true~true");
                report = site.GetText("/Report/EmployeeSalaryView.aspx");
                Assert.Contains("'小计||||||||* 销售部人数：1人|||10000.00|1000.00|'", report);
                Assert.Contains("'小计||||||||* 研发部人数：1人|||6000.00|0|'", report);
                Assert.Contains("'总计|||||||||2人||16000.00|1000.00|'", report);
            }
        }
        #endregion

        #region 考勤记录管理列表
        /// <summary>The framework the attendance list reads (its SQL names it).</summary>
        private const string AttendanceFramework = "EFD9DE08-DF92-48C9-9AD4-ADFDBF66AF2B";

        private static string SubmitAttendance(Site site, string advance, string statMode)
        {
            string filter = "/Public/ReportFilter.aspx?IsReport=true&Type=KQTJBB&path=../Attendance/AttendanceDetailReport.aspx";
            string page = site.GetText(filter);
            string project = "<Variable table=\"ORG_Unit\" field=\"Name\" fieldName=\"组织单元\" />"
                + "<Variable table=\"HM_Employees\" field=\"Name\" fieldName=\"员工姓名\" />"
                + "<Variable table=\"HM_EM_Attendance_Records\" field=\"AttendanceType\" fieldName=\"考勤类别\" />"
                + "<Variable table=\"HM_EM_Attendance_Records\" field=\"Days\" fieldName=\"天数\" />";
            string sort = "<Variable table=\"HM_EM_Attendance_Records\" field=\"BeginDate\" fieldName=\"开始时间\" sort=\"ASC\" />";
            HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                "hdSelect", WebUtility.UrlEncode(project), "hdSort", WebUtility.UrlEncode(sort),
                "hdAdvance", WebUtility.UrlEncode(advance), "hdStatMode", statMode));
            Assert.Equal("/Attendance/AttendanceDetailReport.aspx", submitted.Headers.Location.ToString());
            return site.GetText("/Attendance/AttendanceDetailReport.aspx");
        }

        [Fact]
        public void AttendanceRecordsAreListedByAuditStatusDateAndUnitAndTotalledByDepartment()
        {
            Site.Sql("INSERT INTO ORG_Framework (ID, Name, IsBase) VALUES (@p0, '考勤架构', 0) ON CONFLICT (ID) DO NOTHING", new Guid(AttendanceFramework));
            string code = "K" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpper();
            Guid company = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, Code, Name, CategoryID) VALUES (@p0, @p1, @p2, '考勤公司', 2)", company, new Guid(AttendanceFramework), code);
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, ParentID, Code, Name, CategoryID) VALUES (@p0, @p1, @p2, @p3, '一部', 4), (@p4, @p1, @p2, @p5, '二部', 4)",
                first, new Guid(AttendanceFramework), company, code + ".0001", second, code + ".0002");
            Site.Sql("INSERT INTO ORG_Department (UnitID, CompanyID) VALUES (@p0, @p2), (@p1, @p2)", first, second, company);
            Guid zhang = Guid.NewGuid(), li = Guid.NewGuid();
            foreach (object[] e in new[] { new object[] { zhang, "张三", first }, new object[] { li, "李四", second } })
            {
                Guid position = Guid.NewGuid();
                Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Name) VALUES (@p0, @p1, '职员')", position, e[2]);
                Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p1)", e[0], e[1]);
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", e[0], position);
            }
            foreach (object[] r in new[] { new object[] { zhang, "事假", "2024-03-01", "2024-03-02", 2m, 1 }, new object[] { zhang, "病假", "2024-03-10", "2024-03-10", 1m, 0 },
                new object[] { li, "事假", "2024-04-01", "2024-04-01", 0.5m, 1 } })
            {
                Site.Sql("INSERT INTO HM_EM_Attendance_Records (ID, EM_ID, AttendanceType, BeginDate, EndDate, Days, AuditStatus) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    Guid.NewGuid(), r[0], r[1], DateTime.Parse((string)r[2]), DateTime.Parse((string)r[3]), r[4], (short)(int)r[5]);
            }
            string account = Site.CreateUser("pw");
            Site.GrantRanges(account, code, "BE3F31B5-ABBD-40A2-976A-CACC15C200DB");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string advance = site.GetText("/Attendance/AttendandDetail_Advance.aspx?Type=KQTJBB&SchemaId=");
                Assert.Contains("var rangesCode = '" + code + "'", advance);
                Assert.Contains(">按部门统计</label>", site.GetText("/Report/AttendandDetail_Statistic.aspx?Type=KQTJBB&SchemaId="));
                Assert.Equal(new[] { "1|一部|张三|事假|2.00" }, LedgerRows(SubmitAttendance(site, "1~2024-03-01,2024-03-31~", "4")).ToArray());
                Assert.Equal(new[] { "1|一部|张三|事假|2.00", "2|一部|张三|病假|1.00", "3|部门统计：|||3.00", "4|二部|李四|事假|0.50", "5|部门统计：|||0.50" },
                    LedgerRows(SubmitAttendance(site, "-1~~考勤公司!" + code, "1")).ToArray());
                string calculator = site.GetText("/Attendance/Calculator.aspx");
                Assert.Contains("value=\"all\"", calculator);
                Assert.Contains("checked=\"checked\" value=\"selected\"", calculator.Replace("value=\"selected\" checked=\"checked\"", "checked=\"checked\" value=\"selected\""));
            }
            using (Site site = new Site())
            {
                // 数据范围以外的考勤记录不列出
                site.Login(Site.CreateUser("pw"), "pw");
                Assert.Contains("alert(' 没有查询到考勤记录，请重新查询! ');", SubmitAttendance(site, "-1~~考勤公司!" + code, "4"));
            }
        }
        #endregion

        #region 请假审批报表
        [Fact]
        public void LeaveApprovalReportShowsEachBillsStateApproversAndDays()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
            string applicant = Site.CreateUser("pw"), approver = Site.CreateUser("pw");
            Guid approverEmp = Site.EmployeeOf(approver);
            Site.Sql("UPDATE HM_Employees SET Name = '审批人' || Code WHERE EM_ID = @p0", approverEmp);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", approverEmp, Site.CreateOrg("请假公司", "经理"));
            Guid process = Guid.NewGuid(), activity = Guid.NewGuid();
            Site.Sql("INSERT INTO T_WF_defprocess (FProcessID, FName) VALUES (@p0, '请假流程')", process);
            Site.Sql("INSERT INTO T_WF_defactivity (FActivityID, FProcessID, FName, FSeq) VALUES (@p0, @p1, '经理审批', 1)", activity, process);
            Site.Sql("INSERT INTO T_WF_defparticipant (FActivityID, FParticipantType, FParticipantID) VALUES (@p0, 1, @p1)", activity, approverEmp);
            ProcessInstance bill = ProcessFactory.Instance.GetProcess(process).CreateProcessInstance(Employee.GetEmployee(Site.EmployeeOf(applicant)), null);
            bill.Start();
            Site.Sql("INSERT INTO Wf_bizInfo (ID, ProcessInsID, VacationType, BeginTime, EndTime) VALUES (@p0, @p1, @p2, '2024-05-06', '2024-05-08')",
                Guid.NewGuid(), bill.Id, "年假" + applicant);
            using (Site site = new Site())
            {
                site.Login(applicant, "pw");
                string report = site.GetText("/Report/VacationReport.aspx");
                string row = Regex.Match(report, "<tr[^>]*>(?:(?!</tr>).)*年假" + applicant + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
                Assert.Contains("<td>2</td>", row);
                Assert.Contains("<td>审批中</td>", row);
                Assert.Contains("<ol type=\"1\"><li> 发起人<li> <b>审批人" + approver + " (人事部 )</b></ol>", row);
                Assert.Contains("<td>" + applicant + "</td>", row);
            }
        }
        #endregion
    }
}
