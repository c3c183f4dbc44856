using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称级别（表HM_EM_Speciality_Level）
    /// </summary>
    [Serializable]
    public class SpecialLevel
    {
        /// <summary>全部级别，列ID、Name，按名称排列</summary>
        public static DataTable GetAllLevelsTableFormat()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_Speciality_Level ORDER BY Name", out dt);
            return dt;
        }
    }
}
