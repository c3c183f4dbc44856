/*
 * Writes the approval status of a training activity's summary into the SummaryStatus column of
 * TR_Plan; it is the only operation here.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训活动的总结（表TR_Plan的SummaryStatus：2审批通过 3审批未通过）
    /// </summary>
    public class ActivitySummary
    {
        /// <summary>置培训活动（ID为id）的总结的审批状态</summary>
        public static void UpdateStatus(string id, int status)
        {
            // new Guid(id) throws if id is null or is not in a GUID format, so nothing reaches the
            // database in that case.
            DbUtils.RunCommand("UPDATE TR_Plan SET SummaryStatus = @status WHERE ID = @id", DbUtils.MakeIntInParam("status", status), DbUtils.MakeGuidInParam("id", new Guid(id)));
        }
    }
}
