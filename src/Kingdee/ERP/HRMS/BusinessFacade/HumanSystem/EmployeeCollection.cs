/*
 * Typed list of Employee over CollectionBase. Add returns the new item's index, and the indexer
 * casts back from the untyped inner list.
 */
using System;
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员集合
    /// </summary>
    [Serializable]
    public class EmployeeCollection : CollectionBase
    {
        public Employee this[int index]
        {
            get { return (Employee)List[index]; }
        }

        public int Add(Employee employee)
        {
            return List.Add(employee);
        }
    }
}
