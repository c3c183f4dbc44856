/*
 * Reads one class of a training activity from TR_PlanClass into read-only properties, and lists
 * the classes of an activity. The constructor loads all four values in one query and throws when
 * the row is missing, so a constructed object always holds loaded values.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训活动的班级（表TR_PlanClass）：ClassID所开的课程班，计划起止日期，班级性质和培训性质
    /// </summary>
    public class TrainActivityClass
    {
        /// <summary>按ID取活动的班级；没有时抛出异常</summary>
        public TrainActivityClass(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT PlanStartDate, PlanEndDate, ClassCharacter, TrainCharacter FROM TR_PlanClass WHERE ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            // A missing row becomes an ArgumentException that carries the id, instead of an object
            // with default values.
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("培训活动的班级不存在：" + id);
            }
            // Only the first returned row is used.
            DataRow row = dt.Rows[0];
            PlanStartDate = DbUtils.GetDateTimeValue(row["PlanStartDate"]);
            PlanEndDate = DbUtils.GetDateTimeValue(row["PlanEndDate"]);
            ClassCharacter = DbUtils.GetStringValue(row["ClassCharacter"]);
            TrainCharacter = DbUtils.GetStringValue(row["TrainCharacter"]);
        }

        public DateTime PlanStartDate { get; private set; }

        public DateTime PlanEndDate { get; private set; }

        public string ClassCharacter { get; private set; }

        public string TrainCharacter { get; private set; }

        /// <summary>培训活动的班级：列Id、ClassId。第二个参数调用处给空串，不作条件</summary>
        public static DataTable GetItemList(string activityId, string reserved)
        {
            DataTable dt;
            // Classes come back ordered by planned start date, earliest first. The reserved
            // argument is ignored, and new Guid throws if activityId is not a GUID string.
            DbUtils.RunSelectCommand("SELECT ID AS Id, ClassID AS ClassId FROM TR_PlanClass WHERE PlanID = @plan ORDER BY PlanStartDate",
                out dt, DbUtils.MakeGuidInParam("plan", new Guid(activityId)));
            return dt;
        }
    }
}
