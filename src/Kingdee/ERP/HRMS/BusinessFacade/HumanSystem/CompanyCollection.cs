/*
 * Typed CollectionBase wrapper for Company objects; IndexOf looks companies up by ID rather than
 * by reference.
 */
using System;
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 公司的集合：同一公司（ID相同）只算一个
    /// </summary>
    [Serializable]
    public class CompanyCollection : CollectionBase
    {
        public int Add(Company company)
        {
            // Appends without an ID check and returns the new position.
            return List.Add(company);
        }

        /// <summary>ID与company相同的公司的位置，没有时为-1</summary>
        public int IndexOf(Company company)
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Two distinct Company objects with the same ID count as a match.
                if (((Company)List[i]).ID == company.ID)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
