using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员的任职信息
    /// </summary>
    public class EmployeeWorkInfo
    {
        /// <summary>
        /// 职员是否在数据范围内：其主要职位所在组织单元的编码以rangeCode（以逗号分隔的编码）中的某个编码开头
        /// </summary>
        public static bool IsEmpInPermissionRange(Guid employeeId, string rangeCode)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " JOIN ORG_Unit u ON u.ID = p.UnitID JOIN unnest(string_to_array(@codes, ',')) c(code) ON c.code <> '' AND u.Code LIKE c.code || '%'"
                + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1",
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeNVarCharInParam("codes", rangeCode ?? string.Empty, 0))) > 0;
        }
    }
}
