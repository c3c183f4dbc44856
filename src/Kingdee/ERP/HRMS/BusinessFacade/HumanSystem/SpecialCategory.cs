using System;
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
        /// <summary>全部类别，列ID、Name，按名称排列</summary>
        public static DataTable GetAllCategoriesDataFormat()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_Speciality_Category ORDER BY Name", out dt);
            return dt;
        }
    }
}
