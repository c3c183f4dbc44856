/*
 * Reads and seeds schema category rows in HR_RPT_SchemeType. All reads go through one Select
 * helper that appends a filter to a fixed column list and sorts by Code, so each category follows
 * its parent in code order. The two Default methods insert the starting favourites and history
 * categories of a user.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案类别树（表HR_RPT_SchemeType，编码每级5位如0001.0001）：报表统一分类（CategoryType 0），
    /// 用户的个人收藏夹（1，根类别的ID即用户ID）与历史报表类别（2）。列：ID、Code、Name、OwnerID。
    /// </summary>
    public class SchemeTypeTree
    {
        private const string SelectSql = "SELECT ID, Code, Name, OwnerID FROM HR_RPT_SchemeType ";

        private static DataTable Select(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            // The where text must be empty or start with WHERE, since it is joined directly
            // between the column list and ORDER BY Code.
            DbUtils.RunSelectCommand(SelectSql + where + " ORDER BY Code", out dt, parameters);
            return dt;
        }

        /// <summary>报表统一分类</summary>
        public static DataTable GetSchemeTypeTreeDataTable()
        {
            return Select("WHERE CategoryType = 0");
        }

        /// <summary>用户的个人收藏夹类别</summary>
        public static DataTable GetFavSchemeTypeTreeDataTable(Guid userId)
        {
            return Select("WHERE CategoryType = 1 AND OwnerID = @user", DbUtils.MakeGuidInParam("user", userId));
        }

        /// <summary>建立用户的个人收藏夹：根“我的收藏夹”（ID为用户ID）与其下的“常用报表”</summary>
        public static void DefaultInsertData(Guid userId)
        {
            // Both rows go in with one statement. The root takes the user ID as both its ID and
            // OwnerID, and the child gets a fresh GUID with code 0001.0001 so it sorts right after
            // the root.
            DbUtils.RunCommand("INSERT INTO HR_RPT_SchemeType (ID, Code, Name, CategoryType, OwnerID) VALUES (@user, '0001', '我的收藏夹', 1, @user),"
                + " (@often, '0001.0001', '常用报表', 1, @user)",
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeGuidInParam("often", Guid.NewGuid()));
        }

        /// <summary>用户的历史报表类别</summary>
        public static DataTable GetFavSchemeHistoryType(Guid userId)
        {
            return Select("WHERE CategoryType = 2 AND OwnerID = @user", DbUtils.MakeGuidInParam("user", userId));
        }

        public static void DefaultInsertHistoryData(Guid userId)
        {
            // History gets a single root category with a new GUID and code 0001, owned by the
            // user.
            DbUtils.RunCommand("INSERT INTO HR_RPT_SchemeType (ID, Code, Name, CategoryType, OwnerID) VALUES (@id, '0001', '历史报表', 2, @user)",
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()), DbUtils.MakeGuidInParam("user", userId));
        }
    }
}
