/*
 * Exercises three helpers directly rather than through the site: SQL translation from a bracketed,
 * top-N dialect to a LIMIT form, the Encode/Decode token pair, and the scheduler's treatment of
 * due, failing and future jobs. The scheduler test shares a singleton service and a static counter
 * with any other code using them, so it measures the counter against its starting value and
 * removes the job it leaves behind.
 */
using System;
using System.Threading;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Rules the jobs rest on, called directly.</summary>
    public class RuleTests
    {
        [Fact]
        public void TSqlBracketsAndTopAreRewrittenOutsideStrings()
        {
            // Brackets around identifiers go and "top 5" becomes a trailing "LIMIT 5", while the
            // bracketed pattern inside the quoted literal is kept and the final semicolon is
            // dropped.
            Assert.Equal("select ID, Name from HM_Employees where Name like '[a]%' LIMIT 5",
                DbUtils.TranslateSql("select top 5 [ID], [Name] from [HM_Employees] where Name like '[a]%';"));
            // A top that follows distinct is moved to the end in the same way.
            Assert.Equal("select distinct Code from ORG_Unit LIMIT 1", DbUtils.TranslateSql("select distinct top 1 Code from ORG_Unit"));
        }

        [Fact]
        public void EncodeDecodeRoundTrip()
        {
            string text = "ACCOUNT=1&UID=张三&PWD=p@ss";
            string encoded = LoginLib.Encode(text);
            // The encoded token must not carry the non-ASCII character as is, yet must decode back
            // to the exact input.
            Assert.DoesNotContain("张", encoded);
            Assert.Equal(text, LoginLib.Decode(encoded));
        }

        /// <summary>
        /// The scheduler is handed only this type, so the count lives in a static field shared by
        /// every instance; Interlocked keeps increments exact if jobs run on other threads.
        /// </summary>
        public class CountingJob : IScheduledJob
        {
            public static int Runs;

            public void Execute(JobEntry entry)
            {
                // The task named "fail" throws, to show that a failing job is still removed and
                // does not stop the other due jobs.
                if (entry.TaskName == "fail")
                {
                    throw new InvalidOperationException("job failed");
                }
                Interlocked.Increment(ref Runs);
            }
        }

        [Fact]
        public void SchedulerRunsDueJobsOnceAndKeepsLaterOnes()
        {
            SimpleSchedulerService scheduler = SimpleSchedulerService.Instance;
            DateTime now = DateTime.Now;
            JobEntry failing = new JobEntry(now.AddMinutes(-2), typeof(CountingJob), "fail");
            JobEntry due = new JobEntry(now.AddMinutes(-1), typeof(CountingJob), "due");
            JobEntry later = new JobEntry(now.AddHours(1), typeof(CountingJob), "later");
            scheduler.AddJob(failing);
            scheduler.AddJob(due);
            scheduler.AddJob(later);
            // The counter is static and the scheduler is shared, so only the change from this
            // baseline is checked.
            int before = CountingJob.Runs;

            scheduler.RunDueJobs(now);
            // The second run at the same instant finds nothing new: both due entries were removed
            // by the first run, so "due" counts once and "fail" counts never, giving before + 1.
            scheduler.RunDueJobs(now);

            Assert.Equal(before + 1, CountingJob.Runs);
            Assert.Null(scheduler.GetJob(due.JobID));
            Assert.Null(scheduler.GetJob(failing.JobID));
            Assert.Same(later, scheduler.GetJob(later.JobID));
            // Removes the future job so it does not stay in the shared scheduler after the test.
            scheduler.RemoveJob(later);
        }
    }
}
