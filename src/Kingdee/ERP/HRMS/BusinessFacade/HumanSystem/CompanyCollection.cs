using System;
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 公司（集团、公司类组织单元）的列表
    /// </summary>
    [Serializable]
    public class CompanyCollection : Collection<Company>
    {
    }
}
