namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员状态（HM_Employees.Status）：1在职、2待离，以下为不在职的状态
    /// </summary>
    public enum Status
    {
        /// <summary>离职</summary>
        ResignOffice = 3,
        /// <summary>离退休</summary>
        Retirement = 4,
        /// <summary>不在职</summary>
        inactive = 5
    }
}
