namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 登录的系统。Global按站点分辨出K3/CRM/K3EBOS/SRM，登录页以同一数值记为LoginHR/LoginCRM/LoginEBOS/LoginSRM
    /// （登录页按名称比较LoginEBOS、LoginCRM：此声明顺序下Mono的ToString给出Login*名称）；
    /// HR/K3Ebos/K3SRM是另一版本主框架入口的取值。
    /// </summary>
    public enum LoginSystemEnum
    {
        Undefined = 0,
        LoginHR = 1,
        LoginCRM = 2,
        LoginEBOS = 3,
        LoginSRM = 4,
        K3 = LoginHR,
        CRM = LoginCRM,
        K3EBOS = LoginEBOS,
        SRM = LoginSRM,
        HR = 11,
        K3Ebos = 12,
        K3SRM = 13,
        // 消息中心测试页计消息时所用的名称：人力资源系统
        HRSystem = 31,
    }
}
