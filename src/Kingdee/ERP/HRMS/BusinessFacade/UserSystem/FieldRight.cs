/*
 * Decides whether an employee is granted a given field of a table, through the role groups of the
 * user linked to that employee.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 职员（其用户所在的角色组）对表中字段的权限（表HRMS_RightGroupFields）
    /// </summary>
    public class FieldRight
    {
        private readonly Guid employeeId;

        public FieldRight(Guid employeeId)
        {
            this.employeeId = employeeId;
        }

        public bool HasRight(string tableName, string fieldName)
        {
            // Counts matching grants across all of the user's groups, and any count above zero
            // grants the right. Table and field names compare without case. An employee with no
            // linked user matches no row and gets false.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_RightGroupFields f JOIN HRMS_UserRightGroups ug ON ug.GroupID = f.GroupID"
                + " JOIN HRMS_Users u ON u.ID = ug.UserID WHERE u.FEmpID = @emp AND lower(f.TableName) = lower(@table) AND lower(f.FieldName) = lower(@field)",
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeNVarCharInParam("table", tableName ?? string.Empty, 100),
                DbUtils.MakeNVarCharInParam("field", fieldName ?? string.Empty, 100))) > 0;
        }
    }
}
