namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 密码过期状态：Set为已过期且不允许登录
    /// </summary>
    public enum PWDDeadEnum
    {
        NotSet = 0,
        Set = 1
    }
}
