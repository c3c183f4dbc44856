/*
 * Represents a title category as an ID and name pair read from HM_EM_Speciality_Category.
 * GetAllCategories wraps each row of GetAllCategoriesDataFormat in a SpecialCategory, keeping the
 * name order. GetSpecialities passes this category's ID to Speciality.GetSpecialities to list its
 * titles.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称（专业）类别（表HM_EM_Speciality_Category）
    /// </summary>
    [Serializable]
    public class SpecialCategory
    {
        public SpecialCategory(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>全部类别，按名称排列</summary>
        public static ArrayList GetAllCategories()
        {
            ArrayList list = new ArrayList();
            // Creates one object per row, in the query's name order. An empty table gives an empty
            // ArrayList rather than null.
            foreach (DataRow row in GetAllCategoriesDataFormat().Rows)
            {
                list.Add(new SpecialCategory(DbUtils.GetGuidValue(row["ID"]), DbUtils.GetStringValue(row["Name"])));
            }
            return list;
        }

        /// <summary>本类别的职称，按名称排列</summary>
        public ArrayList GetSpecialities()
        {
            return Speciality.GetSpecialities(ID);
        }

        /// <summary>全部类别，列ID、Name，按名称排列</summary>
        public static DataTable GetAllCategoriesDataFormat()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_Speciality_Category ORDER BY Name", out dt);
            return dt;
        }
    }
}
