using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Driving the built-in reports' condition and result pages.</summary>
    public static class ReportPages
    {
        public static Dictionary<string, string> Form(params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return form;
        }

        /// <summary>
        /// Submits the condition page of a report type with the advanced conditions and statistic mode its
        /// frames write, as the user's "确定" does; returns where it sends the user.
        /// </summary>
        public static string Submit(Site site, string filter, string advance, string statMode)
        {
            string page = site.GetText(filter);
            HttpResponseMessage submitted = site.PostBack(filter, page, Form("__EVENTTARGET", "lbsubmit", "__EVENTARGUMENT", "",
                "hdAdvance", WebUtility.UrlEncode(advance), "hdStatMode", WebUtility.UrlEncode(statMode)));
            Assert.Equal(HttpStatusCode.Found, submitted.StatusCode);
            return submitted.Headers.Location.ToString();
        }

        /// <summary>The grid rows the result page writes as document.dict.rowdata[n] = '...'.</summary>
        public static List<string> Rows(string page)
        {
            List<string> rows = new List<string>();
            foreach (Match m in Regex.Matches(page, @"document\.dict\.rowdata\[\d+\] = '([^']*)';"))
            {
                rows.Add(m.Groups[1].Value);
            }
            return rows;
        }
    }
}
