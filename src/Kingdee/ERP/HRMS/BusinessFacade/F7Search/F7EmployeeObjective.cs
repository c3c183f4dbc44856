/*
 * Reads the employees offered when personal objectives are set: the owner plus status-1 employees
 * whose primary position reports to the owner's primary position. It also reads the unit and
 * position names of an employee.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 个人目标F7的职员：制定目标的职员（上级或自己）与其直接下属（主职位的上级职位为其主职位的在职职员）
    /// </summary>
    public class F7EmployeeObjective
    {
        /// <summary>
        /// 制定目标的职员（parentId不为空时为该上级，否则为职员employeeId自己，其ID的字符串形式，没有时为空串）与其直接下属（EM_ID、NAME），按姓名排列
        /// </summary>
        public static DataTable GetEmployeeList(Guid parentId, string employeeId)
        {
            // parentId wins when set. Otherwise employeeId is parsed as a Guid; an empty string
            // gives Guid.Empty, which matches no employee, and a non-Guid string makes the Guid
            // constructor throw.
            Guid owner = parentId != Guid.Empty ? parentId : string.IsNullOrEmpty(employeeId) ? Guid.Empty : new Guid(employeeId);
            DataTable dt;
            // UNION drops duplicate rows, and ORDER BY 2 sorts by the name column.
            DbUtils.RunSelectCommand("SELECT e.EM_ID, e.Name AS NAME FROM HM_Employees e WHERE e.EM_ID = @owner"
                + " UNION SELECT e.EM_ID, e.Name FROM HM_Employees e JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1"
                + " JOIN ORG_Position p ON p.ID = pe.PositionID WHERE e.Status = 1 AND p.ParentID IN"
                + " (SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @owner AND IsPrimary = 1) ORDER BY 2",
                out dt, DbUtils.MakeGuidInParam("owner", owner));
            return dt;
        }

        /// <summary>职员主职位所在组织单元的名称与职位名称，以“,”连接（没有主职位时为“,”）</summary>
        public static string GetUnitPositionNameByEmid(Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT u.Name AS UnitName, p.Name AS PositionName FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " LEFT JOIN ORG_Unit u ON u.ID = p.UnitID WHERE pe.EmID = @emp AND pe.IsPrimary = 1 LIMIT 1",
                out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            // With no primary position the result is a bare comma; LIMIT 1 keeps one row if
            // several positions are marked primary.
            return dt.Rows.Count == 0 ? "," : DbUtils.GetStringValue(dt.Rows[0]["UnitName"]) + "," + DbUtils.GetStringValue(dt.Rows[0]["PositionName"]);
        }
    }
}
