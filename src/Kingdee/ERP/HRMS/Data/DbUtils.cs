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
    /// 程序给出的SQL为T-SQL，这里只改写PostgreSQL不认的写法：[名称]、TOP n、nvarchar、CONVERT、DATEPART、'别名' = 表达式。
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
            NpgsqlCommand cmd = new NpgsqlCommand(NamePlaceholders(TranslateSql(sql)), conn);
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
                    if (string.IsNullOrEmpty(np.ParameterName))
                    {
                        // 位置参数（SQL中的?）按顺序对应@p0、@p1…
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
        /// 把单句T-SQL中PostgreSQL不认的写法改过来：字符串以外的[名称]去掉方括号；开头的SELECT TOP n改为结尾的LIMIT n；其它写法见RewriteExpressions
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

        /// <summary>
        /// 字符串以外的T-SQL写法改为PostgreSQL的：nvarchar类型为varchar；CONVERT(类型, 值[, 样式])为CAST(值 AS 类型)（样式不计，
        /// 日期即为ISO格式）；DATEPART(部分, 日期)的部分名写成字符串（函数datepart在db/schema.sql）；选择列表中的'别名' = 表达式
        /// 为表达式 AS "别名"；子查询的SELECT TOP n为结尾的LIMIT n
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
        private static string NamePlaceholders(string sql)
        {
            if (sql.IndexOf('?') < 0)
            {
                return sql;
            }
            StringBuilder sb = new StringBuilder(sql.Length + 8);
            bool inString = false;
            int position = 0;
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

        public static IDbDataParameter MakeDateTimeInParam(string name, DateTime value)
        {
            return MakeParam(name, NpgsqlDbType.Timestamp, value);
        }
    }
}
