using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Xunit;
using static HrWeb.Tests.ReportPages;

namespace HrWeb.Tests
{
    /// <summary>The report condition editor (Public/ReportFilter.aspx with its behaviour file) as a browser drives it.</summary>
    public class ReportConditionEditorTests
    {
        public ReportConditionEditorTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        [Fact]
        public void SchemeListOpensTheComprehensiveReportWhoseEditorChoosesFieldsConditionsAndSort()
        {
            string account = Site.CreateUser("pw");
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            Guid position = Site.CreateOrg("综合报表公司", "专员");
            string code = (string)Site.Sql("SELECT c.Code FROM ORG_Position p JOIN ORG_Unit d ON d.ID = p.UnitID JOIN ORG_Unit c ON c.ID = d.ParentID WHERE p.ID = @p0", position);
            string[] names = { "张$三", "张$四", "李四" };
            for (int i = 0; i < names.Length; i++)
            {
                Guid employee = Guid.NewGuid();
                Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name) VALUES (@p0, @p1, @p2)", employee, code + i, names[i]);
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", employee, position);
            }
            Site.GrantRanges(account, code, "38101A2E-ECCB-45F9-80CC-8F746CE09CF7");
            Guid listed = Guid.NewGuid();
            FilterSchema.CreateSchema(listed, user, "全部职员", "CustomEmpDetailInfo", false, false, false, "<Schema/>", "", "", "");
            Site.Sql("INSERT INTO HR_RPT_CategorySchemes (ID, CategoryID, SchemeID, SortCode) VALUES (@p0, 'BDC25650-8BDE-1698-BA8C-169888169888', @p1, 1)", Guid.NewGuid(), listed);
            // what the editor writes: name contains "张$", sorted by code descending, code and name shown
            string condition = "<Variable table=\"v_Report_StatInfo\" field=\"EmployeeName\" fieldName=\"姓名\" compare=\"like\" value=\"张&#36;\" last=\"AND\" valueType=\"String\" />";
            string sort = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" sort=\"DESC\" />";
            string project = "<Variable table=\"v_Report_StatInfo\" field=\"Code\" fieldName=\"职员代码\" /><Variable table=\"v_Report_StatInfo\" field=\"EmployeeName\" fieldName=\"姓名\" />";
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string listPath = "/Report/MySchemeList.aspx?isfav=0&type=0&parentid=BDC25650-8BDE-1698-BA8C-169888169888";
                string opened = Site.Text(site.PostBack(listPath, site.GetText(listPath), Form("__EVENTTARGET", "lbReportDetail", "__EVENTARGUMENT", "", "hdSchemaId", listed.ToString())));
                string filter = "/Public/" + Regex.Match(opened, @"window\.open\('\.\./Public/([^']*)'").Groups[1].Value;
                string page = site.GetText(filter);
                var form = Form("__EVENTTARGET", "lbSchemeNew", "__EVENTARGUMENT", "", "hdQueryName", "姓张的职员",
                    "constr", condition + "$" + sort + "$" + project, "hdWhere", WebUtility.UrlEncode(condition), "hdSort", WebUtility.UrlEncode(sort),
                    "hdSelect", WebUtility.UrlEncode(project), "hdStatMode", "0",
                    "hdAdvance", WebUtility.UrlEncode("true|false|false|false~~综合报表公司~~~~~false~" + code + "~" + code + "~~true"));
                string created = Site.Text(site.PostBack(filter, page, form));
                FilterSchema schema = new FilterSchema(new Guid(Regex.Match(created, "title=\"姓张的职员\" eID=\"([^\"]*)\" isSelected=\"true\"").Groups[1].Value));
                Assert.Equal(sort, schema.SortsXML);
                Assert.Equal("v_Report_StatInfo.EmployeeName LIKE '%张$%'", SchemaConvert.GetSqlWhere(schema.Content));

                form["__EVENTTARGET"] = "lbsubmit";
                HttpResponseMessage submitted = site.PostBack(filter, created, form);
                Assert.Equal("/Report/CustomEmpDetailInfo.aspx?Type=CustomEmpDetailInfo", submitted.Headers.Location.ToString());
                string report = site.GetText(submitted.Headers.Location.ToString());
                Assert.Contains("|公司|部门|职员代码|姓名|'", report);
                Assert.Equal(new[] { code + "1|张$四|", code + "0|张$三|" }, Rows(report).ConvertAll(r => r.Substring(r.IndexOf("|人事部|") + 5)));
            }
        }
    }
}
