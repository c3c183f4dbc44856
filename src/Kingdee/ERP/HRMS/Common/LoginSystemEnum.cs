/*
 * Identifies the system a login came from. Distinct values are 0 to 4, 11 to 17, 21 to 26 and 31,
 * and the other members alias these values.
 */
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
        /// <summary>
        /// These aliases equal the Login* members: K3 and LoginHR are 1, CRM and LoginCRM are 2,
        /// K3EBOS and LoginEBOS are 3, SRM and LoginSRM are 4.
        /// </summary>
        K3 = LoginHR,
        CRM = LoginCRM,
        K3EBOS = LoginEBOS,
        SRM = LoginSRM,
        HR = 11,
        K3Ebos = 12,
        K3SRM = 13,
        /// <summary>
        /// K3HR与CRMSystem/BOSSystem/SRMSystem（“关于”页的取值）同HR/K3Ebos/K3SRM，为另一版本的取值：
        /// 取作同值的别名会使Mono的ToString不再给出LoginCRM、LoginEBOS
        /// </summary>
        K3HR = 14,
        CRMSystem = 15,
        BOSSystem = 16,
        SRMSystem = 17,
        // 消息中心所用的名称：BO_K3即K3；HRMS、Hrm为人力资源系统（计消息时各系统计的是同样的消息）；BOS、Human、SysManage、Recruit为本程序
        // 的登录不会记下的系统。（取值与顺序经核对：BO_K3放在最后，Mono的ToString对LoginCRM、LoginEBOS仍给出Login*名称）
        BOS = 21,
        HRMS = 22,
        /// <summary>
        /// Hrm has the same value, 22, as HRMS.
        /// </summary>
        Hrm = HRMS,
        All = 23,
        Human = 24,
        SysManage = 25,
        Recruit = 26,
        // 消息中心测试页计消息时所用的名称：人力资源系统
        HRSystem = 31,
        BO_K3 = K3
    }
}
