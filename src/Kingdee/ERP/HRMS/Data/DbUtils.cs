using System;
using System.Collections.Generic;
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
    /// 程序给出的SQL为T-SQL，这里只改写PostgreSQL不认的写法：[名称]、TOP n、nvarchar、CONVERT、DATEPART、'别名' = 表达式、#临时表的批。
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
            // 与SqlDataAdapter.Fill(DataSet)所得相同：结果表名为Table，属于一个DataSet（调用处可取dataTable.DataSet）
            dataTable = new DataTable("Table");
            new DataSet().Tables.Add(dataTable);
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
                        if (p.Value is string)
                        {
                            // 如SQL Server把字符串参数隐式转换为列的类型（如uniqueidentifier）：类型由服务器按上下文推断
                            np.NpgsqlDbType = NpgsqlDbType.Unknown;
                        }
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
        /// 把单句T-SQL中PostgreSQL不认的写法改过来：字符串以外的[名称]去掉方括号；开头的SELECT TOP n改为结尾的LIMIT n；其它写法见RewriteExpressions；
        /// 用#临时表的批见TranslateBatch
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
            string result = RewriteExpressions(sb.ToString());
            if (TempTableRegex.IsMatch(OutsideStrings(result)) || DropThenMoreRegex.IsMatch(result))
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

        private static readonly Regex NVarCharRegex = new Regex(@"\bnvarchar\b", RegexOptions.IgnoreCase);
        private static readonly Regex DatePartRegex = new Regex(@"\bdatepart\s*\(\s*(\w+)\s*,", RegexOptions.IgnoreCase);
        private static readonly Regex ConvertRegex = new Regex(@"\bconvert\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex ConvertTypeRegex = new Regex(@"^\s*\w+\s*(\(\s*\d+\s*(,\s*\d+\s*)?\))?\s*$");
        private static readonly Regex AliasRegex = new Regex(@"(\bselect\s+|,\s*)'([^']+)'\s*=\s*", RegexOptions.IgnoreCase);
        private static readonly Regex SubTopRegex = new Regex(@"\(\s*select\s+(?:distinct\s+)?(top\s+(\d+)\s+)", RegexOptions.IgnoreCase);
        private static readonly Regex FromRegex = new Regex(@"\Gfrom\b", RegexOptions.IgnoreCase);
        private static readonly Regex AsStringAliasRegex = new Regex(@"\bas\s+'([^']*)'", RegexOptions.IgnoreCase);
        private static readonly Regex DropIfExistsRegex = new Regex(
            @"\bif\s+(?:exists\s*\(\s*select\s+\*\s+from\s+(?:dbo\.)?sysobjects\s+where\s+name\s*=\s*'(\w+)'\s*\)|object_id\s*\(\s*'tempdb\.\.#(\w+)'\s*\)\s+is\s+not\s+null)\s*drop\s+table\s+(?:\1|#\2)\b",
            RegexOptions.IgnoreCase);
        private static readonly Regex DropThenMoreRegex = new Regex(@"^\s*DROP TABLE IF EXISTS \w+\s+\S");

        /// <summary>
        /// 字符串以外的T-SQL写法改为PostgreSQL的：nvarchar类型为varchar；CONVERT(类型, 值[, 样式])为CAST(值 AS 类型)（样式不计，
        /// 日期即为ISO格式）；DATEPART(部分, 日期)的部分名写成字符串（函数datepart在db/schema.sql）；选择列表中的'别名' = 表达式
        /// 与表达式 AS '别名'为表达式 AS "别名"；IF EXISTS (SELECT * FROM dbo.sysobjects WHERE name = '表') DROP TABLE 表与IF OBJECT_ID('tempdb..#表') IS NOT NULL
        /// DROP TABLE #表为DROP TABLE IF EXISTS 表（其后还有语句时按批处理，见TranslateBatch）；子查询的SELECT TOP n为结尾的LIMIT n
        /// </summary>
        private static string RewriteExpressions(string sql)
        {
            sql = NVarCharRegex.Replace(sql, m => IsInString(sql, m.Index) ? m.Value : "varchar");
            sql = DatePartRegex.Replace(sql, m => IsInString(sql, m.Index) ? m.Value : "datepart('" + m.Groups[1].Value + "',");
            Match match;
            while ((match = FirstOutsideStrings(ConvertRegex, sql)) != null)
            {
                int open = match.Index + match.Length - 1;
                int close = MatchingParen(sql, open);
                List<string> args = SplitArguments(sql, open + 1, close);
                if (close < 0 || args.Count < 2 || !ConvertTypeRegex.IsMatch(args[0]))
                {
                    break;
                }
                sql = sql.Substring(0, match.Index) + "CAST(" + args[1].Trim() + " AS " + args[0].Trim() + ")" + sql.Substring(close + 1);
            }
            while ((match = FirstOutsideStrings(AliasRegex, sql)) != null)
            {
                int start = match.Index + match.Length;
                int end = ExpressionEnd(sql, start);
                sql = sql.Substring(0, match.Index) + match.Groups[1].Value + sql.Substring(start, end - start).TrimEnd()
                    + " AS \"" + match.Groups[2].Value + "\" " + sql.Substring(end).TrimStart();
            }
            sql = DropIfExistsRegex.Replace(sql, "DROP TABLE IF EXISTS $1$2");
            while ((match = FirstOutsideStrings(AsStringAliasRegex, sql)) != null)
            {
                sql = sql.Substring(0, match.Index) + "AS \"" + match.Groups[1].Value + "\"" + sql.Substring(match.Index + match.Length);
            }
            while ((match = FirstOutsideStrings(SubTopRegex, sql)) != null)
            {
                int close = MatchingParen(sql, match.Index);
                if (close < 0)
                {
                    break;
                }
                Group top = match.Groups[1];
                sql = sql.Substring(0, top.Index) + sql.Substring(top.Index + top.Length, close - top.Index - top.Length).TrimEnd()
                    + " LIMIT " + match.Groups[2].Value + sql.Substring(close);
            }
            return sql;
        }

        /// <summary>位置index是否在字符串常量中（或是其开头的引号）</summary>
        private static bool IsInString(string sql, int index)
        {
            bool inString = false;
            for (int i = 0; i < index; i++)
            {
                if (sql[i] == '\'')
                {
                    inString = !inString;
                }
            }
            return inString;
        }

        private static Match FirstOutsideStrings(Regex regex, string sql)
        {
            for (Match m = regex.Match(sql); m.Success; m = m.NextMatch())
            {
                if (!IsInString(sql, m.Index))
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>位置open的左括号所配的右括号的位置（字符串以外），没有时为-1</summary>
        private static int MatchingParen(string sql, int open)
        {
            int depth = 0;
            bool inString = false;
            for (int i = open; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && c == '(')
                {
                    depth++;
                }
                else if (!inString && c == ')' && --depth == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>from到to之间以顶层逗号分开的各段</summary>
        private static List<string> SplitArguments(string sql, int from, int to)
        {
            List<string> args = new List<string>();
            int depth = 0;
            bool inString = false;
            int start = from;
            for (int i = from; i < to; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && c == '(')
                {
                    depth++;
                }
                else if (!inString && c == ')')
                {
                    depth--;
                }
                else if (!inString && depth == 0 && c == ',')
                {
                    args.Add(sql.Substring(start, i - start));
                    start = i + 1;
                }
            }
            if (to > from)
            {
                args.Add(sql.Substring(start, to - start));
            }
            return args;
        }

        /// <summary>从start起的选择项表达式的结尾：顶层的逗号、右括号或FROM之前</summary>
        private static int ExpressionEnd(string sql, int start)
        {
            int depth = 0;
            bool inString = false;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && c == '(')
                {
                    depth++;
                }
                else if (!inString && c == ')' && --depth < 0)
                {
                    return i;
                }
                else if (!inString && depth == 0 && (c == ',' || (char.IsWhiteSpace(c) && FromRegex.IsMatch(sql, i + 1))))
                {
                    return i;
                }
            }
            return sql.Length;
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
            return GetInt32Value(value);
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

        public static DateTime GetDateTimeValue(object value)
        {
            return value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static IDbDataParameter MakeDateTimeInParam(string name, DateTime value)
        {
            return MakeParam(name, NpgsqlDbType.Timestamp, value);
        }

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

        private static readonly Regex UnionEndRegex = new Regex(@"\bunion(\s+all)?\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// 在括号以外、字符串和注释以外，以CREATE/INSERT/UPDATE/DELETE/DECLARE/DROP/SELECT开始新语句（INSERT后的SELECT属于INSERT，
        /// UNION [ALL]后的SELECT属于前一句）
        /// </summary>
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
                            && !(start.Value.ToLower() == "select" && so.StartsWith("insert", StringComparison.OrdinalIgnoreCase))
                            && !(start.Value.ToLower() == "select" && UnionEndRegex.IsMatch(so)))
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

        #region 数据范围
        /// <summary>
        /// 编码列在数据范围内（以某个范围编码开头）的条件，范围编码作为参数加入parameters；没有范围时条件为假
        /// </summary>
        public static string MakeCodeRangeCondition(string codeColumn, string[] ranges, System.Collections.Generic.List<IDbDataParameter> parameters)
        {
            if (ranges == null || ranges.Length == 0)
            {
                return "1 = 0";
            }
            StringBuilder sb = new StringBuilder("(");
            for (int i = 0; i < ranges.Length; i++)
            {
                string name = "range" + parameters.Count;
                parameters.Add(MakeVarCharInParam(name, ranges[i], 80));
                sb.Append(i == 0 ? "" : " OR ").Append(codeColumn).Append(" LIKE @").Append(name).Append(" || '%'");
            }
            return sb.Append(")").ToString();
        }
        #endregion

        public static IDbDataParameter MakeInt32InParam(string name, int value)
        {
            return MakeIntInParam(name, value);
        }

        public static IDbDataParameter MakeDecimalInParam(string name, decimal value)
        {
            return MakeParam(name, NpgsqlDbType.Numeric, value);
        }

        #region 数值（空值为0）
        public static double GetFloatValue(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? 0 : Convert.ToDouble(value);
        }

        public static short GetInt16Value(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? (short)0 : Convert.ToInt16(value);
        }

        public static int GetInt32Value(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? 0 : Convert.ToInt32(value);
        }

        public static decimal GetDecimalValue(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? 0 : Convert.ToDecimal(value);
        }
        #endregion

        /// <summary>四舍五入到decimals位小数（.5进位）</summary>
        public static decimal KDRound(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        #region 页面送来的条件与排序
        private const string PlainTerm = @"(?:CAST\s*\(\s*[\w\.\[\]]+\s+AS\s+\w+\s*\)|[\w\.\[\]]+)\s*"
            + @"(?:(?:=|<>|!=|<=|>=|<|>|(?:NOT\s+)?LIKE)\s*(?:N?'(?:[^']|'')*'|-?\d+(?:\.\d+)?)|\s+IS\s+(?:NOT\s+)?NULL)";
        private static readonly Regex PlainConditionRegex = new Regex(@"^\s*" + PlainTerm + @"(?:\s+(?:AND|OR)\s+" + PlainTerm + @")*\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex PlainOrderRegex = new Regex(@"^\s*[\w\.\[\]]+(\s+(ASC|DESC))?(\s*,\s*[\w\.\[\]]+(\s+(ASC|DESC))?)*\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// 浏览器送来的条件只由“列 比较 常量”（列可为CAST(列 AS 类型)；比较为=、&lt;&gt;、&lt;、LIKE等，常量为'字符串'或数字）或“列 IS [NOT] NULL”
        /// 以AND、OR连接而成，没有别的括号：用它的地方给它加上括号
        /// </summary>
        public static bool IsPlainCondition(string condition)
        {
            return condition != null && PlainConditionRegex.IsMatch(condition);
        }

        /// <summary>浏览器送来的条件：合IsPlainCondition时照用（去掉首尾空白），否则为空串（不加条件）</summary>
        public static string PlainCondition(string condition)
        {
            return IsPlainCondition(condition) ? condition.Trim() : string.Empty;
        }

        /// <summary>浏览器送来的排序只由列名（可带ASC、DESC）以逗号连接而成</summary>
        public static bool IsPlainOrder(string order)
        {
            return order != null && PlainOrderRegex.IsMatch(order);
        }
        #endregion
    }
}
