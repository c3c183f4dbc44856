using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职等（表ORG_JobGrade），属于一个职务体系（PositionSystemKey），Index_为等级序号
    /// </summary>
    [Serializable]
    public class Grade
    {
        private const string SelectSql = "SELECT ID, Name, Index_ FROM ORG_JobGrade ";

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>等级序号</summary>
        public int Index { get; private set; }

        /// <summary>全部职等，按序号排列（descending为true时从大到小）</summary>
        public static ArrayList List(bool descending)
        {
            return Load("ORDER BY Index_" + (descending ? " DESC" : string.Empty));
        }

        /// <summary>职务体系的职等，按序号从小到大排列</summary>
        internal static ArrayList GetGrades(Guid positionSystemKey)
        {
            return Load("WHERE PositionSystemKey = @key ORDER BY Index_", DbUtils.MakeGuidInParam("key", positionSystemKey));
        }

        private static ArrayList Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                Grade grade = new Grade();
                grade.ID = DbUtils.GetGuidValue(row["ID"]);
                grade.Name = DbUtils.GetStringValue(row["Name"]);
                grade.Index = DbUtils.GetIntValue(row["Index_"]);
                list.Add(grade);
            }
            return list;
        }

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
