using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 公司（或集团）类的组织单元
    /// </summary>
    [Serializable]
    public class Company : OrganizationalUnit
    {
    }
}
