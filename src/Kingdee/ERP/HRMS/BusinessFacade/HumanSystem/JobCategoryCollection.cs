using System;
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务类别的集合
    /// </summary>
    [Serializable]
    public class JobCategoryCollection : Collection<JobCategory>
    {
    }
}
