/*
 * Finds how far an employee may access a data table, through the role groups of the user linked to
 * that employee.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 职员（其用户所在的角色组）对数据表的权限（表HRMS_RightGroupTables）；多个组时取最大的权限，没有设置时无权限
    /// </summary>
    public class TableRight
    {
        /// <summary>
        /// The values rise with the breadth of access, which is what lets max(RightType) over
        /// several groups pick the widest grant.
        /// </summary>
        public enum TableRightType
        {
            None = 0,
            Part = 1,
            Complete = 2
        }

        private readonly Guid employeeId;

        public TableRight(Guid employeeId)
        {
            this.employeeId = employeeId;
        }

        public TableRightType GetRightType(string tableName)
        {
            object value = DbUtils.RunScalarCommand("SELECT max(t.RightType) FROM HRMS_RightGroupTables t JOIN HRMS_UserRightGroups ug ON ug.GroupID = t.GroupID"
                + " JOIN HRMS_Users u ON u.ID = ug.UserID WHERE u.FEmpID = @emp AND lower(t.TableName) = lower(@table)",
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeNVarCharInParam("table", tableName ?? string.Empty, 100));
            // Example: groups granting 1 and 2 give 2, Complete. With no matching grant, max
            // returns NULL, and the result is whatever GetIntValue makes of it. The integer is
            // cast without checking that it is a defined member.
            return (TableRightType)DbUtils.GetIntValue(value);
        }
    }
}
