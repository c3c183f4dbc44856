using System;
using System.Collections;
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
        private Job()
        {
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>职务的职等（JobLevel）</summary>
        public ArrayList JobLevels
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_JobLevel WHERE JobID = @id ORDER BY Name", out dt, DbUtils.MakeGuidInParam("id", ID));
                ArrayList levels = new ArrayList();
                foreach (DataRow row in dt.Rows)
                {
                    levels.Add(new JobLevel(DbUtils.GetGuidValue(row["ID"]), DbUtils.GetStringValue(row["Name"])));
                }
                return levels;
            }
        }

        /// <summary>按ID取职务，没有时为null</summary>
        internal static Job GetJob(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM ORG_Job WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            if (name == null)
            {
                return null;
            }
            Job job = new Job();
            job.ID = id;
            job.Name = DbUtils.GetStringValue(name);
            return job;
        }
    }
}
