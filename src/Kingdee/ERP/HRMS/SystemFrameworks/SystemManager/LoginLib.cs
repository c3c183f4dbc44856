/*
 * Supports login pages with data from the system database: account-set lists cached per company
 * number and account type, workstation login rows keyed by workstation and system key, and company
 * password checks. License checks always throw. Encode and Decode form a reversible packing of
 * text into printable characters.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text;
using System.Web;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Npgsql;

namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 登录库：账套列表（系统库表HR_Account）、工作站登录登记（HR_WorkstationLogin）、许可检查。
    /// 许可（加密狗）服务在这里不可得：CheckDog与GetGrantEmployeeSum总是拒绝。
    /// </summary>
    public class LoginLib
    {
        /// <summary>
        /// Shared by every instance and every company; an entry lives until ClearAccsCache removes
        /// it, and each access locks the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, AccountCollection> accountCache = new Dictionary<string, AccountCollection>();

        #region 账套
        public AccountCollection GetAccts(string companyNumber, string companyPassword)
        {
            return GetAccts(companyNumber, companyPassword, null);
        }

        /// <summary>
        /// Same list, limited to rows whose AcctType is SRM and cached under a key of its own.
        /// </summary>
        public AccountCollection GetSRMAccts(string companyNumber, string companyPassword)
        {
            return GetAccts(companyNumber, companyPassword, "SRM");
        }

        /// <summary>
        /// Drops both the all-types entry and the SRM entry for the company, so the next GetAccts
        /// or GetSRMAccts call reads the table again.
        /// </summary>
        public void ClearAccsCache(string companyNumber, string companyPassword)
        {
            lock (accountCache)
            {
                accountCache.Remove(CacheKey(companyNumber, null));
                accountCache.Remove(CacheKey(companyNumber, "SRM"));
            }
        }

        /// <summary>
        /// Null and empty map to the same key: (null, null) gives "|" and ("001", "SRM") gives
        /// "001|SRM".
        /// </summary>
        private static string CacheKey(string companyNumber, string acctType)
        {
            return (companyNumber ?? string.Empty) + "|" + (acctType ?? string.Empty);
        }

        /// <summary>
        /// 账套列表：公司编号为空时为全部账套，否则为该公司的账套
        /// </summary>
        private AccountCollection GetAccts(string companyNumber, string companyPassword, string acctType)
        {
            // A hit returns the cached collection itself, so all callers share one instance and
            // see any change made to it.
            string key = CacheKey(companyNumber, acctType);
            lock (accountCache)
            {
                AccountCollection cached;
                if (accountCache.TryGetValue(key, out cached))
                {
                    return cached;
                }
            }
            // An empty @company or @type turns that filter off, so a null company number lists
            // every account set and a null type lists every type.
            string sql = "SELECT ID, Number, Name, DbName, IsHistory, CompanyNumber FROM HR_Account WHERE (@company = '' OR CompanyNumber = @company)"
                + " AND (@type = '' OR AcctType = @type) ORDER BY Number";
            DataTable dt;
            // The query runs outside the lock, so two concurrent misses for the same key may both
            // read the table; the later result replaces the earlier one in the cache.
            DbUtils.RunSelectCommand(sql, WebDbSetting.SystemConnectionString, out dt,
                DbUtils.MakeVarCharInParam("company", companyNumber ?? string.Empty, 50),
                DbUtils.MakeVarCharInParam("type", acctType ?? string.Empty, 20));
            AccountCollection accounts = new AccountCollection();
            foreach (DataRow row in dt.Rows)
            {
                // Copies the system connection string and changes only the database name, so every
                // account set uses the system database's host and credentials.
                NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(WebDbSetting.SystemConnectionString);
                builder.Database = row["DbName"].ToString();
                Account account = new Account();
                account.ID = Convert.ToInt32(row["ID"]);
                account.Number = DbUtils.GetStringValue(row["Number"]);
                account.Name = DbUtils.GetStringValue(row["Name"]);
                account.ConnectString = builder.ConnectionString;
                account.IsHistory = DbUtils.GetBoolValue(row["IsHistory"]);
                account.CompanyNumber = DbUtils.GetStringValue(row["CompanyNumber"]);
                accounts.Add(account);
            }
            lock (accountCache)
            {
                accountCache[key] = accounts;
            }
            return accounts;
        }
        #endregion

        #region 工作站登录
        /// <summary>
        /// 以某系统（子系统键）登记工作站的登录
        /// </summary>
        public void Login(string acctId, string workstation, string userName, string password, string systemKey)
        {
            // Deleting first keeps at most one row from this method per workstation and system
            // key.
            Logout(workstation, systemKey);
            DbUtils.RunCommand("INSERT INTO HR_WorkstationLogin (Workstation, SystemKey, AcctID, UserName, LoginTime) VALUES (@ws, @key, @acct, @user, now())",
                WebDbSetting.SystemConnectionString,
                DbUtils.MakeVarCharInParam("ws", workstation, 200),
                DbUtils.MakeVarCharInParam("key", systemKey, 20),
                DbUtils.MakeVarCharInParam("acct", acctId, 20),
                DbUtils.MakeVarCharInParam("user", userName, 80));
            // Outside a request, or where there is no session, the row is still written but no
            // session value is set.
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session["K3UserName"] = userName;
            }
        }

        public void Logout(string workstation, string systemKey)
        {
            DbUtils.RunCommand("DELETE FROM HR_WorkstationLogin WHERE Workstation = @ws AND SystemKey = @key",
                WebDbSetting.SystemConnectionString,
                DbUtils.MakeVarCharInParam("ws", workstation, 200),
                DbUtils.MakeVarCharInParam("key", systemKey, 20));
        }
        #endregion

        #region 许可
        /// <summary>检查子系统的许可：许可服务不可得，总是拒绝</summary>
        public static void CheckDog(string systemId)
        {
            // Always throws; the system ID goes in parentheses after the localized message so the
            // caller can tell which subsystem was refused.
            throw new Exception(HRResource.GetResource("没有检测到合法的许可，不能使用该功能。", "") + "(" + systemId + ")");
        }

        public static void CheckDog(string systemId, string userName)
        {
            CheckDog(systemId);
        }

        /// <summary>许可的职员数：许可服务不可得，总是拒绝</summary>
        public static int GetGrantEmployeeSum()
        {
            // CheckDog throws, so callers always get an exception instead of a count.
            CheckDog("gr");
            return 0;
        }
        #endregion

        /// <summary>门户（通行证）服务地址：web.config的PortalAccess，没有时为空</summary>
        public static string GetPortalAccess()
        {
            return ConfigurationManager.AppSettings["PortalAccess"] ?? string.Empty;
        }

        #region 编码
        /// <summary>
        /// 把文本（Unicode字节）按6位一组编成可打印字符（每组加32）
        /// </summary>
        public static string Encode(string text)
        {
            // Packs the UTF-16 little-endian bytes into 6-bit groups offset by 32. Example: "A"
            // has the bytes 0x41 0x00. The first byte emits 65>>2=16 ('0') and leaves 2 bits; the
            // second emits 16 ('0') and leaves 4 bits; padding then emits 0 (a space). The result
            // is "00 ".
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            StringBuilder s = new StringBuilder();
            int value = 0;
            int bits = 0;
            foreach (byte b in bytes)
            {
                // value is never masked; a left shift drops the old high bits, and those no longer
                // matter because only the lowest unread bits are taken.
                value = (value << 8) | b;
                bits += 8;
                while (bits >= 6)
                {
                    bits -= 6;
                    s.Append((char)(((value >> bits) & 63) + 32));
                }
            }
            if (bits > 0)
            {
                s.Append((char)(((value << (6 - bits)) & 63) + 32));
            }
            return s.ToString();
        }

        /// <summary>Encode的逆运算</summary>
        public static string Decode(string text)
        {
            List<byte> bytes = new List<byte>();
            int value = 0;
            int bits = 0;
            foreach (char c in text)
            {
                // Removes the offset and keeps 6 bits, then emits a byte whenever 8 bits are
                // ready. Tracing "00 " gives 16, 16 and 0, which yield 0x41 and 0x00, so "A"
                // again; the 2 padding bits left over are dropped.
                value = (value << 6) | ((c - 32) & 63);
                bits += 6;
                if (bits >= 8)
                {
                    bits -= 8;
                    bytes.Add((byte)((value >> bits) & 255));
                }
            }
            return Encoding.Unicode.GetString(bytes.ToArray());
        }
        #endregion

        /// <summary>
        /// 验证公司（集团登录）：公司编号和密码与系统库表HR_Company相符时返回空串，否则返回错误信息。
        /// 密码以SHA-256(公司编号 + ':' + 密码)的十六进制保存。
        /// </summary>
        public static string VerifyCompany(string companyNumber, string companyPassword)
        {
            object saved = DbUtils.RunScalarCommand("SELECT Password FROM HR_Company WHERE Number = @number",
                WebDbSetting.SystemConnectionString, DbUtils.MakeVarCharInParam("number", companyNumber ?? string.Empty, 50));
            if (saved == null)
            {
                return HRResource.GetResource("公司编号不存在！", "");
            }
            // The stored hex hash is compared ignoring case, so upper-case and lower-case digits
            // both match.
            if (!string.Equals(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.HashPassword(companyNumber, companyPassword), saved.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return HRResource.GetResource("公司密码错误！", "");
            }
            return string.Empty;
        }
    }
}
