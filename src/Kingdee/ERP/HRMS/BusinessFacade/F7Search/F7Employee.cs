/*
 * Employee F7 whose query uses the shared EmployeeTable, keys on HM_Employees.EM_ID, ranges by
 * ORG_Unit.Code and sorts by employee code.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 职员F7：职员与其主职位、所在组织单元（F7树的组织架构），数据范围按组织单元编码（格式见F7Query）
    /// </summary>
    public class F7Employee : F7Query
    {
        public F7Employee()
            : base("employee", "HM_Employees.EM_ID", "EM_ID", F7Manager.EmployeeTable, null, "ORG_Unit.Code", "HM_Employees.Code",
                F7Manager.EmployeeFields())
        {
        }
    }
}
