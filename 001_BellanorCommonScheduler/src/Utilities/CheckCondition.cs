/*
 * Holds stateless checks that decide whether a job is due. Each check compares a current time with
 * a job's settings: a run time or window, a weekday, a day of the month, a month, a start date or
 * the last trigger. Run times are strings parsed as integers and compared with the clock formatted
 * as HHmm, so "0930" and 09:30 both compare as 930. Several checks also read DateTime.Now or
 * DateTime.Today directly, so their results depend on the system clock as well as on their
 * arguments. Every method catches any exception, logs it through the shared log4net logger and
 * rethrows it, so parse errors in the settings reach the caller unchanged. The IsJobExecuted
 * checks report whether the last trigger already falls in the current period.
 */
using System;
using System.Globalization;
using Bellanor.Common.Scheduler.Utilities;
using log4net;

namespace Bellanor.Common.Scheduler.Utilities
{
    /// <summary>
    /// Keeps no state besides the static logger, so one instance can serve any number of checks.
    /// </summary>
    internal class CheckCondition
    {
        /// <summary>
        /// Shared by all methods, both to log a caught exception before it is rethrown and to write
        /// debug traces of the compared values.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(CheckCondition));

        /// <summary>
        /// CheckIfFortNightJobsToBeExecuted
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="dayInTheWeek"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        internal bool CheckIfFortNightJobsToBeExecuted(DateTime currentTime, string dayInTheWeek, DateTime jobStartDate, string jobRunTime)
        {
            // Passes when three tests hold: currentTime is at or after jobStartDate (time of day
            // included), the HHmm clock value has reached jobRunTime, and the weekday name matches
            // dayInTheWeek. There is no gap check against a previous trigger here, so every
            // matching weekday after the start passes.
            bool canExec = false;
            try
            {
                if (currentTime >= jobStartDate)
                {
                    // DayOfWeek.ToString() yields the English enum name, such as "Monday", and ==
                    // is case-sensitive, so "monday" never matches here. Example: with jobRunTime
                    // "0800", 07:59 gives 759 < 800 and fails, while 08:00 gives 800 and passes.
                    if ((int.Parse(currentTime.ToString("HHmm")) >= int.Parse(jobRunTime))
                        && (currentTime.DayOfWeek.ToString() == dayInTheWeek))
                    {
                        canExec = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfFortNightJobsToBeExecuted", ex);

                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
            return canExec;
        }


        /// <summary>
        /// CheckIfFortNightJobsToBeExecuted
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="dayInTheWeek"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        internal bool CheckIfFortNightJobsToBeExecuted(DateTime currentTime, string dayInTheWeek, string jobRunTime, DateTime lastTriggeredDateTime, DateTime jobStartDate)
        {
            // Adds a 14-day gap check to the weekday and run-time tests. Here the start date is
            // compared with the system date instead of with currentTime.
            bool canExec = false;
            try
            {
                // Days between the two dates, so the same weekday 14 days later qualifies.
                TimeSpan timeDiff = currentTime.Date - lastTriggeredDateTime.Date;
                // Only whole calendar days count, because both sides were cut to their Date.
                // Example: a last trigger at 23:50 on a Monday and a current time of 00:10 on the
                // Monday two weeks later give 14, not 13. A last trigger later than currentTime
                // gives a negative count, and the check fails.
                int noOfDays = timeDiff.Days;

                // DateTime.Today is midnight, so a jobStartDate with a time later than midnight
                // today only passes from the next day on.
                if (DateTime.Today >= jobStartDate)
                {
                    if ((int.Parse(currentTime.ToString("HHmm")) >= int.Parse(jobRunTime))
                        && (currentTime.DayOfWeek.ToString() == dayInTheWeek) && (noOfDays >= 14))
                    {
                        canExec = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfFortNightJobsToBeExecuted", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// CheckIfJobShouldExecute
        /// </summary>
        /// <param name="currentRunTime"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        internal bool CheckIfJobShouldExecute(string currentRunTime, string jobRunTime, DateTime jobStartDate)
        {
            // Decides a daily run: it is true once the start date is today or earlier and the
            // current HHmm string equals jobRunTime or numerically exceeds it. When the strings
            // are equal but the start date is still ahead, both strings are parsed and compared
            // anyway, and the same date test fails again.
            bool isTrue = false;
            try
            {
                // The strings are compared before parsing, so equal non-numeric strings return
                // true without throwing once the start date has come.
                if (currentRunTime == jobRunTime && jobStartDate <= DateTime.Today)
                {
                    logger.Debug("currentRunTime == jobRunTime " + DateTime.Now.ToString());
                    isTrue = true;
                }
                else if ((int.Parse(currentRunTime) > int.Parse(jobRunTime)) && (jobStartDate <= DateTime.Today))
                {
                    // Example: "0930" against "0900" gives 930 > 900, so this branch passes.
                    // "0900" against "900" differs as strings but parses to equal values, so
                    // neither branch passes.
                    logger.Debug("currentRunTime > jobRunTime && jobStartDate == DateTime.Today" + DateTime.Now.ToString());
                    isTrue = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfJobShouldExecute", ex);

                throw;
            }
            return isTrue;
        }

        /// <summary>
        /// CheckIfMonthlyJobsToBeExecuted
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="dayInTheMonth"></param>
        /// <param name="jobRunTime"></param>
        /// <returns></returns>
        internal bool CheckIfMonthlyJobsToBeExecuted(DateTime currentTime, int? dayInTheMonth, string jobRunTime)
        {
            try
            {

                // The time of day is taken from currentTime, while the day of the month below
                // comes from the system date, so the two can disagree when currentTime is not
                // today.
                string CurrentTime = currentTime.ToString("HHmm");
                int DayOfMonth = DateTime.Today.Day;

                logger.Debug("Current time is "+CurrentTime);
                logger.Debug("DayOfMonth is "+DayOfMonth.ToString());
                // A null dayInTheMonth logs as an empty value, because Nullable.ToString does not
                // throw.
                logger.Debug("DayInTheMonth is "+ dayInTheMonth.ToString());
                

                // A null dayInTheMonth never equals an int, so the result is false. A day the
                // month lacks never matches either: 31 stays false for all of April. No start date
                // and no last trigger are checked here.
                if ((int.Parse(CurrentTime) >= int.Parse(jobRunTime)) && (DayOfMonth == dayInTheMonth))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfMonthlyJobsToBeExecuted", ex);

                throw;
            }
        }

        /// <summary>
        /// CheckIfQuarterlyJobsToBeExecuted
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="dayInTheMonth"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        internal bool CheckIfQuarterlyJobsToBeExecuted(DateTime currentTime, int? dayInTheMonth, string jobRunTime, DateTime lastTriggeredDateTime, DateTime jobStartDate)
        {
            // Needs four things: the start date reached on the system clock, the run time reached,
            // currentTime's day equal to dayInTheMonth, and at least three calendar months since
            // the last trigger.
            bool canExec = false;
            try
            {
                if (DateTime.Today >= jobStartDate)
                {
                    if ((int.Parse(currentTime.ToString("HHmm")) >= int.Parse(jobRunTime)))
                    {
                        // Counts month boundaries and ignores days. Example: a last trigger on the
                        // 31st of January and a current date of the 1st of April give 0*12 + 4 - 1
                        // = 3. A last trigger in November and a current date in February of the
                        // next year give 1*12 + 2 - 11 = 3.
                        int noOfMonths = (currentTime.Year - lastTriggeredDateTime.Year) * 12 + currentTime.Month - lastTriggeredDateTime.Month;

                        // The day test uses currentTime.Day, and a null dayInTheMonth fails it, so
                        // the result stays false.
                        if ((currentTime.Day == dayInTheMonth) && (noOfMonths >= 3))
                        {
                            canExec = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfQuarterlyJobsToBeExecuted", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// CheckIfTimedDailyJobToBeExecuted
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <param name="jobExecutionInterval"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="jobStopTime"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        internal bool CheckIfTimedDailyJobToBeExecuted(DateTime currentDateTime, string jobExecutionInterval, DateTime lastTriggeredDateTime, string jobRunTime, string jobStopTime, DateTime jobStartDate)
        {
            // True inside a daily window that opens at jobRunTime and closes just before
            // jobStopTime, and only once at least jobExecutionInterval minutes have passed since
            // the last trigger.
            bool canExec = false;
            try
            {
                if (currentDateTime >= jobStartDate)
                {
                    int currentTime = int.Parse(currentDateTime.ToString("HHmm"));
                    // The stop time is exclusive: with "0800" and "1800", 17:59 passes and 18:00
                    // fails. A stop time earlier than the start, such as "2200" to "0200", never
                    // passes, because no value is both at least 2200 and under 200.
                    if (currentTime >= int.Parse(jobRunTime) && currentTime < int.Parse(jobStopTime))
                    {
                        double noOfSec = currentDateTime.Subtract(lastTriggeredDateTime).TotalSeconds;
                        // The interval is in minutes: "15" needs 900 seconds, so a last trigger at
                        // 10:00 fails at 10:14:59 and passes at 10:15:00. The elapsed time
                        // includes seconds and fractions, unlike the HHmm tests.
                        if (noOfSec >= (double.Parse(jobExecutionInterval) * 60))
                        {
                            logger.Debug("currentRunTime == jobRunTime " + DateTime.Now.ToString());
                            canExec = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfTimedDailyJobToBeExecuted", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// CheckIfTimedDailyJobToBeExecuted
        /// </summary>
        /// <param name="currentRunTime"></param>
        /// <param name="jobStartDate"></param>
        /// <param name="jobRunTime"></param>
        /// <param name="jobStopTime"></param>
        /// <returns></returns>
        internal bool CheckIfTimedDailyJobToBeExecuted(DateTime currentRunTime, DateTime jobStartDate, string jobRunTime, string jobStopTime)
        {
            bool canExec = false;
            try
            {
                if (currentRunTime >= jobStartDate)
                {
                    // Uses the same window test as the six-argument overload but has no interval
                    // or last-trigger check, so it stays true for every call inside the window.
                    if ((int.Parse(currentRunTime.ToString("HHmm")) >= int.Parse(jobRunTime)) && (int.Parse(currentRunTime.ToString("HHmm")) < int.Parse(jobStopTime)))
                    {
                        canExec = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfTimedDailyJobToBeExecuted", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// CheckIfWeeklyJobShouldExecute
        /// </summary>
        /// <param name="dayInTheWeek"></param>
        /// <param name="jobRunTime"></param>
        /// <returns></returns>
        internal bool CheckIfWeeklyJobShouldExecute(string dayInTheWeek, string jobRunTime)
        {
            // Reads the weekday and the time from DateTime.Now, so the result depends only on the
            // system clock and the two job settings.
            bool isTrue = false;
            try
            {
                logger.Debug("Entered CheckIfWeeklyJobShouldExecute");
                string currentDayOfTheWeek = DateTime.Now.DayOfWeek.ToString();
                string currentTime = DateTime.Now.ToString("HHmm");

                logger.Debug("DayOfTheWeek " + currentDayOfTheWeek);
                logger.Debug("DayInTheWeek " + dayInTheWeek);
                logger.Debug("JobRunTime " + jobRunTime);
                logger.Debug("CurrenTime " + currentTime);
                

                // The weekday comparison ignores case, so "monday" and "MONDAY" both match the
                // enum name "Monday". Example: jobRunTime "1400" passes on the matching day from
                // 14:00 until midnight.
                if ((string.Compare(currentDayOfTheWeek, dayInTheWeek, true) == 0) && (int.Parse(currentTime) >= int.Parse(jobRunTime)))
                {
                    isTrue = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfWeeklyJobShouldExecute", ex);

                throw;
            }
            return isTrue;
        }

        /// <summary>
        /// CheckIfYearlyJobsToBeExecuted
        /// </summary>
        /// <param name="currentTime"></param>
        /// <param name="monthInTheYear"></param>
        /// <param name="dayInTheMonth"></param>
        /// <param name="jobRunTime"></param>
        /// <returns></returns>
        internal bool CheckIfYearlyJobsToBeExecuted(DateTime currentTime, int? monthInTheYear, int? dayInTheMonth, string jobRunTime)
        {
            // The time comes from currentTime, while the month and the day come from the system
            // date.
            bool canExec = false;
            try
            {

                string CurrentTime = currentTime.ToString("HHmm");
                int CurrentMonth = DateTime.Today.Month;
                int DayOfMonth = DateTime.Today.Day;

                logger.Debug("Current time is " + CurrentTime);
                logger.Debug("CurrentMonth is " + CurrentMonth.ToString());
                logger.Debug("MonthInTheYear is " + monthInTheYear.ToString());

                // A null month or day never equals an int, so the result is false. A day of 29
                // with month 2 only matches in a leap year. Example: month 3, day 15 and run time
                // "0600" pass on the 15th of March from 06:00 until midnight.
                if (((int.Parse(CurrentTime) >= int.Parse(jobRunTime)) && (monthInTheYear == CurrentMonth) && (dayInTheMonth == DayOfMonth)))
                {
                    canExec = true;
                }
                else
                {
                    canExec = false;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfYearlyJobsToBeExecuted", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsJobExecutedThisHour
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <returns></returns>
        internal bool IsJobExecutedThisHour(DateTime currentDateTime, DateTime lastTriggeredDateTime)
        {
            // Measures a rolling 60 minutes, not the clock hour. Example: a last trigger at 10:05
            // and a current time of 11:04 give about 0.98 hours, so the result is true even though
            // the clock hour changed. At 11:05 the gap reaches one hour and the result is false.
            bool canExec = false;
            try
            {
                // A gap under one hour, or a negative gap, counts as this hour.
                if (currentDateTime.Subtract(lastTriggeredDateTime).TotalHours < 1)
                {
                    canExec = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsJobExecutedThisHour", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsJobExecutedThisMonth
        /// </summary>
        /// <param name="currentRunTime"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="dayInTheMonth"></param>
        /// <returns></returns>
        internal bool IsJobExecutedThisMonth(DateTime currentRunTime, DateTime lastTriggeredDateTime, int? dayInTheMonth)
        {
            bool canExec = false;
            try
            {
                // The month and year are taken from DateTime.Today. Example: with dayInTheMonth
                // 15, a last trigger on the 15th of this month gives true. A trigger that fired on
                // the 16th, or a null dayInTheMonth, gives false.
                int month = lastTriggeredDateTime.Month;
                // The last trigger counts for this month's row of that day only.
                if (month.Equals(DateTime.Today.Month) && lastTriggeredDateTime.Year == DateTime.Today.Year && lastTriggeredDateTime.Day == dayInTheMonth)
                {
                    canExec = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsJobExecutedThisMonth", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsJobExecutedThisWeek
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="dayInTheWeek"></param>
        /// <returns></returns>
        internal bool IsJobExecutedThisWeek(DateTime dateTime, DateTime lastTriggeredDateTime, string dayInTheWeek)
        {
            bool canExec = false;
            try
            {
                // Week numbers come from the current culture's calendar object, used with the rule
                // and first day given below.
                CultureInfo ciCurr = CultureInfo.CurrentCulture;
                // Weeks start on Sunday and week 1 is the week containing Jan 1. The week numbers
                // are compared within the same year only.
                int weekNoOfCurrentDateTime = ciCurr.Calendar.GetWeekOfYear(dateTime, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                int weekNoOfLastTriggeredDateTime = ciCurr.Calendar.GetWeekOfYear(lastTriggeredDateTime, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);

                logger.Debug("WeekNoOfCurrentDateTime "+ weekNoOfCurrentDateTime);
                logger.Debug("WeekNoOfLastTriggeredDateTime " + weekNoOfLastTriggeredDateTime); 

                // The weekday is taken from the last trigger, so a trigger that fired on a weekday
                // other than dayInTheWeek does not count as this week's run.
                string dayOfWeek = lastTriggeredDateTime.DayOfWeek.ToString();

                logger.Debug("DayOfWeek " + dayOfWeek);
                logger.Debug("DayInTheWeek " + dayInTheWeek);
                
                // Around New Year, the two halves of one Sunday-to-Saturday week carry different
                // years and different week numbers. A trigger on the December side is therefore
                // not counted when the check runs on the January side.
                if (weekNoOfCurrentDateTime == weekNoOfLastTriggeredDateTime && dateTime.Year == lastTriggeredDateTime.Year && string.Compare(dayOfWeek, dayInTheWeek, true) == 0)
                {
                    canExec = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsJobExecutedThisWeek", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsJobExecutedThisYear
        /// </summary>
        /// <param name="lastTriggeredDateTime"></param>
        /// <param name="monthInTheYear"></param>
        /// <returns></returns>
        internal bool IsJobExecutedThisYear(DateTime lastTriggeredDateTime, int? monthInTheYear)
        {
            bool canExec = false;
            try
            {
                // Example: with monthInTheYear 6, a last trigger in June of the current system
                // year gives true. A trigger in July, a trigger in June of the previous year, or a
                // null monthInTheYear gives false.
                int year = lastTriggeredDateTime.Year;
                // The last trigger counts for this year's row of that month only.
                if (year.Equals(DateTime.Today.Year) && lastTriggeredDateTime.Month == monthInTheYear)
                {
                    canExec = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsJobExecutedThisYear", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsJobExecutedToday
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        internal bool IsJobExecutedToday(DateTime dateTime)
        {
            bool canExec = false;
            try
            {
                // Only the date part counts: any trigger time on the current system date gives
                // true, and a trigger stamped on any other date gives false.
                DateTime date = dateTime.Date;
                if (date.Equals(DateTime.Today.Date))
                {
                    canExec = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsJobExecutedToday", ex);

                throw;
            }
            return canExec;
        }

        /// <summary>
        /// IsMinuteJobToBeExecuted
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <param name="jobExecutionInterval"></param>
        /// <param name="lastExecutedDateTime"></param>
        /// <returns></returns>
        internal bool IsMinuteJobToBeExecuted(DateTime currentDateTime, string jobExecutionInterval, DateTime lastExecutedDateTime)
        {

            bool isTrue = false;
            try
            {
                // A negative gap, caused by a last execution later than currentDateTime, falls
                // below any non-negative interval and gives false.
                double noOfSec = currentDateTime.Subtract(lastExecutedDateTime).TotalSeconds;
                // The interval is in minutes: "5" needs 300 seconds. An interval of "0" passes for
                // any gap of zero or more.
                if (noOfSec >= (double.Parse(jobExecutionInterval) * 60))
                {
                    logger.Debug("currentRunTime == jobRunTime " + DateTime.Now.ToString());
                    isTrue = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at CheckIfMinuteJobToBeExecuted", ex);

                throw;
            }
            return isTrue;
        }


        /// <summary>
        /// IsSecondsJobToBeExecuted
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <param name="jobExecutionInterval"></param>
        /// <param name="lastExecutedDateTime"></param>
        /// <returns></returns>
        internal bool IsSecondsJobToBeExecuted(DateTime currentDateTime, string jobExecutionInterval, DateTime lastExecutedDateTime)
        {
            bool isTrue = false;
            try
            {
                double noOfSec = currentDateTime.Subtract(lastExecutedDateTime).TotalSeconds;
                // The interval is taken as seconds directly: with "30", the check passes once 30
                // seconds have elapsed, and 29.9 seconds is not enough.
                if (noOfSec >= (double.Parse(jobExecutionInterval)))
                {
                    logger.Debug("currentRunTime == jobRunTime " + DateTime.Now.ToString());
                    isTrue = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error encountered at IsSecondsJobToBeExecuted", ex);

                throw;
            }
            return isTrue;
        }
    }
}
