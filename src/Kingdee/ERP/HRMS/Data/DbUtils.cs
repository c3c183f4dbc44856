using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.Common;
using Npgsql;
using NpgsqlTypes;

namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// 数据访问：程序访问数据库的唯一入口（PostgreSQL）。
    /// 程序给出的SQL为T-SQL，这里只改写PostgreSQL不认的写法：[名称]、TOP n。
    /// </summary>
    public class DbUtils
    {
        public static string ConnectionString
        {
            get
            {
                if (HRMSRuntime.DbSetting == null)
                {
                    HRMSRuntime.DbSetting = new WebDbSetting();
                }
                return HRMSRuntime.DbSetting.ConnectionString;
            }
        }

        #region 执行
        public static int RunSelectCommand(string sql, out DataTable dataTable, params IDbDataParameter[] parameters)
        {
            return RunSelectCommand(sql, ConnectionString, out dataTable, parameters);
        }

        public static int RunSelectCommand(string sql, string connectString, out DataTable dataTable, params IDbDataParameter[] parameters)
        {
            dataTable = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(connectString))
            using (NpgsqlCommand cmd = CreateCommand(conn, sql, parameters))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd))
            {
                return adapter.Fill(dataTable);
            }
        }

        public static object RunScalarCommand(string sql, params IDbDataParameter[] parameters)
        {
            return RunScalarCommand(sql, ConnectionString, parameters);
        }

        public static object RunScalarCommand(string sql, string connectString, params IDbDataParameter[] parameters)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connectString))
            using (NpgsqlCommand cmd = CreateCommand(conn, sql, parameters))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static int RunCommand(string sql, params IDbDataParameter[] parameters)
        {
            return RunCommand(sql, ConnectionString, parameters);
        }

        public static int RunCommand(string sql, string connectString, params IDbDataParameter[] parameters)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connectString))
            using (NpgsqlCommand cmd = CreateCommand(conn, sql, parameters))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection conn, string sql, IDbDataParameter[] parameters)
        {
            int placeholders;
            NpgsqlCommand cmd = new NpgsqlCommand(NamePlaceholders(TranslateSql(sql), out placeholders), conn);
            if (parameters != null)
            {
                int position = 0;
                foreach (IDbDataParameter p in parameters)
                {
                    NpgsqlParameter np = p as NpgsqlParameter;
                    if (np == null)
                    {
                        np = new NpgsqlParameter(p.ParameterName, p.Value ?? DBNull.Value);
                    }
                    if (string.IsNullOrEmpty(np.ParameterName) || placeholders > 0)
                    {
                        // 位置参数（SQL中的?）按顺序对应@p0、@p1…（SQL中有?时不论参数的名称）
                        np.ParameterName = "p" + position++;
                    }
                    if (np.Value == null)
                    {
                        np.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(np);
                }
            }
            return cmd;
        }
        #endregion

        #region T-SQL改写
        private static readonly Regex TopRegex = new Regex(@"^(\s*select\s+(?:distinct\s+)?)top\s+(\d+)\s+", RegexOptions.IgnoreCase);

        /// <summary>
        /// 把单句T-SQL中PostgreSQL不认的写法改过来：字符串以外的[名称]去掉方括号；开头的SELECT TOP n改为结尾的LIMIT n
        /// </summary>
        public static string TranslateSql(string sql)
        {
            StringBuilder sb = new StringBuilder(sql.Length);
            bool inString = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                {
                    inString = !inString;
                }
                if (!inString && (c == '[' || c == ']'))
                {
                    continue;
                }
                sb.Append(c);
            }
            string result = sb.ToString();
            if (TempTableRegex.IsMatch(OutsideStrings(result)))
            {
                return TranslateBatch(result);
            }
            Match m = TopRegex.Match(result);
            if (m.Success)
            {
                result = m.Groups[1].Value + result.Substring(m.Length).TrimEnd().TrimEnd(';') + " LIMIT " + m.Groups[2].Value;
            }
            return result;
        }

        /// <summary>把字符串以外的位置参数?依次改为@p0、@p1…</summary>
        private static string NamePlaceholders(string sql, out int position)
        {
            position = 0;
            if (sql.IndexOf('?') < 0)
            {
                return sql;
            }
            StringBuilder sb = new StringBuilder(sql.Length + 8);
            bool inString = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                {
                    inString = !inString;
                }
                if (!inString && c == '?')
                {
                    sb.Append("@p").Append(position++);
                    continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion

        #region 参数
        public static IDbDataParameter MakeGuidInParam(string name, Guid value)
        {
            return MakeParam(name, NpgsqlDbType.Uuid, value);
        }

        public static IDbDataParameter MakeNVarCharInParam(string name, string value, int size)
        {
            return MakeParam(name, NpgsqlDbType.Varchar, value);
        }

        public static IDbDataParameter MakeVarCharInParam(string name, string value, int size)
        {
            return MakeParam(name, NpgsqlDbType.Varchar, value);
        }

        public static IDbDataParameter MakeIntInParam(string name, int value)
        {
            return MakeParam(name, NpgsqlDbType.Integer, value);
        }

        private static IDbDataParameter MakeParam(string name, NpgsqlDbType type, object value)
        {
            NpgsqlParameter p = new NpgsqlParameter(name, type);
            p.Value = value ?? DBNull.Value;
            return p;
        }
        #endregion

        #region 取值
        public static string GetStringValue(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        public static Guid GetGuidValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return Guid.Empty;
            }
            return value is Guid ? (Guid)value : new Guid(value.ToString());
        }

        public static int GetIntValue(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        public static bool GetBoolValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return false;
            }
            return value is bool ? (bool)value : Convert.ToInt32(value) != 0;
        }
        #endregion

        #region T-SQL批（临时表）
        private static readonly Regex TempTableRegex = new Regex(@"#\w");
        private static readonly Regex CreateTempTableRegex = new Regex(@"^create\s+table\s+#", RegexOptions.IgnoreCase);
        private static readonly Regex ClusteredIndexRegex = new Regex(@"^create\s+(?:non)?clustered\s+index\b", RegexOptions.IgnoreCase);
        private static readonly Regex SelectIntoTempRegex = new Regex(@"\binto\s+#", RegexOptions.IgnoreCase);
        private static readonly Regex TSqlTypeRegex = new Regex(@"\b(nvarchar|datetime)\b", RegexOptions.IgnoreCase);
        private static readonly Regex StatementStartRegex = new Regex(@"^(create|insert|update|delete|declare|drop|select)\b", RegexOptions.IgnoreCase);
        // UPDATE #t SET @v = (CASE WHEN @k = K THEN @v + 'sep' + ISNULL(C, '') ELSE ISNULL(C, '') END), @k = K, C = @v：
        // 按K依次把C接成串（T-SQL在UPDATE中给变量赋值），改为按K分组、按行序的string_agg窗口聚合
        private static readonly Regex RunningConcatRegex = new Regex(
            @"^update\s+(\w+)\s+set\s+@(\w+)\s*=\s*\(\s*case\s+when\s+@(\w+)\s*=\s*(\w+)\s+then\s+@\2\s*\+\s*('[^']*')\s*\+\s*isnull\(\s*(\w+)\s*,\s*''\s*\)"
            + @"\s+else\s+isnull\(\s*\6\s*,\s*''\s*\)\s+end\s*\)\s*,\s*@\3\s*=\s*\4\s*,\s*\6\s*=\s*@\2$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// 用临时表的T-SQL批（语句间没有分号）：分成语句，#临时表改为TEMP表，CREATE TABLE中的nvarchar、datetime改为varchar、timestamp，
        /// 去掉CLUSTERED，去掉DECLARE，UPDATE中给变量赋值的串接改为窗口聚合，各语句的SELECT TOP n改为LIMIT n，语句间加分号
        /// </summary>
        private static string TranslateBatch(string sql)
        {
            StringBuilder batch = new StringBuilder(sql.Length + 64);
            foreach (string statement in SplitBatch(sql))
            {
                string st = statement.Trim();
                if (st.Length == 0 || st.StartsWith("declare", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (CreateTempTableRegex.IsMatch(st))
                {
                    st = TSqlTypeRegex.Replace(CreateTempTableRegex.Replace(st, "CREATE TEMP TABLE "), m => m.Value.ToLower() == "datetime" ? "timestamp" : "varchar");
                }
                st = ClusteredIndexRegex.Replace(st, "CREATE INDEX");
                if (st.StartsWith("select", StringComparison.OrdinalIgnoreCase))
                {
                    st = ReplaceOutsideStrings(st, SelectIntoTempRegex, "INTO TEMP ");
                }
                st = ReplaceOutsideStrings(st, new Regex(@"#(?=\w)"), string.Empty);
                Match running = RunningConcatRegex.Match(st);
                if (running.Success)
                {
                    string table = running.Groups[1].Value, key = running.Groups[4].Value, column = running.Groups[6].Value;
                    st = "UPDATE " + table + " SET " + column + " = r.v FROM (SELECT ctid AS rid, string_agg(coalesce(" + column + ", ''), "
                        + running.Groups[5].Value + ") OVER (PARTITION BY " + key + " ORDER BY ctid) AS v FROM " + table + ") r WHERE " + table + ".ctid = r.rid";
                }
                Match top = TopRegex.Match(st);
                if (top.Success)
                {
                    st = top.Groups[1].Value + st.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
                }
                batch.Append(st).Append(";\n");
            }
            return batch.ToString();
        }

        /// <summary>在括号以外、字符串和注释以外，以CREATE/INSERT/UPDATE/DELETE/DECLARE/DROP/SELECT开始新语句（INSERT后的SELECT属于INSERT）</summary>
        private static string[] SplitBatch(string sql)
        {
            System.Collections.Generic.List<string> statements = new System.Collections.Generic.List<string>();
            StringBuilder current = new StringBuilder();
            bool inString = false, inComment = false;
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (inComment)
                {
                    inComment = c != '\n';
                }
                else if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString)
                {
                    if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                    {
                        inComment = true;
                    }
                    else if (c == '(')
                    {
                        depth++;
                    }
                    else if (c == ')')
                    {
                        depth--;
                    }
                    else if (depth == 0 && char.IsLetter(c) && (i == 0 || char.IsWhiteSpace(sql[i - 1])))
                    {
                        Match start = StatementStartRegex.Match(sql.Substring(i, Math.Min(8, sql.Length - i)));
                        string so = current.ToString().TrimStart();
                        if (start.Success && so.Trim().Length > 0
                            && !(start.Value.ToLower() == "select" && so.StartsWith("insert", StringComparison.OrdinalIgnoreCase)))
                        {
                            statements.Add(current.ToString());
                            current.Length = 0;
                        }
                    }
                }
                current.Append(c);
            }
            statements.Add(current.ToString());
            return statements.ToArray();
        }

        /// <summary>SQL中字符串以外的部分（字符串换为空串）</summary>
        private static string OutsideStrings(string sql)
        {
            string[] parts = sql.Split('\'');
            StringBuilder sb = new StringBuilder(sql.Length);
            for (int i = 0; i < parts.Length; i += 2)
            {
                sb.Append(parts[i]).Append(' ');
            }
            return sb.ToString();
        }

        private static string ReplaceOutsideStrings(string sql, Regex regex, string replacement)
        {
            string[] parts = sql.Split('\'');
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = regex.Replace(parts[i], replacement);
            }
            return string.Join("'", parts);
        }
        #endregion

        #region 取值（带缺省值）
        public static string GetStringValue(object value, string defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : value.ToString();
        }

        public static DateTime GetDateTimeValue(object value, DateTime defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : Convert.ToDateTime(value);
        }
        #endregion

        /// <summary>以指定的事务隔离级别执行查询（可为多句的批，结果为第一个有列的结果集）</summary>
        public static int RunSelectCommand(string sql, Isolation isolation, out DataTable dataTable, params IDbDataParameter[] parameters)
        {
            dataTable = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                using (NpgsqlTransaction transaction = conn.BeginTransaction((IsolationLevel)isolation))
                using (NpgsqlCommand cmd = CreateCommand(conn, sql, parameters))
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd))
                {
                    cmd.Transaction = transaction;
                    int rows = adapter.Fill(dataTable);
                    transaction.Commit();
                    return rows;
                }
            }
        }

        public static IDbDataParameter MakeDateTimeInParam(string name, DateTime value)
        {
            return MakeParam(name, NpgsqlDbType.Timestamp, value);
        }

        public static IDbDataParameter MakeDecimalInParam(string name, decimal value)
        {
            return MakeParam(name, NpgsqlDbType.Numeric, value);
        }

        /// <summary>四舍五入到decimals位小数（.5进位）</summary>
        public static decimal KDRound(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
