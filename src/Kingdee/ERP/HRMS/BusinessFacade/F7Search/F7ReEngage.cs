/*
 * Reuses F7Manager's employee table and fields on F7Query, keeping only Status = 3 rows, with the
 * range on unit code and order by employee code.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 离退休职员F7（返聘时选择）：状态为离退休（3）的职员，字段同职员F7
    /// </summary>
    public class F7ReEngage : F7Query
    {
        public F7ReEngage()
            : base("reengage", "HM_Employees.EM_ID", "EM_ID", F7Manager.EmployeeTable, "HM_Employees.Status = 3", "ORG_Unit.Code", "HM_Employees.Code",
                F7Manager.EmployeeFields())
        {
        }
    }
}
