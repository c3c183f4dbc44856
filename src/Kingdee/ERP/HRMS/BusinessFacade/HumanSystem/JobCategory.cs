/*
 * Reads job categories from ORG_JobCategory, either for one job system or for the whole group. The
 * results come back as JobCategory objects or as plain ID/Name tables. List and GetJobCategoryList
 * run the same filtered, name-ordered query: List maps each row into a JobCategory with ID and
 * Name set, and GetJobCategoryList returns the table as it is. Jobs calls Job.GetJobs with the
 * category ID on every read, so the job list is never cached on the object.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务类别（表ORG_JobCategory），属于一个职务体系
    /// </summary>
    [Serializable]
    public class JobCategory
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>本类别的职务，按名称排列</summary>
        public ArrayList Jobs
        {
            get { return Job.GetJobs(ID); }
        }

        /// <summary>职务体系的职务类别，按名称排列</summary>
        public static JobCategoryCollection List(Guid jobSystemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_JobCategory WHERE JobSystemID = @js ORDER BY Name",
                out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            JobCategoryCollection list = new JobCategoryCollection();
            foreach (DataRow row in dt.Rows)
            {
                JobCategory category = new JobCategory();
                category.ID = DbUtils.GetGuidValue(row["ID"]);
                category.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(category);
            }
            return list;
        }

        /// <summary>职务体系的职务类别，列ID、Name，按名称排列</summary>
        public static DataTable GetJobCategoryList(Guid jobSystemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_JobCategory WHERE JobSystemID = @js ORDER BY Name",
                out dt, DbUtils.MakeGuidInParam("js", jobSystemId));
            return dt;
        }

        /// <summary>集团的全部职务类别（各职务体系的），列ID、Name，按名称排列</summary>
        public static DataTable GetAllCategoryForBusinessGroup()
        {
            DataTable dt;
            // With no job-system filter, categories from different systems can share a name, and
            // ordering by ID after Name keeps equal names in a stable order between calls.
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_JobCategory ORDER BY Name, ID", out dt);
            return dt;
        }
    }
}
