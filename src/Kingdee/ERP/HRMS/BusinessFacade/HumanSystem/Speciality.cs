using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称（专业）（表HM_EM_Speciality），属于一个类别（CategoryID），有一个级别（LevelID）；职员的职称见HM_EM_Speciality_Employee
    /// </summary>
    [Serializable]
    public class Speciality
    {
        /// <summary>全部职称，列SpecID、SpecName、CateID（类别），按名称排列</summary>
        public static DataTable GetAllSpecialityTableFormat()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS SpecID, Name AS SpecName, CategoryID::text AS CateID FROM HM_EM_Speciality ORDER BY Name", out dt);
            return dt;
        }
    }
}
