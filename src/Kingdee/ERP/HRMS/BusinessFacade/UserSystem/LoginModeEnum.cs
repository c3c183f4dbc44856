namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 登录方式
    /// </summary>
    public enum LoginModeEnum
    {
        /// <summary>用户名和密码</summary>
        Normal = 0,
        /// <summary>集成账号（通行证）</summary>
        ExternalLogin = 1,
        /// <summary>Windows域账号</summary>
        NTLMLogin = 2,
        /// <summary>单点登录（门户或通行证验证过的用户，不再验证密码）</summary>
        Passport = 3,
        /// <summary>人力资源通行证（即集成账号）</summary>
        HrPassport = ExternalLogin
    }
}
