/*
 * Lists one employee's leave requests in Wf_biz_VacationInfo that can still be cancelled, newest
 * start first.
 */
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 请假流程的业务数据（表Wf_biz_VacationInfo）
    /// </summary>
    public class VocationHandler
    {
        /// <summary>
        /// 职员可销假的请假：请假流程已同意（State 5）且未销假的请假单；列ID、EmployeeName、VacationType、BeginTime、EndTime
        /// </summary>
        public static DataTable GetVacationList(Employee employee)
        {
            DataTable dt;
            // State 5 is ProcessInstanceState.Completed, and IsCancel = 0 keeps requests not yet
            // cancelled; the inner join to HM_Employees drops rows without an employee record.
            DbUtils.RunSelectCommand("SELECT v.ID, e.Name AS EmployeeName, v.VacationType, v.BeginTime, v.EndTime FROM Wf_biz_VacationInfo v"
                + " JOIN Wf_ProcessInstances p ON p.ID = v.ProcessInstanceID JOIN HM_Employees e ON e.EM_ID = v.EmID"
                + " WHERE v.EmID = @emp AND p.State = 5 AND v.IsCancel = 0 ORDER BY v.BeginTime DESC",
                out dt, DbUtils.MakeGuidInParam("emp", employee.ID));
            return dt;
        }
    }
}
