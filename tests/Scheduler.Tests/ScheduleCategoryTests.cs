/*
 * Runs the scheduler manager's schedule pass over triggers of each job type, each with its own
 * job, detail rows and optional fired row, and expects the recording job to be called once for the
 * trigger under test. The assembly attribute turns off parallel test runs, because all tests share
 * one database and the static call list of the recording job.
 */
using System;
using Bellanor.Common.Scheduler.Business;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scheduler.Tests
{
    public class ScheduleCategoryTests
    {
        /// <summary>
        /// Adds a job and its trigger of the given type (run time 00:00, started a year ago), its detail rows
        /// (day in the month, day in the week, month in the year) and, when given, a fired row.
        /// </summary>
        private static string AddTrigger(string code, string type, DateTime? lastTriggered, params object[][] details)
        {
            string triggerId = "TRG" + code;
            Database.Scalar("INSERT INTO MScheduleJobList (ScheduleJobCode, JobName, JobClassName) VALUES (@p0, @p0, 'Scheduler.Tests.RecordingJob, Scheduler.Tests')", code);
            // Run time 00:00, an hourly frequency and a start date a year back are the same for
            // every case, so only the type, detail rows and fired row vary.
            Database.Scalar("INSERT INTO ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId, ScheduleJobCode, JobType, JobStartDate, JobRunTime, JobFrequency) VALUES (@p0, @p1, @p2, @p3, '00:00', 3600)", triggerId, code, type, DateTime.Today.AddYears(-1));
            for (int i = 0; i < details.Length; i++)
            {
                // Columns go by position, and each row id is the trigger id plus the index: for
                // trigger TRGx the rows are TRGx0, TRGx1 and so on.
                Database.Scalar("INSERT INTO ScheduleJobTriggerDetail VALUES (@p0, @p1, @p2, @p3, @p4)", triggerId + i, triggerId, details[i][0], details[i][1], details[i][2]);
            }
            if (lastTriggered != null)
            {
                // The fired row reuses the trigger id as its own id and stamps lastTriggered as
                // both the last trigger time and the last change time.
                Database.Scalar("INSERT INTO ScheduleJobFiredInfo (ScheduleJobFiredInfoId, ScheduleJobTriggerInfoId, LastTriggeredDateTime, LastModifiedBy, LastModifiedDate) VALUES (@p0, @p0, @p1, 'test', @p1)", triggerId, lastTriggered.Value);
            }
            return triggerId;
        }

        private static string NewCode(string type)
        {
            return type + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void SecondTriggerRuns()
        {
            string triggerId = AddTrigger(NewCode("S"), "S", null);

            new SchedulerManager().ExecuteScheduleJobs();

            Assert.True(ScheduledJobTests.WaitFor(() => ScheduledJobTests.CallsFor(triggerId) == 1));
        }

        [Theory]
        [InlineData("W", -7)]
        [InlineData("F", -14)]
        [InlineData("MO", -31)]
        [InlineData("QU", -92)]
        [InlineData("Y", -366)]
        public void TriggerRunsWhenAnEarlierDetailRowMatches(string type, int lastRunDaysAgo)
        {
            DateTime today = DateTime.Today, tomorrow = DateTime.Today.AddDays(1);
            // The first detail row matches today's day, weekday and month, the second only
            // tomorrow or next month, so the run is expected to come from the earlier row.
            string triggerId = AddTrigger(NewCode(type), type, today.AddDays(lastRunDaysAgo),
                new object[] { today.Day, today.DayOfWeek.ToString(), today.Month },
                new object[] { tomorrow.Day, tomorrow.DayOfWeek.ToString(), today.AddMonths(1).Month });

            new SchedulerManager().ExecuteScheduleJobs();

            Assert.True(ScheduledJobTests.WaitFor(() => ScheduledJobTests.CallsFor(triggerId) == 1));
        }

        [Fact]
        public void QuarterlyTriggerRunsTheFirstTimeBesideTriggersWithFiredRows()
        {
            string code = NewCode("QU");
            // Trigger A already fired today with the same day-of-month row; B has never fired and
            // is still expected to run.
            AddTrigger(code + "A", "QU", DateTime.Today, new object[] { DateTime.Today.Day, DBNull.Value, DBNull.Value });
            string triggerId = AddTrigger(code + "B", "QU", null, new object[] { DateTime.Today.Day, DBNull.Value, DBNull.Value });

            new SchedulerManager().ExecuteScheduleJobs();

            Assert.True(ScheduledJobTests.WaitFor(() => ScheduledJobTests.CallsFor(triggerId) == 1));
        }

        [Fact]
        public void YearlyTriggerWithoutDetailRowsLeavesTheOthersToRun()
        {
            string code = NewCode("Y");
            // Trigger A has no detail rows at all; B's row matches today's day and month.
            AddTrigger(code + "A", "Y", null);
            string triggerId = AddTrigger(code + "B", "Y", null, new object[] { DateTime.Today.Day, DBNull.Value, DateTime.Today.Month });

            new SchedulerManager().ExecuteScheduleJobs();

            Assert.True(ScheduledJobTests.WaitFor(() => ScheduledJobTests.CallsFor(triggerId) == 1));
        }
    }
}
