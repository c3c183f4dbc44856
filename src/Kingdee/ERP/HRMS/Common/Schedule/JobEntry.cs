/*
 * Describes one scheduled run. A fresh GUID identifies the entry, and RunTime, which the scheduler
 * compares with the current time, decides when it runs.
 */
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

        /// <summary>任务开始生效的时间（如预警规则的开始日期）；缺省为执行时间。此时间之前的任务不能提前执行（测试）</summary>
        public DateTime StartAtTime
        {
            // Until a value is set, reads follow RunTime, including later changes to it.
            get { return startAtTime ?? RunTime; }
            set { startAtTime = value; }
        }

        private DateTime? startAtTime;
    }
}
