/*
 * The scheduler builds a new instance for each run with Activator.CreateInstance, so implementers
 * need a public parameterless constructor.
 */
namespace Kingdee.ERP.HRMS.Common.Schedule
{
    /// <summary>
    /// 计划任务：到期时由SimpleSchedulerService执行
    /// </summary>
    public interface IScheduledJob
    {
        void Execute(JobEntry entry);
    }
}
