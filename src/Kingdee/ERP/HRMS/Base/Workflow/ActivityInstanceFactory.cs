using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取活动实例
    /// </summary>
    public class ActivityInstanceFactory
    {
        private static readonly ActivityInstanceFactory instance = new ActivityInstanceFactory();

        public static ActivityInstanceFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取活动实例，没有时为null</summary>
        public ActivityInstance GetActivityInstance(Guid activityInstanceId)
        {
            return Load("AND FKey = @id", DbUtils.MakeGuidInParam("id", activityInstanceId));
        }

        /// <summary>流程实例的开始节点，没有时为null</summary>
        internal ActivityInstance GetStartActivityInstance(Guid processInstanceId)
        {
            return Load("AND FProcessInstID = @process AND FActivityDefId IS NULL", DbUtils.MakeGuidInParam("process", processInstanceId));
        }

        private static ActivityInstance Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(ActivityInstance.SelectSql + where, out dt, parameters);
            return dt.Rows.Count == 0 ? null : ActivityInstance.FromRow(dt.Rows[0]);
        }

        /// <summary>流程实例的活动实例（activeOnly时只取未结束的），按建立的先后</summary>
        internal ActivityInstanceCollection GetActivityInstances(Guid processInstanceId, bool activeOnly)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(ActivityInstance.SelectSql + "AND FProcessInstID = @process"
                + (activeOnly ? " AND FState NOT LIKE 'closed.%'" : string.Empty) + " ORDER BY FCreationTime",
                out dt, DbUtils.MakeGuidInParam("process", processInstanceId));
            ActivityInstanceCollection list = new ActivityInstanceCollection();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(ActivityInstance.FromRow(row));
            }
            return list;
        }
    }
}
