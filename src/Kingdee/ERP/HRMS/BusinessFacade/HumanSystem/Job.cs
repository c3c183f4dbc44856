/*
 * Reads jobs from ORG_Job. The private constructor means Job objects only come from Load, which
 * maps the shared SELECT plus a caller's WHERE clause to ID and Name. Each job lists its job
 * levels on demand. GetAllJobList returns a table of every job in a job system by joining through
 * the job categories.
 */
using System;
using System.Collections;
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
        /// <summary>
        /// The trailing space lets Load append a WHERE clause directly.
        /// </summary>
        private const string SelectSql = "SELECT ID, Name FROM ORG_Job ";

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
                // Queries on every read and builds a new JobLevel for each row, ordered by name.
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
            ArrayList list = Load("WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            // An unknown ID gives an empty list and so null.
            return list.Count == 0 ? null : (Job)list[0];
        }

        /// <summary>职务类别的职务，按名称排列</summary>
        internal static ArrayList GetJobs(Guid jobCategoryId)
        {
            return Load("WHERE JobCategoryID = @category ORDER BY Name", DbUtils.MakeGuidInParam("category", jobCategoryId));
        }

        private static ArrayList Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                Job job = new Job();
                job.ID = DbUtils.GetGuidValue(row["ID"]);
                job.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(job);
            }
            return list;
        }

        /// <summary>职务体系的全部职务，列JobID、JobName、JobCategoryID，按名称排列</summary>
        public static DataTable GetAllJobList(Guid jobSystemId)
        {
            DataTable dt;
            // JobCategoryID is cast to text, so that column arrives as a string rather than a
            // Guid. The inner join leaves out jobs whose category belongs to another system or has
            // no category row.
            DbUtils.RunSelectCommand("SELECT j.ID AS JobID, j.Name AS JobName, j.JobCategoryID::text AS JobCategoryID FROM ORG_Job j JOIN ORG_JobCategory c ON c.ID = j.JobCategoryID"
                + " WHERE c.JobSystemID = @js ORDER BY j.Name", out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            return dt;
        }
    }
}
