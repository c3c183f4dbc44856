using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职等（表ORG_JobGrade），属于一个职务体系（PositionSystemKey），Index_为等级序号；职员的职等见HM_EM_WorkInfo.JobGradeID
    /// </summary>
    [Serializable]
    public class Grade
    {
        /// <summary>职务体系的职等，列ID、Name，按序号排列</summary>
        public static DataTable GetGradeList(Guid jobSystemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_JobGrade WHERE PositionSystemKey = @js ORDER BY Index_",
                out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            return dt;
        }
    }
}
