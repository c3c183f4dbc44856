/*
 * Numbers user kinds 0 to 5, and every other member is an alias of one of those values, so aliases
 * compare equal to their target; for example Person == Normal and Group == CCUser.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserTypeEnum
    {
        /// <summary>普通用户（对应职员）</summary>
        Normal = 0,
        /// <summary>系统管理员</summary>
        Admin = 1,
        /// <summary>职员自助用户</summary>
        Employee = 2,
        /// <summary>外部用户</summary>
        External = 3,
        /// <summary>控制中心用户</summary>
        CCUser = 4,
        /// <summary>控制中心集团查询用户（即控制中心用户）</summary>
        CenterUser = CCUser,
        /// <summary>兼职用户</summary>
        PartTimeUser = 5,
        /// <summary>系统管理员（同Admin）</summary>
        Administrator = Admin,
        /// <summary>经理人用户（同Normal）</summary>
        Manager = Normal,
        /// <summary>集团（控制中心）用户（同CCUser）</summary>
        Group = CCUser,
        /// <summary>委外（控制中心）权限对象（同CCUser）</summary>
        ConsignCompany = CCUser,
        /// <summary>对应职员的用户（同Normal），报表按其职员保存台账的缺省方案</summary>
        Person = Normal,
        /// <summary>
        /// Personnel through SuperAdmin all carry Normal's value 0, so a stored 0 cannot tell which
        /// of these names was meant.
        /// </summary>
        Personnel = Normal,
        HRUser = Normal,
        EmployeeUser = Normal,
        EMPLOYEE = Normal,
        PERIOD = Normal,
        TEmployee = Normal,
        SuperAdmin = Normal,
        /// <summary>控制中心用户（同CCUser）</summary>
        CC = CCUser
    }
}
