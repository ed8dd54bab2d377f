/*
 * Provides the job classes the scheduler loads by their type names and the polling helpers the
 * scheduler tests share. It then checks a minute trigger through one timer tick: the job runs
 * once, its fired row gets the success or failure column, and a second tick within the frequency
 * does not run it again.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Bellanor.Common.Schedule.Entities;
using Bellanor.Common.Scheduler;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// A job the scheduler loads by name; it records the trigger of each call.
    /// </summary>
    public class RecordingJob
    {
        /// <summary>
        /// Static and never cleared, so it gathers calls from every test; CallsFor counts by
        /// trigger id, which each test makes unique.
        /// </summary>
        public static readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();

        public void Execute(ScheduleJobContext context)
        {
            Calls.Enqueue(context.ScheduleJobTriggerInfoId);
        }
    }

    /// <summary>
    /// A job that records its call and fails.
    /// </summary>
    public class FailingJob
    {
        public void Execute(ScheduleJobContext context)
        {
            // The call is recorded before the throw, so a failing run still counts as one call.
            RecordingJob.Calls.Enqueue(context.ScheduleJobTriggerInfoId);
            throw new InvalidOperationException("The job failed.");
        }
    }

    public class ScheduledJobTests
    {
        internal static int CallsFor(string triggerId)
        {
            int count = 0;
            foreach (string call in RecordingJob.Calls) if (call == triggerId) count++;
            return count;
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart, about ten seconds in all, then returns one last
            // evaluation of the condition.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [Theory]
        [InlineData("RecordingJob", "LastSuccessDateTime")]
        [InlineData("FailingJob", "LastFailureDateTime")]
        public void MinuteTriggerRunsItsJobOnceWithinItsFrequencyAndWritesItsFiredRow(string jobClass, string firedColumn)
        {
            string code = "JOB" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string triggerId = "TRG" + code;
            Database.Scalar("INSERT INTO MScheduleJobList (ScheduleJobCode, JobName, JobClassName) VALUES (@p0, @p0, @p1)", code, "Scheduler.Tests." + jobClass + ", Scheduler.Tests");
            Database.Scalar("INSERT INTO ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId, ScheduleJobCode, JobType, JobStartDate, JobFrequency) VALUES (@p0, @p1, 'M', now() - interval '1 day', 60)", triggerId, code);

            new ScheduledJobAspService().ScheduledJobTimerElapsed();

            Assert.True(WaitFor(() => CallsFor(triggerId) == 1));
            // The column name comes from the theory data and is spliced into the SQL; only the
            // trigger id goes as a parameter.
            Assert.True(WaitFor(() => (long)Database.Scalar("SELECT count(*) FROM ScheduleJobFiredInfo WHERE ScheduleJobTriggerInfoId = @p0 AND " + firedColumn + " IS NOT NULL", triggerId) == 1));

            new ScheduledJobAspService().ScheduledJobTimerElapsed();

            // The 60-second frequency has not passed since the first run, so after the pause the
            // count is expected to stay at one.
            Thread.Sleep(2000);
            Assert.Equal(1, CallsFor(triggerId));
        }
    }
}
