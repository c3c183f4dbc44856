/*
 * Tests three report helpers. The first is the unit picker fed by the HR plan report's range. The
 * second is the base-data item picker, filtered by class. The third is the ledger grid's page
 * setup, where a scheme saved and made default comes back in the report page's script. Range seeds
 * a fresh company with one department, plus a user whose right group covers that company for the
 * plan permission. Two tests call Range with different user types.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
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
        /// <summary>
        /// The permission id that the right-group range is granted for; it is passed to SQL as a
        /// Guid.
        /// </summary>
        private const string PlanPermission = "9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F";

        /// <summary>A company with a department, and a user of the given type whose range for the HR plan is the company; returns the company code.</summary>
        private static string Range(int userType, out string account)
        {
            // "L" plus the first six upper-cased hex digits of a new GUID, for example "LA1B2C3",
            // so every call has its own company code. The department's code is this code plus
            // ".0001".
            string code = "L" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            Site.CreateOrg(code + "总部", "规划员");
            // Id of the base framework row; both new units are placed in it.
            object fw = Site.Sql("SELECT ID FROM ORG_Framework WHERE IsBase = 1");
            Guid company = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, Code, OrderCode, Name, CategoryID) VALUES (@p0, @p1, @p2, @p2, @p3, 2)", company, fw, code, code + "公司");
            // The department's CategoryID of 4 is what the picker's nodedata ends with.
            Site.Sql("INSERT INTO ORG_Unit (ID, FrameworkID, ParentID, Code, OrderCode, Name, CategoryID) VALUES (gen_random_uuid(), @p0, @p1, @p2, @p2, '规划部', 4)", fw, company, code + ".0001");
            // The out parameter hands back the new account, because the return value is taken by
            // the company code.
            account = Site.CreateUser("pw", userType);
            Guid group = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '规划表')", group);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            // The range is granted on the company code only. The picker test shows the department
            // under it is reached through its ".0001" code.
            Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group, new Guid(PlanPermission), code);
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
                // The advanced-condition page writes the user's ranges into script as rangesCode =
                // '...'. With one range this is just the company code. Split(',') takes the first
                // entry of what may be a comma-separated list.
                string rangesCode = Regex.Match(site.GetText("/Report/HRPlanReport_Advance.aspx"), "rangesCode = '([^']*)'").Groups[1].Value;
                Assert.Equal(code, rangesCode);
                string tree = site.GetText("/Trees/OrganizationalUnitTree.aspx?Range=all&CompanyCode=" + rangesCode.Split(',')[0]);
                // Each tree node's nodedata reads name~GUID~code~category, so the department
                // appears with its 36-character id and CategoryID 4.
                Assert.Matches("nodedata=\"规划部~[0-9a-f-]{36}~" + code + ".0001~4\"", tree);
            }
        }

        [Fact]
        public void ReserveCategoryPickerListsTheItemsOfThatClassByName()
        {
            string account = Site.CreateUser("pw");
            Guid reserve = Guid.NewGuid(), other = Guid.NewGuid();
            // Only the first item has the class id that InParam names; the second gets a random
            // class. The first item's number is 'R' plus the first six characters of its id's
            // text.
            Site.Sql("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName) VALUES (@p0, '3C0BDBBB-26A5-42BE-977A-170B37621646', 'R' || left(@p0::text, 6), '储备干部'),"
                + " (@p1, gen_random_uuid(), 'X01', '别类项目')", reserve, other);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                // Loads the picker page in the session before posting to its content page, as the
                // picker's tree frame does.
                site.GetText("/Public/F7Select.aspx?SelectType=hrbaseitem&AllowMultiSelect=true&InParam=3C0BDBBB-26A5-42BE-977A-170B37621646");
                string content = Site.Text(site.PostBack("/Public/F7Content.aspx?type=hrbaseitem&searchType=tree&InParam=3C0BDBBB-26A5-42BE-977A-170B37621646&displayField=&Field=&FieldValue=-1.1&Compare=",
                    string.Empty, new Dictionary<string, string> { { "hdParam", "" } }));
                Assert.Contains("name=\"储备干部\" key=\"" + reserve + "\"", content);
                // The item from the other class must not appear, which shows the list is filtered
                // by InParam's class.
                Assert.DoesNotContain(other.ToString(), content);
            }
        }

        [Fact]
        public void DefaultPageSetupSchemeReachesTheReportGrid()
        {
            string account;
            string code = Range(2, out account);
            // The key that identifies the grid. The same value is used for saving, for the setup
            // page lookup and by the report.
            const string url = "HrWebUIV92.Report.YearlyHRPlanToDept";
            using (Site site = new Site())
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
            {
                site.Login(account, "pw");
                // save posts an XML envelope with the operation type and item id. XmlMain and
                // XmlElse carry entity-escaped XML, so <Hidden>1,2</Hidden> arrives as text inside
                // XmlElse.
                Func<string, string, string> save = (type, id) => Site.Text(client.PostAsync(Site.BaseUrl + "/BehaviorLibrary/Ledger/Ldg5IEPageSave.aspx", new StringContent(
                    "<Root><OpeType>" + type + "</OpeType><URL>" + url + "</URL><ItemID>" + id + "</ItemID><Name>精简</Name><XmlMain>&lt;Columns/&gt;</XmlMain>"
                    + "<XmlElse>&lt;Hidden&gt;1,2&lt;/Hidden&gt;</XmlElse></Root>", Encoding.UTF8, "text/xml")).Result);
                save("save", "");
                // The setup page lists saved schemes as FItemID||n~~FName||name. The regex takes
                // the numeric id of the one named 精简.
                string item = Regex.Match(site.GetText("/BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=" + url), "FItemID\\|\\|(\\d+)~~FName\\|\\|精简").Groups[1].Value;
                Assert.Equal("True", save("savedefault", item));
                string report = site.GetText("/Report/YearlyHRPlanToDept.aspx?Type=HRPlanRpt&UnitCode=" + code + "&StatLevel=2");
                // The report page writes the default scheme's XmlElse, unescaped, into the
                // script's blobString.
                Assert.Contains("var blobString = \"<Hidden>1,2</Hidden>\";", report);
            }
        }
    }
}
