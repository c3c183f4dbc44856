/*
 * Lists secondments in Wf_biz_TransferOutInfo that can be recalled, for all employees or for one,
 * oldest start first.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 借调流程的业务数据（表Wf_biz_TransferOutInfo）
    /// </summary>
    public class TransferInHandler
    {
        /// <summary>
        /// Ends with a space so both callers can append ORDER BY or AND directly. State 5 is
        /// ProcessInstanceState.Completed, and the inner join to HM_Employees leaves out rows
        /// without an employee record.
        /// </summary>
        private const string SelectSql = "SELECT t.ID, e.Name AS EmployeeName, t.TransferType, t.TargetCompany, t.TargetPosition, t.BeginTime, t.EndTime"
            + " FROM Wf_biz_TransferOutInfo t JOIN Wf_ProcessInstances p ON p.ID = t.ProcessInstanceID JOIN HM_Employees e ON e.EM_ID = t.EmID"
            + " WHERE p.State = 5 AND t.IsTransferIn = 0 ";

        /// <summary>
        /// 可调回的借调：借调调出流程已同意（State 5）且未调回的借调单；列ID、EmployeeName、TransferType、TargetCompany、TargetPosition、BeginTime、EndTime
        /// </summary>
        public static DataTable GetTransferOutList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "ORDER BY t.BeginTime", out dt);
            return dt;
        }

        /// <summary>某职员可调回的借调</summary>
        public static DataTable GetTransferOutListByEmid(Guid employeeId)
        {
            DataTable dt;
            // The employee filter extends the shared WHERE and comes before ORDER BY.
            DbUtils.RunSelectCommand(SelectSql + "AND t.EmID = @emp ORDER BY t.BeginTime", out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }
    }
}
