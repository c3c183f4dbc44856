/*
 * Scheduled job that loads the warning rule bound to the job ID and runs it: custom-project rules
 * go through PreviseRuleCustom, and others through PreviseRule itself. A job with no rule ends
 * quietly. Otherwise Ran gets the same timestamp in finally, so the run is recorded even when it
 * throws.
 */
using System;
using Kingdee.ERP.HRMS.Common.Schedule;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 预警规则的计划任务（任务名为本类的类型名）：执行任务为该任务的规则（内置或自定义预警），再把规则的下一次执行排入计划服务
    /// </summary>
    public class PreviseRuleJob : IScheduledJob
    {
        public void Execute(JobEntry entry)
        {
            PreviseRule rule = PreviseRule.GetByJob(entry.JobID);
            if (rule == null)
            {
                return;
            }
            DateTime now = DateTime.Now;
            try
            {
                if (rule.ProjectID == PreviseProject.CustomProjectID)
                {
                    PreviseRuleCustom.GetRuleCustomByRuleID(rule.ID).Run(rule, now);
                }
                else
                {
                    rule.Run(now);
                }
            }
            finally
            {
                rule.Ran(now);
            }
        }
    }
}
