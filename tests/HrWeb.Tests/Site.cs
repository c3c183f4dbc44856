using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;

namespace HrWeb.Tests
{
    /// <summary>
    /// A browser-like client of the running site (http://127.0.0.1:8080/): keeps cookies, does not
    /// follow redirects, and posts Web Forms back with their hidden state fields.
    /// </summary>
    public class Site : IDisposable
    {
        public const string BaseUrl = "http://127.0.0.1:8080";
        public const string ConnectionString = "Server=127.0.0.1;Port=5432;Database=hr;User ID=hr;Password=hr";

        private readonly HttpClient client;

        public Site()
        {
            Cookies = new CookieContainer();
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
            client.Timeout = TimeSpan.FromSeconds(90);
        }

        public CookieContainer Cookies { get; private set; }

        public HttpResponseMessage Get(string path)
        {
            return client.GetAsync(BaseUrl + path).Result;
        }

        public string GetText(string path)
        {
            HttpResponseMessage response = Get(path);
            Assert200(response, path);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the page's form back with its hidden fields, the given fields on top.</summary>
        public HttpResponseMessage PostBack(string path, string page, IDictionary<string, string> fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
                Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (name.Success)
                {
                    form[name.Groups[1].Value] = WebUtility.HtmlDecode(value.Success ? value.Groups[1].Value : "");
                }
            }
            foreach (KeyValuePair<string, string> f in fields)
            {
                form[f.Key] = f.Value;
            }
            return client.PostAsync(BaseUrl + path, new FormUrlEncodedContent(form)).Result;
        }

        /// <summary>Logs in on /Login.aspx with the first account set; returns the response to the post.</summary>
        public HttpResponseMessage Login(string user, string password)
        {
            string page = GetText("/Login.aspx");
            string acct = Regex.Match(page, "name=\"ddlDatabases\"[\\s\\S]*?<option[^>]*value=\"([^\"]+)\"").Groups[1].Value;
            return PostBack("/Login.aspx", page, new Dictionary<string, string>
            {
                { "ddlDatabases", acct }, { "txtUserName", user }, { "UserPwd", password },
                { "rbLoginMode", "LOGINFROMK3USER" }, { "Image1", "确定" }
            });
        }

        public static void Assert200(HttpResponseMessage response, string path)
        {
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception(path + ": " + (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result);
            }
        }

        public static object Scalar(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Creates a user with an employee of its own; returns the account name.</summary>
        public static string CreateUser(string password, int userType = 0, bool stopped = false)
        {
            Guid id = Guid.NewGuid();
            Guid emp = Guid.NewGuid();
            string account = "u" + id.ToString("N").Substring(0, 10);
            Scalar("INSERT INTO HM_Employees (EM_ID, Code, Name, EMail, IDCardID) VALUES (@e, @a, @a, @a || '@example.com', '110101199001011234')",
                new NpgsqlParameter("e", emp), new NpgsqlParameter("a", account));
            Scalar("INSERT INTO HRMS_Users (ID, Account, Name, Password, UserType, FEmpID, K3UserID, IsStop) VALUES (@id, @a, @a, @p, @t, @e, 1, @s)",
                new NpgsqlParameter("id", id), new NpgsqlParameter("a", account), new NpgsqlParameter("e", emp),
                new NpgsqlParameter("p", Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.HashPassword(id, password)),
                new NpgsqlParameter("t", userType), new NpgsqlParameter("s", (short)(stopped ? 1 : 0)));
            return account;
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
