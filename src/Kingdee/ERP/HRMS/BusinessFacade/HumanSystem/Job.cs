using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务（表ORG_Job），属于一个职务类别
    /// </summary>
    [Serializable]
    public class Job
    {
        /// <summary>职务体系的全部职务，列JobID、JobName、JobCategoryID，按名称排列</summary>
        public static DataTable GetAllJobList(Guid jobSystemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT j.ID AS JobID, j.Name AS JobName, j.JobCategoryID::text AS JobCategoryID FROM ORG_Job j JOIN ORG_JobCategory c ON c.ID = j.JobCategoryID"
                + " WHERE c.JobSystemID = @js ORDER BY j.Name", out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            return dt;
        }
    }
}
