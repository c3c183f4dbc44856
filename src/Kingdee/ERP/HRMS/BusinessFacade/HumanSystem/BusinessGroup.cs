using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 集团类的组织单元
    /// </summary>
    [Serializable]
    public class BusinessGroup : Company
    {
    }
}
