/*
 * Adds a job, a trigger and a random-run row for it, asks the scheduler manager to run random
 * jobs, and expects the job to run once and the row to be marked completed with a completion time;
 * a second call must not run it again.
 */
using System;
using System.Threading;
using Bellanor.Common.Scheduler.Business;
using Xunit;

namespace Scheduler.Tests
{
    public class RandomJobTests
    {
        [Fact]
        public void NewRandomJobRowRunsItsJobOnceAndIsMarkedCompleted()
        {
            string code = "RND" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string triggerId = "TRG" + code;
            Database.Scalar("INSERT INTO MScheduleJobList (ScheduleJobCode, JobName, JobClassName) VALUES (@p0, @p0, 'Scheduler.Tests.RecordingJob, Scheduler.Tests')", code);
            // The trigger's start date lies ten years ahead; the one call expected below belongs
            // to the random row.
            Database.Scalar("INSERT INTO ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId, ScheduleJobCode, JobType, JobStartDate, JobRunTime) VALUES (@p0, @p1, 'D', now() + interval '10 years', '00:00')", triggerId, code);
            Database.Scalar("INSERT INTO RandomJobTriggerInfo (RandomJobTriggerInfoId, ScheduleJobTriggerInfoId, CreatedBy, LastModifiedBy) VALUES (@p0, @p1, 'test', 'test')", code, triggerId);

            ((ISchedulerManager)new SchedulerManager()).ExecuteRandomJobs();

            Assert.True(ScheduledJobTests.WaitFor(() => ScheduledJobTests.CallsFor(triggerId) == 1));
            Assert.True(ScheduledJobTests.WaitFor(() => (long)Database.Scalar("SELECT count(*) FROM RandomJobTriggerInfo WHERE RandomJobTriggerInfoId = @p0 AND Status = 'Completed' AND CompletionDateTime IS NOT NULL", code) == 1));

            ((ISchedulerManager)new SchedulerManager()).ExecuteRandomJobs();

            // Waits two seconds for any late second run before checking that the count is still
            // one.
            Thread.Sleep(2000);
            Assert.Equal(1, ScheduledJobTests.CallsFor(triggerId));
        }
    }
}
