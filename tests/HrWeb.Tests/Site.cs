using System;
using System.Collections.Generic;
using System.Linq;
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
        public static readonly string BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("HTTP_PORT") ?? "8080");
        public static readonly string ConnectionString = "Server=127.0.0.1;Port=5432;Database=" + (Environment.GetEnvironmentVariable("HR_DB") ?? "hr") + ";User ID=hr;Password=hr";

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
            return Text(response);
        }

        /// <summary>
        /// The page as text: some pages answer in GB2312 and Mono sends no charset with them, so
        /// what is not UTF-8 is read as GB2312, as a browser given the page's meta tag does.
        /// </summary>
        public static string Text(HttpResponseMessage response)
        {
            byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
            try
            {
                return new System.Text.UTF8Encoding(false, true).GetString(bytes);
            }
            catch (System.Text.DecoderFallbackException)
            {
                return System.Text.Encoding.GetEncoding("gb2312").GetString(bytes);
            }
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
            // Mono's FormUrlEncodedContent refuses long values (a large view state): the body is encoded here.
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> f in form)
            {
                pairs.Add(System.Web.HttpUtility.UrlEncode(f.Key) + "=" + System.Web.HttpUtility.UrlEncode(f.Value));
            }
            return client.PostAsync(BaseUrl + path, new StringContent(string.Join("&", pairs), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        }

        /// <summary>Opens a frame of an F7 lookup as F7Select.aspx does: a form post with the data range (hdParam).</summary>
        public string LookupFrame(string path, string range)
        {
            HttpResponseMessage response = PostBack(path, string.Empty, new Dictionary<string, string> { { "hdParam", range } });
            Assert200(response, path);
            return Text(response);
        }

        /// <summary>The keys (DataKeyField) of the result rows of a lookup grid, sorted.</summary>
        public static string[] LookupKeys(string page)
        {
            return Regex.Matches(page, "<tr[^>]* key=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(k => k).ToArray();
        }

        /// <summary>Posts an operation of the ledger grid's page setup to Ldg5IEPageSave.aspx, as its script does; returns the answer.</summary>
        public string LedgerSave(string type, string url, string itemId = "", string name = "", string main = "", string other = "")
        {
            string xml = "<Root><OpeType>" + type + "</OpeType><URL>" + url + "</URL><ItemID>" + itemId + "</ItemID><Name>" + WebUtility.HtmlEncode(name)
                + "</Name><XmlMain>" + WebUtility.HtmlEncode(main) + "</XmlMain><XmlElse>" + WebUtility.HtmlEncode(other) + "</XmlElse></Root>";
            HttpResponseMessage response = client.PostAsync(BaseUrl + "/BehaviorLibrary/Ledger/Ldg5IEPageSave.aspx", new StringContent(xml, System.Text.Encoding.UTF8, "text/xml")).Result;
            Assert200(response, "Ldg5IEPageSave");
            return Text(response);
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

        /// <summary>Runs a statement with positional parameters @p0, @p1, ...</summary>
        public static object Sql(string sql, params object[] values)
        {
            NpgsqlParameter[] parameters = new NpgsqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parameters[i] = new NpgsqlParameter("p" + i, values[i] ?? DBNull.Value);
            }
            return Scalar(sql, parameters);
        }

        /// <summary>
        /// A company (category 2) with a department (4) under it in the given framework (the base framework
        /// when none is given), and a position in the department; returns the position ID.
        /// </summary>
        public static Guid CreateOrg(string companyName, string positionName, object framework = null)
        {
            object fw = framework ?? BaseFramework();
            Guid position = Guid.NewGuid();
            string code = position.ToString("N").Substring(0, 6);
            Guid company = CreateUnit(fw, null, code, companyName, 2);
            Guid dept = CreateUnit(fw, company, code + "01", "人事部", 4);
            Sql("INSERT INTO ORG_Position (ID, UnitID, Name) VALUES (@p0, @p1, @p2)", position, dept, positionName);
            return position;
        }

        /// <summary>The base framework (IsBase 1), created when there is none.</summary>
        public static object BaseFramework()
        {
            object fw = Sql("SELECT ID FROM ORG_Framework WHERE IsBase = 1");
            if (fw == null)
            {
                fw = Guid.NewGuid();
                Sql("INSERT INTO ORG_Framework (ID, Name, IsBase) VALUES (@p0, '基本架构', 1)", fw);
            }
            return fw;
        }

        /// <summary>The organisation framework of the F7 lookups and trees (F7Manager.FrameworkID), created when there is none.</summary>
        public static Guid LookupFramework()
        {
            Guid fw = new Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");
            Sql("INSERT INTO ORG_Framework (ID, Name) VALUES (@p0, '组织') ON CONFLICT (ID) DO NOTHING", fw);
            return fw;
        }

        /// <summary>An org unit of the framework (its order code is its code); returns its ID.</summary>
        public static Guid CreateUnit(object framework, object parent, string code, string name, int category)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO ORG_Unit (ID, FrameworkID, ParentID, Code, OrderCode, Name, CategoryID) VALUES (@p0, @p1, @p2, @p3, @p3, @p4, @p5)",
                id, framework, parent, code, name, category);
            return id;
        }

        /// <summary>Gives the user a right group whose data range for each permission is the unit code; returns the group's ID.</summary>
        public static Guid GrantRanges(string account, string unitCode, params string[] permissions)
        {
            Guid group = Guid.NewGuid();
            Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '数据范围')", group);
            Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
            foreach (string permission in permissions)
            {
                Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group, new Guid(permission), unitCode);
            }
            return group;
        }

        /// <summary>The employee of a user (created by CreateUser).</summary>
        public static Guid EmployeeOf(string account)
        {
            return (Guid)Sql("SELECT FEmpID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>A minimal SMTP server for the given number of connections; returns the clients' lines.</summary>
        public static string ReceiveMail(System.Net.Sockets.TcpListener listener, int connections)
        {
            System.Text.StringBuilder received = new System.Text.StringBuilder();
            for (int i = 0; i < connections; i++)
            {
                using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
                using (System.Net.Sockets.NetworkStream stream = client.GetStream())
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.ASCII))
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost");
                    bool data = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.Append(line).Append("\r\n");
                        if (data)
                        {
                            if (line == ".")
                            {
                                data = false;
                                writer.WriteLine("250 queued");
                            }
                            continue;
                        }
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "DATA")
                        {
                            data = true;
                            writer.WriteLine("354 go on");
                        }
                        else if (verb == "QUIT")
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            writer.WriteLine("250 ok");
                        }
                    }
                }
            }
            return received.ToString();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    /// <summary>Points the application's classes called directly (HRMSRuntime.DbSetting) at the site's database.</summary>
    public class TestDbSetting : Kingdee.ERP.HRMS.Data.IDbSetting
    {
        public string ConnectionString
        {
            get { return Site.ConnectionString; }
        }

        public Kingdee.ERP.HRMS.Data.K3Version K3Version
        {
            get { return Kingdee.ERP.HRMS.Data.K3Version.Professional; }
        }

        public string MachineName
        {
            get { return "127.0.0.1"; }
        }
    }
}
