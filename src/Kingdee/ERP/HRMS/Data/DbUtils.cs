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
            Match m = TopRegex.Match(result);
            if (m.Success)
            {
                result = m.Groups[1].Value + result.Substring(m.Length).TrimEnd().TrimEnd(';') + " LIMIT " + m.Groups[2].Value;
            }
            return result;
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
