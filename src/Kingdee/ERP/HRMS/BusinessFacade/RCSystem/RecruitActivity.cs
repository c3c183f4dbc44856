/*
 * Lists the recruitment activities that belong to one recruitment plan, as ID and Name rows sorted
 * by name.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 招聘计划中的招聘活动（表RC_RecruitActivity：招聘的职位PositionID，名称为应聘职位）
    /// </summary>
    public class RecruitActivity
    {
        /// <summary>招聘计划的活动（ID、Name），按名称排列</summary>
        public static DataTable GetItemList(Guid recruitPlanId)
        {
            DataTable dt;
            // A plan with no activities returns an empty table. The database's own collation
            // decides the name order.
            DbUtils.RunSelectCommand("SELECT ID, Name FROM RC_RecruitActivity WHERE RecruitPlanID = @plan ORDER BY Name", out dt,
                DbUtils.MakeGuidInParam("plan", recruitPlanId));
            return dt;
        }
    }
}
