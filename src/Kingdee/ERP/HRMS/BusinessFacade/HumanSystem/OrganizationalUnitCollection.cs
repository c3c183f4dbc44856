using System;
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 组织单元的集合
    /// </summary>
    [Serializable]
    public class OrganizationalUnitCollection : Collection<OrganizationalUnit>
    {
    }
}
