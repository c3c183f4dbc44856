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
        Switching = 4,
        /// <summary>离职（Leave的另一名称）</summary>
        ResignOffice = Leave,
        /// <summary>离退休（Retire的另一名称）</summary>
        Retirement = Retire,
        /// <summary>不在职（Switching的另一名称）</summary>
        inactive = Switching
    }
}
