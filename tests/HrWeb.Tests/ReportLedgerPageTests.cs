using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// The pickers of report conditions (org units of the report's range, base-data items of a class) and
    /// the ledger grid's page setup, whose default scheme the report hands back to the grid.
    /// </summary>
    public class ReportLedgerPageTests
    {
        private const string PlanPermission = "9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F";

        /// <summary>A company with a department, and a user of the given type whose range for the HR plan is the company; returns the company code.</summary>
        private static string Range(int userType, out string account)
        {
            string code = "L" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            object fw = Site.BaseFramework();
            Site.CreateUnit(fw, Site.CreateUnit(fw, null, code, code + "公司", 2), code + ".0001", "规划部", 4);
            account = Site.CreateUser("pw", userType);
            Site.GrantRanges(account, code, PlanPermission);
            return code;
        }

        [Fact]
        public void PlanConditionsUnitPickerListsTheUnitsOfTheReportsRange()
        {
            string account;
            string code = Range(0, out account);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string rangesCode = Regex.Match(site.GetText("/Report/HRPlanReport_Advance.aspx"), "rangesCode = '([^']*)'").Groups[1].Value;
                Assert.Equal(code, rangesCode);
                string tree = site.GetText("/Trees/OrganizationalUnitTree.aspx?Range=all&CompanyCode=" + rangesCode.Split(',')[0]);
                Assert.Matches("nodedata=\"规划部~[0-9a-f-]{36}~" + code + ".0001~4\"", tree);
            }
        }

        [Fact]
        public void ReserveCategoryPickerListsTheItemsOfThatClassByName()
        {
            string account = Site.CreateUser("pw");
            Guid reserve = Guid.NewGuid(), other = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '3C0BDBBB-26A5-42BE-977A-170B37621646', 'R' || left(@p0::text, 6), '储备干部'),"
                + " (@p1, gen_random_uuid(), 'X01', '别类项目')", reserve, other);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                site.GetText("/Public/F7Select.aspx?SelectType=hrbaseitem&AllowMultiSelect=true&InParam=3C0BDBBB-26A5-42BE-977A-170B37621646");
                string content = Site.Text(site.PostBack("/Public/F7Content.aspx?type=hrbaseitem&searchType=tree&InParam=3C0BDBBB-26A5-42BE-977A-170B37621646&displayField=&Field=&FieldValue=-1.1&Compare=",
                    string.Empty, new Dictionary<string, string> { { "hdParam", "" } }));
                Assert.Contains("name=\"储备干部\" key=\"" + reserve + "\"", content);
                Assert.DoesNotContain(other.ToString(), content);
            }
        }

        [Fact]
        public void DefaultPageSetupSchemeReachesTheReportGrid()
        {
            string account;
            string code = Range(2, out account);
            const string url = "HrWebUIV92.Report.YearlyHRPlanToDept";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Func<string, string, string> save = (type, id) => site.LedgerSave(type, url, id, "精简", "<Columns/>", "<Hidden>1,2</Hidden>");
                save("save", "");
                string item = Regex.Match(site.GetText("/BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=" + url), "FItemID\\|\\|(\\d+)~~FName\\|\\|精简").Groups[1].Value;
                Assert.Equal("True", save("savedefault", item));
                string report = site.GetText("/Report/YearlyHRPlanToDept.aspx?Type=HRPlanRpt&UnitCode=" + code + "&StatLevel=2");
                Assert.Contains("var blobString = \"<Hidden>1,2</Hidden>\";", report);
            }
        }
    }
}
