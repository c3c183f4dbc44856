/*
 * Keeps jobs in a dictionary keyed by JobID. After Init, a thread-pool timer calls RunDueJobs
 * every Interval milliseconds with local time. Every access to the dictionary and the timer locks
 * on the dictionary. Due jobs are removed under that lock before they run, so an entry runs at
 * most once per time it is added.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Kingdee.K3.HR.Common.Log;

namespace Kingdee.ERP.HRMS.Common.Schedule
{
    /// <summary>
    /// 进程内的简单计划服务：保存任务，定时检查，到期的任务执行一次后移除
    /// </summary>
    public class SimpleSchedulerService
    {
        private static readonly SimpleSchedulerService instance = new SimpleSchedulerService();
        private readonly Dictionary<Guid, JobEntry> jobs = new Dictionary<Guid, JobEntry>();
        private Timer timer;

        public static SimpleSchedulerService Instance
        {
            get { return instance; }
        }

        /// <summary>检查间隔（毫秒）</summary>
        public int Interval { get; set; } = 30000;

        public void Init()
        {
            lock (jobs)
            {
                if (timer == null)
                {
                    // Interval is read only here, so a later change has no effect until Shutdown
                    // and Init run again; a second Init keeps the first timer.
                    timer = new Timer(delegate { RunDueJobs(DateTime.Now); }, null, Interval, Interval);
                }
            }
        }

        public void Shutdown()
        {
            lock (jobs)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        public void AddJob(JobEntry entry)
        {
            lock (jobs)
            {
                // An entry with an existing JobID replaces the stored one.
                jobs[entry.JobID] = entry;
            }
        }

        public JobEntry GetJob(Guid jobId)
        {
            lock (jobs)
            {
                JobEntry entry;
                return jobs.TryGetValue(jobId, out entry) ? entry : null;
            }
        }

        public void RemoveJob(JobEntry entry)
        {
            lock (jobs)
            {
                jobs.Remove(entry.JobID);
            }
        }

        /// <summary>
        /// 执行到期（RunTime不晚于now）的任务；任务出错记入日志，不影响其它任务
        /// </summary>
        public void RunDueJobs(DateTime now)
        {
            List<JobEntry> due = new List<JobEntry>();
            lock (jobs)
            {
                foreach (JobEntry entry in jobs.Values)
                {
                    // For example, at 10:00 an entry due at 9:59 is taken and one due at 10:01
                    // waits for a later check.
                    if (entry.RunTime <= now)
                    {
                        due.Add(entry);
                    }
                }
                foreach (JobEntry entry in due)
                {
                    jobs.Remove(entry.JobID);
                }
            }
            // Jobs run outside the lock, so a slow job does not block AddJob. An overlapping timer
            // tick cannot pick the same entries, because they are already removed.
            foreach (JobEntry entry in due)
            {
                try
                {
                    ((IScheduledJob)Activator.CreateInstance(entry.JobType)).Execute(entry);
                }
                catch (Exception ex)
                {
                    // A job type that cannot be created, or does not implement IScheduledJob,
                    // fails inside the try and is only logged.
                    LogProxy.Error("计划任务执行失败：" + entry.TaskName, ex);
                }
            }
        }
    }
}
