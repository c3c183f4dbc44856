using System;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员的集合
    /// </summary>
    [Serializable]
    public class EmployeeCollection : List<Employee>
    {
    }
}
