/*
 * Queries role groups for permission checks. One query finds the highest group class of the users
 * linked to an employee, and the other lists the rights attached to one group. Both read straight
 * from the database using GUID parameters.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.PowerSystem
{
    /// <summary>
    /// 角色组（表HRMS_RightGroups）
    /// </summary>
    public class RightGroup
    {
        /// <summary>
        /// 职员（其用户）所在角色组的类别：在CEO组为CEO，否则在经理人组为SalaryManager，否则为Normal
        /// </summary>
        public static RightGroupClass GetEmployeeGroups(Guid employeeId)
        {
            // max(GroupClass) over every group of every user linked to the employee picks the
            // highest class. For example, membership in a CEO group (2) outranks a manager group
            // (1), which outranks plain groups (0).
            object groupClass = DbUtils.RunScalarCommand("SELECT max(g.GroupClass) FROM HRMS_RightGroups g JOIN HRMS_UserRightGroups ug ON ug.GroupID = g.ID"
                + " JOIN HRMS_Users u ON u.ID = ug.UserID WHERE u.FEmpID = @emp",
                DbUtils.MakeGuidInParam("emp", employeeId));
            // The scalar is cast directly to the enum, so a stored GroupClass value passes through
            // even if the enum has no name for it.
            return (RightGroupClass)DbUtils.GetIntValue(groupClass);
        }

        /// <summary>角色组的权限（列同Right.Columns）</summary>
        public static DataTable GetPermissions(Guid groupId)
        {
            DataTable dt;
            // Right.Columns supplies the select list, so the columns returned follow that class.
            // Rows are ordered by tree level and then by SortIndex.
            DbUtils.RunSelectCommand("SELECT " + Right.Columns + " FROM HRMS_Rights r JOIN HRMS_RightGroupRights gr ON gr.RightID = r.ID WHERE gr.GroupID = @group ORDER BY treelevel, r.SortIndex",
                out dt, DbUtils.MakeGuidInParam("group", groupId));
            return dt;
        }
    }
}
