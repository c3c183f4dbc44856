using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务的职等（表ORG_JobLevel）
    /// </summary>
    [Serializable]
    public class JobLevel
    {
        public JobLevel(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>职务体系（其各职务）的职级，列ID、Name，按名称排列</summary>
        public static DataTable GetJobClassList(Guid jobSystemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT l.ID, l.Name FROM ORG_JobLevel l JOIN ORG_Job j ON j.ID = l.JobID JOIN ORG_JobCategory c ON c.ID = j.JobCategoryID"
                + " WHERE c.JobSystemID = @js ORDER BY l.Name, l.ID", out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            return dt;
        }
    }
}
