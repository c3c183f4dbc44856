namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 管理员类型的另一个名字：值即AdminTypeEnum的值
    /// </summary>
    public static class KDAdminType
    {
        /// <summary>非管理员</summary>
        public const AdminTypeEnum unAdmin = AdminTypeEnum.Normal;
    }
}
