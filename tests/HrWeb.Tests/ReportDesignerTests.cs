/*
 * Round-trips a saved report format through the designer frame. One user saves a named format, and
 * a second user, in a separate session, loads it by id. The second user then has the frame run the
 * format's SQL into a record-set file, reads that file over HTTP and deletes it.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// The custom report designer's surface (Report/WebReport.js) driving its frame, as the designer host
    /// WebReport.aspx does behind its licence check.
    /// </summary>
    public class ReportDesignerTests
    {
        private static string Hidden(string page, string name)
        {
            // Reads a hidden input's value by its name attribute, expecting name to come before
            // value in the tag. It HTML-decodes the value so XML held in the field comes back as
            // markup, and gives an empty string when there is no match.
            return WebUtility.HtmlDecode(Regex.Match(page, "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
        }

        [Fact]
        public void AUserOpensTheSavedFormatAndTheFrameFetchesItsDataForTheView()
        {
            string designer = Site.CreateUser("pw");
            // The account is unique per run, so the report name and the SQL filter only touch this
            // test's rows.
            string name = "名单" + designer;
            string format = "<Report><Sql>SELECT Code, Name FROM HM_Employees WHERE Code = '" + designer + "'</Sql>"
                + "<Cell name=\"code\" table=\"HM_Employees\" field=\"Code\" caption=\"工号\"/><Cell name=\"name\" table=\"HM_Employees\" field=\"Name\" caption=\"员工姓名\"/></Report>";
            using (Site site = new Site())
            {
                site.Login(designer, "pw");
                string frame = site.GetText("/Report/WebReportFrame.aspx");
                // The name is posted as name + "|1". The lookup below finds the row by the bare
                // name, so the suffix is not stored as part of the name.
                site.PostBack("/Report/WebReportFrame.aspx", frame, ReportPages.Form("__EVENTTARGET", "lbnSaveFormatXml", "__EVENTARGUMENT", "", "reportName", name + "|1", "formatXml", format));
            }
            Guid id = (Guid)Site.Sql("SELECT ID FROM HR_RPT_WebReport WHERE Name = @p0", name);
            using (Site site = new Site())
            {
                site.Login(Site.CreateUser("pw"), "pw");
                string frame = site.GetText("/Report/WebReportFrame.aspx");
                // Loading is done by the second user, by report id, with userType 1. The reply's
                // script calls back into the parent page.
                string opened = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", frame, ReportPages.Form("__EVENTTARGET", "lbnGetFormatXml", "__EVENTARGUMENT", "", "reportId", id.ToString(), "userType", "1")));
                Assert.Contains("parent.getFormatXmlForUser();", opened);
                Assert.Equal(name, Hidden(opened, "CurrReportName"));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Hidden(opened, "formatXml"));
                Assert.Equal("员工姓名", doc.SelectSingleNode("/Report/Cell[@name='name']/@caption").Value);

                // strSql is the SQL taken from the loaded format. It selects the designer's own
                // employee row, whose Code and Name both equal the account, as the z:row check
                // shows.
                string fetched = Site.Text(site.PostBack("/Report/WebReportFrame.aspx", opened, ReportPages.Form("__EVENTTARGET", "lbnCreateRsXml", "__EVENTARGUMENT", "", "strSql", doc.SelectSingleNode("/Report/Sql").InnerText, "TypeNum", "1")));
                Assert.Contains("parent.f_setRsXmlSrc(1);", fetched);
                string rsPath = new Uri(Hidden(fetched, "rsXmlSrc")).AbsolutePath;
                // The record-set file writes each row as a z:row element with lower-case attribute
                // names for the Code and Name columns.
                Assert.Contains("<z:row code=\"" + designer + "\" name=\"" + designer + "\" />", site.GetText(rsPath));

                site.PostBack("/Report/WebReportFrame.aspx", fetched, ReportPages.Form("__EVENTTARGET", "lbnDeleteRsXml", "__EVENTARGUMENT", ""));
                // After lbnDeleteRsXml the same path answers 404, so the file itself is gone.
                Assert.Equal(HttpStatusCode.NotFound, site.Get(rsPath).StatusCode);
            }
        }
    }
}
