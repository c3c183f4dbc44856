using System;

namespace Kingdee.ERP.HRMS.Common.Schedule
{
    /// <summary>
    /// 一个计划任务：执行时间、任务类型（IScheduledJob）和任务名称
    /// </summary>
    public class JobEntry
    {
        public JobEntry(DateTime runTime, Type jobType, string taskName)
        {
            JobID = Guid.NewGuid();
            RunTime = runTime;
            JobType = jobType;
            TaskName = taskName;
        }

        public Guid JobID { get; private set; }

        public DateTime RunTime { get; set; }

        public Type JobType { get; private set; }

        public string TaskName { get; private set; }
    }
}
