using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务（表ORG_Job；职位的职务为ORG_Position.JobID）
    /// </summary>
    [Serializable]
    public class Job
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>按ID取职务，没有时为null</summary>
        internal static Job Load(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_Job WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Job job = new Job();
            job.ID = DbUtils.GetGuidValue(dt.Rows[0]["ID"]);
            job.Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            return job;
        }
    }
}
