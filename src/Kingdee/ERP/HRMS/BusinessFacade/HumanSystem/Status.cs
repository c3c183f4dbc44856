namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员状态（HM_Employees.Status）
    /// </summary>
    public enum Status
    {
        /// <summary>在职</summary>
        Normal = 1,
        /// <summary>离职</summary>
        Leave = 2,
        /// <summary>离退休</summary>
        Retire = 3,
        /// <summary>不在职</summary>
        Switching = 4
    }
}
