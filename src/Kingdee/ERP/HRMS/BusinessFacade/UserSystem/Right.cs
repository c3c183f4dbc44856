/*
 * Reads a user's permissions by joining the user's role groups in HRMS_UserRightGroups to the
 * group grants, and returns plain DataTables. GetUserPermissions gives only right IDs, while
 * GetNoReportPermissions joins the full right rows using the Columns list. GetEmpRightRange adds
 * the organisational units each group may see for each right.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 功能权限（表HRMS_Rights，树形：ParentID、TreeLevel）。用户经所在的角色组（HRMS_UserRightGroups）得到组的权限（HRMS_RightGroupRights）。
    /// </summary>
    public class Right
    {
        /// <summary>权限表的列：ID、ParentId（文本）、treelevel、name、Name_CHT、Name_EN、Sequence（顺序号）</summary>
        public const string Columns = "DISTINCT r.ID::text AS ID, r.ParentID::text AS ParentId, r.TreeLevel AS treelevel, r.Name AS name, r.Name_CHT, r.Name_EN, r.SortIndex, r.SortIndex AS Sequence";

        /// <summary>用户的全部权限（含报表权限），列RightID为权限ID的文本</summary>
        public static DataTable GetUserPermissions(Guid userId)
        {
            DataTable dt;
            // DISTINCT collapses a right granted through several groups into one row, so a user in
            // two groups that share a right sees it once.
            DbUtils.RunSelectCommand("SELECT DISTINCT gr.RightID::text AS RightID FROM HRMS_UserRightGroups ug JOIN HRMS_RightGroupRights gr ON gr.GroupID = ug.GroupID WHERE ug.UserID = @user",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>用户的非报表权限，按顺序号排列（同号的按层次）</summary>
        public static DataTable GetNoReportPermissions(Guid userId)
        {
            DataTable dt;
            // Columns begins with DISTINCT, which removes the duplicates coming from several
            // groups. When SortIndex ties, the sort falls back to treelevel. Example: two rights
            // with SortIndex 5 at levels 2 and 1 come out level 1 first.
            DbUtils.RunSelectCommand("SELECT " + Columns + " FROM HRMS_Rights r JOIN HRMS_RightGroupRights gr ON gr.RightID = r.ID"
                + " JOIN HRMS_UserRightGroups ug ON ug.GroupID = gr.GroupID WHERE ug.UserID = @user AND r.IsReport = 0 ORDER BY r.SortIndex, treelevel",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>控制中心用户的非报表权限</summary>
        public static DataTable GetCCUserNoReportPermissions(Guid userId)
        {
            // Control-centre users get exactly the result of GetNoReportPermissions.
            return GetNoReportPermissions(userId);
        }

        /// <summary>名称为permissionName的功能权限的ID（文本），没有时为空串</summary>
        public static string GetPermissionID(string permissionName)
        {
            // Names must match exactly, letter case included. If several rights share a name,
            // LIMIT 1 without ORDER BY picks any one of them.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT ID::text FROM HRMS_Rights WHERE Name = @name LIMIT 1",
                DbUtils.MakeNVarCharInParam("name", permissionName, 200)));
        }

        /// <summary>
        /// 职员（其用户）经所在角色组得到的数据范围：pCode功能权限ID（文本）、rName权限名称、uCode组织单元编码、
        /// Type该组织单元的类别（CategoryID）
        /// </summary>
        public static DataTable GetEmpRightRange(Guid employeeId)
        {
            DataTable dt;
            // The LEFT JOIN keeps a range whose unit code has no ORG_Unit row, and Type is then
            // null. The quoted aliases keep the mixed-case names. An employee with no linked user
            // yields no rows.
            DbUtils.RunSelectCommand("SELECT DISTINCT r.ID::text AS \"pCode\", r.Name AS \"rName\", g.UnitCode AS \"uCode\", o.CategoryID::smallint AS \"Type\""
                + " FROM HRMS_Users u JOIN HRMS_UserRightGroups ug ON ug.UserID = u.ID JOIN HRMS_RightGroupRanges g ON g.GroupID = ug.GroupID"
                + " JOIN HRMS_Rights r ON r.ID = g.PermissionID LEFT JOIN ORG_Unit o ON o.Code = g.UnitCode"
                + " WHERE u.FEmpID = @emp ORDER BY \"rName\", \"uCode\"",
                out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }
    }
}
