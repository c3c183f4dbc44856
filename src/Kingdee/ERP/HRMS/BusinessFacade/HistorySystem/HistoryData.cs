/*
 * Manages full copies of the account database. Backup clones the current database with
 * PostgreSQL's CREATE DATABASE ... TEMPLATE and records the copy in ORG_HistoryData. SwitchToOldDB
 * and SwitchToNewDB keep Org_HistoryLogin and each record's Counter in step as users move onto and
 * off a copy, and SwitchToOldDB returns a connection string that points at the copy. Delete drops
 * a copy together with its record. Database names cannot be bound as parameters, so every DDL
 * statement embeds them through QuoteName.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;
using Npgsql;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 历史数据（账套数据库的备份）：备份是当前账套数据库的一份拷贝（以当前库为模板新建的数据库），
    /// 记录在当前账套的表ORG_HistoryData中（BaseName为备份库名，Counter为正在使用它的用户数）；
    /// 切换到备份的用户记录在Org_HistoryLogin中。
    /// </summary>
    public class HistoryData
    {
        /// <summary>备份列表：ID、名称、备份时间、备份人（用户名）、描述，新的在前</summary>
        public static DataTable List()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT h.ID, h.Name, h.BackupDate, u.Name AS BackupPerson, h.Description"
                + " FROM ORG_HistoryData h LEFT JOIN HRMS_Users u ON u.ID = h.BackupPerson ORDER BY h.BackupDate DESC", out dt);
            return dt;
        }

        /// <summary>一个备份的记录（没有时为空表）</summary>
        public static DataTable GetHistoryData(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, BackupDate, BackupPerson, Description, BaseName, Counter FROM ORG_HistoryData WHERE ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            return dt;
        }

        /// <summary>最后一次备份的时间，尚未备份时为DateTime.MinValue</summary>
        public static DateTime GetLastBackupTime()
        {
            object value = DbUtils.RunScalarCommand("SELECT max(BackupDate) FROM ORG_HistoryData");
            // max() over an empty table yields SQL NULL, which arrives as DBNull and maps to
            // DateTime.MinValue.
            return value == null || value == DBNull.Value ? DateTime.MinValue : (DateTime)value;
        }

        /// <summary>
        /// 备份connString所连的账套数据库：以它为模板新建数据库“库名_bak_时间”，再记入ORG_HistoryData
        /// </summary>
        public static void Backup(string name, Guid userId, string description, string connString)
        {
            DateTime now = DateTime.Now;
            // The name is the source database name plus "_bak_" and a 17-digit timestamp down to
            // milliseconds, so backups taken seconds apart still get distinct names.
            string baseName = new NpgsqlConnectionStringBuilder(connString).Database + "_bak_" + now.ToString("yyyyMMddHHmmssfff");
            // 作模板的库不能有别的连接：先关掉连接池中空闲的连接
            NpgsqlConnection.ClearAllPools();
            // The copy is created before the INSERT below runs, so it does not contain its own
            // ORG_HistoryData row; the record goes only into the source database.
            DbUtils.RunCommand("CREATE DATABASE " + QuoteName(baseName) + " TEMPLATE " + QuoteName(new NpgsqlConnectionStringBuilder(connString).Database), connString);
            // Counter starts at 0 because no user has switched to the new copy yet. BackupDate
            // reuses the same timestamp that names the database.
            DbUtils.RunCommand("INSERT INTO ORG_HistoryData (ID, Name, BackupDate, BackupPerson, Description, BaseName, Counter) VALUES (@id, @name, @date, @person, @desc, @base, 0)",
                connString,
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()),
                DbUtils.MakeNVarCharInParam("name", name, 200),
                new NpgsqlParameter("date", now),
                DbUtils.MakeGuidInParam("person", userId),
                DbUtils.MakeNVarCharInParam("desc", description ?? string.Empty, 1000),
                DbUtils.MakeVarCharInParam("base", baseName, 100));
        }

        /// <summary>数据库文件在服务器上的位置（数据目录下的base/库的OID）</summary>
        public static string GetBackupDirPath(string connString)
        {
            // When pg_settings shows no data_directory row, the literal text '$PGDATA' is used
            // unexpanded. The result then reads $PGDATA/base/ followed by the database OID.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT coalesce((SELECT setting FROM pg_settings WHERE name = 'data_directory'), '$PGDATA')"
                + " || '/base/' || oid::text FROM pg_database WHERE datname = current_database()", connString));
        }

        /// <summary>
        /// 用户切换到备份id：登记到Org_HistoryLogin（先撤下他原有的登记），备份的使用数加一；返回备份库的连接串
        /// </summary>
        public static string SwitchToOldDB(Guid id, string currentConnectionString, Guid userId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT BaseName FROM ORG_HistoryData WHERE ID = @id", currentConnectionString, out dt, DbUtils.MakeGuidInParam("id", id));
            // Precondition: id must exist in ORG_HistoryData, because only the first row's
            // BaseName is read.
            string baseName = dt.Rows[0]["BaseName"].ToString();
            // Releases the copy the user was on before. Its subquery reads Org_HistoryLogin, so it
            // must run before the DELETE below, and Counter > 0 stops the count going negative.
            // Example: a user on copy A (Counter 2) switching to copy B (Counter 0) leaves A at 1
            // and B at 1. Switching to the same copy again decrements and then re-increments it,
            // leaving it unchanged.
            DbUtils.RunCommand("UPDATE ORG_HistoryData SET Counter = Counter - 1 WHERE Counter > 0 AND BaseName IN (SELECT BaseName FROM Org_HistoryLogin WHERE UserID = @user)",
                currentConnectionString, DbUtils.MakeGuidInParam("user", userId));
            DbUtils.RunCommand("DELETE FROM Org_HistoryLogin WHERE UserID = @user", currentConnectionString, DbUtils.MakeGuidInParam("user", userId));
            DbUtils.RunCommand("INSERT INTO Org_HistoryLogin (UserID, BaseName) VALUES (@user, @base)", currentConnectionString,
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeVarCharInParam("base", baseName, 100));
            DbUtils.RunCommand("UPDATE ORG_HistoryData SET Counter = Counter + 1 WHERE ID = @id", currentConnectionString, DbUtils.MakeGuidInParam("id", id));
            // Only the Database part of the connection string changes; host, user and every other
            // setting carry over to the copy.
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(currentConnectionString);
            builder.Database = baseName;
            return builder.ConnectionString;
        }

        /// <summary>用户在Org_HistoryLogin中的登记（UserID、BaseName）</summary>
        public static DataTable GetHistoryLoginInfo(Guid userId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT UserID, BaseName FROM Org_HistoryLogin WHERE UserID = @user", out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>用户从备份库baseName回到当前库：撤下登记，备份的使用数减一</summary>
        public static void SwitchToNewDB(string baseName, string connectionString, Guid userId)
        {
            // The value returned by RunCommand is used as the number of deleted login rows.
            int count = DbUtils.RunCommand("DELETE FROM Org_HistoryLogin WHERE UserID = @user AND BaseName = @base", connectionString,
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeVarCharInParam("base", baseName, 100));
            // The counter drops only when a login row was actually removed. Calling this twice, or
            // for a copy the user never switched to, leaves Counter alone.
            if (count > 0)
            {
                DbUtils.RunCommand("UPDATE ORG_HistoryData SET Counter = Counter - 1 WHERE BaseName = @base AND Counter > 0", connectionString,
                    DbUtils.MakeVarCharInParam("base", baseName, 100));
            }
        }

        /// <summary>删除备份：删掉备份库和它的记录</summary>
        public static void Delete(Guid id)
        {
            DataTable dt = GetHistoryData(id);
            if (dt.Rows.Count == 0)
            {
                return;
            }
            // Idle pooled connections are cleared first. WITH (FORCE) also ends other sessions
            // still connected to the copy, and IF EXISTS lets the record be removed even when the
            // database is already gone.
            NpgsqlConnection.ClearAllPools();
            DbUtils.RunCommand("DROP DATABASE IF EXISTS " + QuoteName(dt.Rows[0]["BaseName"].ToString()) + " WITH (FORCE)");
            // The record is deleted only after the DROP returns, so a failing DROP leaves the
            // backup listed.
            DbUtils.RunCommand("DELETE FROM ORG_HistoryData WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        private static string QuoteName(string name)
        {
            // Wraps the name in double quotes and doubles any embedded quote; for example, a"b
            // becomes "a""b". The result is read as a single identifier with its case kept.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
