/*
 * Lists an employee's past positions, joining each history row to ORG_Position to get the position
 * name.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 职员的本公司任职历史（表HM_EM_PositionHistory）
    /// </summary>
    public class EmployeeRecorder
    {
        /// <summary>职员任过的职位：ID、Name（职位名称）、StartDateTime、StopDateTime，按开始时间</summary>
        public static DataTable List(Guid employeeId)
        {
            DataTable dt;
            // The inner join leaves out history rows whose PositionID has no ORG_Position row.
            // Ordering by StartDateTime puts the earliest appointment first.
            DbUtils.RunSelectCommand("SELECT h.ID, p.Name, h.StartDateTime, h.StopDateTime FROM HM_EM_PositionHistory h JOIN ORG_Position p ON p.ID = h.PositionID"
                + " WHERE h.EM_ID = @id ORDER BY h.StartDateTime", out dt, DbUtils.MakeGuidInParam("id", employeeId));
            return dt;
        }
    }
}
