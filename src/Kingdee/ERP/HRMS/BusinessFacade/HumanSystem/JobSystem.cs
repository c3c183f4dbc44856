using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务体系（表JobSystem），属于一个组织单元（集团或公司）；
    /// 组织单元使用的职务体系为ORG_Unit.PositionSystemKey，没有时用上级单元的。
    /// </summary>
    [Serializable]
    public class JobSystem
    {
        private const string SelectSql = "SELECT JobSystemID, JobSystemName, UnitID FROM JobSystem ";

        public Guid JobSystemID { get; private set; }

        public string JobSystemName { get; private set; }

        /// <summary>职务体系所属的组织单元</summary>
        public Guid UnitID { get; private set; }

        /// <summary>全部职务体系，按名称排列</summary>
        public static ArrayList GetJobSystemList()
        {
            return Load("ORDER BY JobSystemName");
        }

        /// <summary>组织单元使用的职务体系：本单元或最近的上级单元的，没有时为null</summary>
        public static JobSystem GetJobSystemByUnit(Guid unitId)
        {
            ArrayList list = Load("WHERE JobSystemID = (SELECT u.PositionSystemKey FROM ORG_Unit u JOIN ORG_Unit x ON x.FrameworkID = u.FrameworkID"
                + " AND (x.Code = u.Code OR x.Code LIKE u.Code || '.%') WHERE x.ID = @unit AND u.PositionSystemKey IS NOT NULL"
                + " ORDER BY length(u.Code) DESC LIMIT 1)", DbUtils.MakeGuidInParam("unit", unitId));
            return list.Count == 0 ? null : (JobSystem)list[0];
        }

        private static ArrayList Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                JobSystem jobSystem = new JobSystem();
                jobSystem.JobSystemID = DbUtils.GetGuidValue(row["JobSystemID"]);
                jobSystem.JobSystemName = DbUtils.GetStringValue(row["JobSystemName"]);
                jobSystem.UnitID = DbUtils.GetGuidValue(row["UnitID"]);
                list.Add(jobSystem);
            }
            return list;
        }
    }
}
