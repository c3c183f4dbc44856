using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务（表ORG_Job）
    /// </summary>
    [Serializable]
    public class Job
    {
        public string Name { get; private set; }

        /// <summary>按ID取职务，没有时为null</summary>
        internal static Job GetJob(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name FROM ORG_Job WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Job job = new Job();
            job.Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            return job;
        }
    }
}
