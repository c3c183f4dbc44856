namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 管理员类型（SysManager.GetAdminType）。非管理员的值为-1。
    /// </summary>
    public enum AdminTypeEnum
    {
        /// <summary>非管理员</summary>
        Normal = -1,
        /// <summary>系统管理员</summary>
        Administrator = 0
    }
}
