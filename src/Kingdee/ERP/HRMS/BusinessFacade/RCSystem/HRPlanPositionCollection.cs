/*
 * Loads every position of one manpower plan into a list when constructed and enumerates them as
 * HRPlanPosition objects. This lets callers update and save the approval status one position at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 人力规划的职位
    /// </summary>
    public class HRPlanPositionCollection : IEnumerable
    {
        private readonly List<HRPlanPosition> items = new List<HRPlanPosition>();

        public HRPlanPositionCollection(Guid planId)
        {
            DataTable dt;
            // All rows are read once, here. Later database changes are not reflected, and a plan
            // with no positions enumerates nothing.
            DbUtils.RunSelectCommand("SELECT ID, ApproveStatus FROM RC_ComRmAppPosition WHERE PlanID = @plan", out dt, DbUtils.MakeGuidInParam("plan", planId));
            foreach (DataRow row in dt.Rows)
            {
                items.Add(new HRPlanPosition(DbUtils.GetGuidValue(row["ID"]), DbUtils.GetIntValue(row["ApproveStatus"])));
            }
        }

        public IEnumerator GetEnumerator()
        {
            // The enumerator is non-generic, so a foreach over this collection should declare
            // HRPlanPosition to get each item cast.
            return items.GetEnumerator();
        }
    }
}
