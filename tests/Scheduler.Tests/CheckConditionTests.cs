/*
 * Checks the date rules of CheckCondition with small theories whose inputs are built from the
 * current clock, so each case pairs an offset with the boolean the method is expected to return.
 * The cases cover a fortnightly job, a run time held back by its start date, and whether a last
 * run counts for this hour, this month or this year.
 */
using System;
using Bellanor.Common.Scheduler.Utilities;
using Xunit;

namespace Scheduler.Tests
{
    public class CheckConditionTests
    {
        private readonly CheckCondition checkCondition = new CheckCondition();

        [Theory]
        [InlineData(7, false)]
        [InlineData(14, true)]
        public void FortnightJobRunsAgainOnTheSameWeekdayTwoWeeksLater(int daysSinceLastRun, bool expected)
        {
            DateTime now = DateTime.Today.AddHours(9).AddMinutes(5);
            // Now is 09:05 today, so taking 275 seconds off puts the last run at 09:00:25, the
            // given number of days back.
            DateTime lastRun = now.AddDays(-daysSinceLastRun).AddSeconds(-275);

            Assert.Equal(expected, checkCondition.CheckIfFortNightJobsToBeExecuted(now, now.DayOfWeek.ToString(), "0900", lastRun, DateTime.Today.AddYears(-1)));
        }

        [Theory]
        [InlineData(-1, true)]
        [InlineData(10, false)]
        public void JobAtItsRunTimeWaitsForItsStartDate(int startInDays, bool expected)
        {
            Assert.Equal(expected, checkCondition.CheckIfJobShouldExecute("0930", "0930", DateTime.Today.AddDays(startInDays)));
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(1450, false)]
        public void HourCountsOnlyTheLastSixtyMinutes(int minutesSinceLastRun, bool expected)
        {
            DateTime now = DateTime.Now;

            // 1450 minutes is a day and ten minutes back, so only the 10-minute case is expected
            // to count as this hour.
            Assert.Equal(expected, checkCondition.IsJobExecutedThisHour(now, now.AddMinutes(-minutesSinceLastRun)));
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(-12, 0, false)]
        [InlineData(0, 1, false)]
        public void MonthCountsOnlyThisYearsRunOfTheSameDayRow(int lastRunMonthsAgo, int rowDaysAhead, bool expected)
        {
            // The third argument is the day of the month of the detail row; a last run twelve
            // months back and a row for tomorrow's day are both expected not to count.
            Assert.Equal(expected, checkCondition.IsJobExecutedThisMonth(DateTime.Now, DateTime.Today.AddMonths(lastRunMonthsAgo), DateTime.Today.AddDays(rowDaysAhead).Day));
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void YearCountsOnlyTheRunOfTheSameMonthRow(int rowMonthsAhead, bool expected)
        {
            Assert.Equal(expected, checkCondition.IsJobExecutedThisYear(DateTime.Today, DateTime.Today.AddMonths(rowMonthsAhead).Month));
        }
    }
}
