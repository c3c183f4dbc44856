/*
 * Runs one scheduled mail job. It checks that the scheme still exists, is started and owns this
 * job. It sends on a due day that has not been sent yet, and then queues the next run, even after
 * a send error.
 */
using System;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.Data;
using Kingdee.K3.HR.Common.Log;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 人力指标邮件方案的计划任务（任务名为方案ID）：方案仍已启动、任务仍是方案的任务时，
    /// 执行日是发送日且这天还没有发送的发出邮件，再把任务排到下一次执行日
    /// </summary>
    public class HRIndexMailScheduleJob : IScheduledJob
    {
        public void Execute(JobEntry entry)
        {
            Guid id = new Guid(entry.TaskName);
            // The existence check comes first because the HRIndexMailSetting constructor throws
            // for a missing ID. Returning here schedules nothing, which ends the chain.
            if (DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_IndexMailSetting WHERE ID = @id", DbUtils.MakeGuidInParam("id", id))) == 0)
            {
                return;
            }
            HRIndexMailSetting hms = new HRIndexMailSetting(id);
            // A stopped scheme, or a job ID that no longer matches ServiceJobID, ends this job
            // without rescheduling.
            if (hms.Status != 1 || hms.ServiceJobID != entry.JobID)
            {
                return;
            }
            DateTime day = entry.RunTime.Date;
            try
            {
                // LastSendDate prevents a second send on the same day, for example when startup
                // already queued a job for today. It is set only after SentData returns.
                if (hms.IsSendDay(day) && hms.LastSendDate != day)
                {
                    HRIndexMailSetting.SentData(hms);
                    hms.SetLastSendDate(day);
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. LastSendDate stays unchanged, and the job is still
                // rescheduled below.
                LogProxy.Error("人力指标邮件未能发出：" + hms.SchemeName, ex);
            }
            hms.Schedule(hms.NextRunDay(day));
        }
    }
}
