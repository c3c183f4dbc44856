/*
 * Stores ledger page-setup schemes in HR_PageSetSchema and returns them in the delimited text
 * format the page reads. SaveSchema and UpdateScheme run a count query to check the name before
 * writing, and return 2 on a clash. SetPublicSchema and CancelPublicSchema share one helper.
 * GetSchemas feeds GetSchemaList, and GetSchemeByID returns one scheme's two settings.
 */
using System;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 台账的页面设置方案（表HR_PageSetSchema）：每人每个台账页面（URL）可存多个方案，方案名在其中不重复；
    /// 设为公共的方案其他人也能看到。修改类方法返回1成功，0执行失败（没有这个方案），2方案名重复。
    /// </summary>
    public class PageSetSchema
    {
        /// <summary>新存一个方案</summary>
        public int SaveSchema(string userId, string url, string name, string xmlMain, string xmlElse)
        {
            Guid owner = new Guid(userId);
            // Names are checked only within the same user and URL. The same name on another page
            // or for another user is accepted.
            object same = DbUtils.RunScalarCommand("SELECT count(*) FROM HR_PageSetSchema WHERE FUserID = @user AND FURL = @url AND FName = @name",
                DbUtils.MakeGuidInParam("user", owner), DbUtils.MakeNVarCharInParam("url", url, 400), DbUtils.MakeNVarCharInParam("name", name, 200));
            if (Convert.ToInt32(same) > 0)
            {
                return 2;
            }
            int rows = DbUtils.RunCommand("INSERT INTO HR_PageSetSchema (FUserID, FURL, FName, FXmlMain, FXmlElse) VALUES (@user, @url, @name, @main, @else)",
                DbUtils.MakeGuidInParam("user", owner), DbUtils.MakeNVarCharInParam("url", url, 400), DbUtils.MakeNVarCharInParam("name", name, 200),
                DbUtils.MakeNVarCharInParam("main", xmlMain, 0), DbUtils.MakeNVarCharInParam("else", xmlElse, 0));
            // Returns 0 only when the insert affected no rows.
            return rows > 0 ? 1 : 0;
        }

        /// <summary>改一个方案（名称不得与所有人在该页面的其他方案重复）</summary>
        public int UpdateScheme(string itemId, string url, string name, string xmlMain, string xmlElse)
        {
            int id = int.Parse(itemId);
            // The self-join finds the scheme's owner through o, then counts that owner's other
            // schemes s on the target URL with the same name. Leaving out the scheme's own FItemID
            // lets an update keep its current name.
            object same = DbUtils.RunScalarCommand("SELECT count(*) FROM HR_PageSetSchema o JOIN HR_PageSetSchema s ON s.FUserID = o.FUserID"
                + " WHERE o.FItemID = @id AND s.FItemID <> @id AND s.FURL = @url AND s.FName = @name",
                DbUtils.MakeIntInParam("id", id), DbUtils.MakeNVarCharInParam("url", url, 400), DbUtils.MakeNVarCharInParam("name", name, 200));
            if (Convert.ToInt32(same) > 0)
            {
                return 2;
            }
            // FURL is rewritten too, so an update can move a scheme to another page.
            int rows = DbUtils.RunCommand("UPDATE HR_PageSetSchema SET FURL = @url, FName = @name, FXmlMain = @main, FXmlElse = @else WHERE FItemID = @id",
                DbUtils.MakeNVarCharInParam("url", url, 400), DbUtils.MakeNVarCharInParam("name", name, 200),
                DbUtils.MakeNVarCharInParam("main", xmlMain, 0), DbUtils.MakeNVarCharInParam("else", xmlElse, 0), DbUtils.MakeIntInParam("id", id));
            return rows > 0 ? 1 : 0;
        }

        public int DeleteSchema(string itemId)
        {
            // HR_LedgerSetup rows that point at this FItemID are left alone here.
            // LedgerSetup.DeletePublicDefaultSchema removes those.
            return DbUtils.RunCommand("DELETE FROM HR_PageSetSchema WHERE FItemID = @id", DbUtils.MakeIntInParam("id", int.Parse(itemId))) > 0 ? 1 : 0;
        }

        public int SetPublicSchema(string itemId)
        {
            return SetPublic(itemId, true);
        }

        public int CancelPublicSchema(string itemId)
        {
            return SetPublic(itemId, false);
        }

        private static int SetPublic(string itemId, bool isPublic)
        {
            // The integer is turned into a boolean in SQL by @all <> 0, so 1 stores true and 0
            // stores false. The result is 1 when the row exists.
            return DbUtils.RunCommand("UPDATE HR_PageSetSchema SET FIsAll = @all <> 0 WHERE FItemID = @id",
                DbUtils.MakeIntInParam("all", isPublic ? 1 : 0), DbUtils.MakeIntInParam("id", int.Parse(itemId))) > 0 ? 1 : 0;
        }

        /// <summary>用户在该页面可用的方案：自己的和公共的（FItemID、FName、FIsAll）</summary>
        public DataTable GetSchemas(string userId, string url)
        {
            DataTable dt;
            // FIsAll is used directly as a boolean condition, so other users' public schemes on
            // the same URL are returned with the user's own.
            DbUtils.RunSelectCommand("SELECT FItemID, FName, FIsAll FROM HR_PageSetSchema WHERE FURL = @url AND (FUserID = @user OR FIsAll) ORDER BY FItemID",
                out dt, DbUtils.MakeNVarCharInParam("url", url, 400), DbUtils.MakeGuidInParam("user", new Guid(userId)));
            return dt;
        }

        /// <summary>可用方案的列表文本：每个方案为“FItemID||编号~~FName||名称~~FIsAll||1或0”，方案间以^^分隔</summary>
        public string GetSchemaList(string userId, string url)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in GetSchemas(userId, url).Rows)
            {
                // The separator is added only between entries, so no schemes give an empty string
                // and a single scheme has no ^^.
                if (sb.Length > 0)
                {
                    sb.Append("^^");
                }
                // For example, public scheme 7 named Monthly becomes
                // FItemID||7~~FName||Monthly~~FIsAll||1.
                sb.Append("FItemID||").Append(row["FItemID"]).Append("~~FName||").Append(row["FName"])
                    .Append("~~FIsAll||").Append(DbUtils.GetBoolValue(row["FIsAll"]) ? "1" : "0");
            }
            return sb.ToString();
        }

        /// <summary>一个方案的内容：“FXmlMain||主设置~~FXmlElse||其它设置”，没有这个方案时为空串</summary>
        public string GetSchemeByID(string itemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FXmlMain, FXmlElse FROM HR_PageSetSchema WHERE FItemID = @id", out dt, DbUtils.MakeIntInParam("id", int.Parse(itemId)));
            if (dt.Rows.Count == 0)
            {
                return string.Empty;
            }
            // Null columns are passed through GetStringValue, so a found scheme always has both
            // labelled parts.
            return "FXmlMain||" + DbUtils.GetStringValue(dt.Rows[0]["FXmlMain"]) + "~~FXmlElse||" + DbUtils.GetStringValue(dt.Rows[0]["FXmlElse"]);
        }
    }
}
