/*
 * Lists the planned participants of one class of a training activity, read from
 * TR_ClassParticipator.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训班级的计划参加人（表TR_ClassParticipator）
    /// </summary>
    public class ClassParticipator
    {
        /// <summary>活动的班级的计划参加人：列EmployeeId</summary>
        public static DataTable GetEmployeeListByActivityClass(Guid activityClassId)
        {
            DataTable dt;
            // The alias renames the column to EmployeeId for callers. There is no ORDER BY, so the
            // rows come back in no set order.
            DbUtils.RunSelectCommand("SELECT EmployeeID AS EmployeeId FROM TR_ClassParticipator WHERE ActivityClassID = @class",
                out dt, DbUtils.MakeGuidInParam("class", activityClassId));
            return dt;
        }
    }
}
