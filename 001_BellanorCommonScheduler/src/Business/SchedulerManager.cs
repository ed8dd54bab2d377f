/*
 * Decides on each call which stored schedule triggers are due, and launches their jobs by
 * reflection on new threads. ExecuteScheduleJobs checks the scheduler switch and then starts one
 * thread per schedule category. Each category method loads its triggers and fired rows by job
 * type, tests each trigger against the current time with CheckCondition, and hands the due ones to
 * ExecuteJob. ExecuteJob finds the master entry by job code, writes a fired row and runs the job's
 * Execute method on a thread of its own. ExecuteRandomJobs runs pending one-off triggers the same
 * way on a separate thread and then marks each one completed.
 */
#region Namespace

using System;
using System.Collections.Generic;
using System.Linq;
using Bellanor.Common.Scheduler.Utilities;
using log4net;
using Bellanor.Common.Schedule;
using Bellanor.Common.Scheduler.Service;
using Bellanor.Common.Schedule.Entities;
using System.Threading;

#endregion

namespace Bellanor.Common.Scheduler.Business
{
    /// <summary>
    /// This class contains methods to schedule jobs.
    /// </summary>
    internal class SchedulerManager : ISchedulerManager
    {
        #region Private Members  

        //To Add Logging Functionality to define Logger instance.
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SchedulerManager));

        /// <summary>
        /// Every category method assigns this field, and those methods run on separate threads at
        /// the same time, so each thread keeps its own value. Its value is only meant to be read
        /// right after the lookup that sets it.
        /// </summary>
        [ThreadStatic]
        private static ScheduleJobFiredInfoEntity scheduleJobFiredInfoEntity = null;

        /// <summary>
        /// Master job list. The constructor assigns it and no other code in this class reassigns
        /// it. Every scheduled pass hands this same list to ExecuteJob, and nothing here reloads
        /// it, so each pass works from the entries read at construction. Random jobs do not use it;
        /// they build a one-entry list for each trigger instead.
        /// </summary>
        List<MScheduleJobListEntity> listMScheduleJobListEntity = null;

        /// <summary>
        /// Created once by the constructor and used only by ExecuteAllRandomJobs, which runs on its
        /// own thread. Overlapping calls to ExecuteRandomJobs therefore share this one instance.
        /// </summary>
        RandomJobController randomJobController = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Prepare(if any) before its execution.
        /// </summary>
        public SchedulerManager()
        {
            // This controller is used only to load the master list. ExecuteJob and the lookup
            // helpers each create their own controller on every call.
            ScheduleJobController scheduleJobController = new ScheduleJobController();
            randomJobController = new RandomJobController();

            //Fetches data to listMScheduleJobListEntity from the method "scheduleJobController.GetAllMScheduleJobList()".
            if (scheduleJobController != null)
            {
                // Nothing in the constructor catches exceptions, so if this load throws,
                // construction fails and no instance exists.
                listMScheduleJobListEntity = scheduleJobController.GetAllMScheduleJobList();
                scheduleJobController = null;
            }
        }

        #endregion

        #region Public Methods

        #region ExecuteMinuteJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the minute schedule and triggers the job if it is scheduled.
        /// </summary>
        public void ExecuteMinuteJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Sets the culture for this pass thread, so culture-sensitive formatting on it, such
            // as the DateTime text in the log lines, follows en-US whatever the machine default
            // is. Every category method does this first because each runs on a fresh thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.DebugFormat("ExecuteMinuteJobs method execution started at {0}", DateTime.Now);

            // Any exception in this pass lands in the catch below and stops the loop, so the
            // remaining triggers wait for the next call. This includes an ArgumentNullException
            // from ExecuteJob and a failed failure-row write inside it.
            try
            {
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                // Triggers and fired rows for the type come from one lookup. A null trigger list,
                // whether there is no data or the lookup logged an error, falls through to the
                // debug message below and nothing runs.
                List<ScheduleJobTriggerInfoEntity> listMinuteScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.M, out listScheduleJobFiredInfoEntity);

                if (listMinuteScheduleJobTriggerInfo != null && listMinuteScheduleJobTriggerInfo.Count > 0)
                {
                    // Triggers are handled one at a time, in list order, on this thread.
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listMinuteScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;

                        // When the type has no fired rows at all, every minute trigger runs on
                        // this pass. No frequency check is made in that branch.
                        if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                        {

                            //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                            scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(item =>
                                                           item.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                            // A trigger with no fired row of its own is treated as never run and
                            // starts at once, without the frequency check.
                            if (scheduleJobFiredInfoEntity == null)
                            {
                                isRun = true;
                            }
                            else
                            {
                                // If the fired row has no LastTriggeredDateTime, .Value throws
                                // InvalidOperationException. The outer catch then ends the pass
                                // for this trigger and every later one.
                                DateTime lastTriggeredDateTime = scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value;
                                //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                isRun = checkCondition.IsMinuteJobToBeExecuted(System.DateTime.Now, scheduleJobTriggerInfo.JobFrequency.ToString(), lastTriggeredDateTime);
                            }
                        }
                        else
                        {
                            isRun = true;
                        }

                        if (isRun)
                        {
                            // ExecuteJob returns once the job thread has started, so a slow job
                            // does not hold up the next trigger. If the master list is null or
                            // empty, ExecuteJob throws for the first due trigger and the catch
                            // below ends the pass.
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listMinuteScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteMinuteJobs.", ex);
            }

            Logger.DebugFormat("ExecuteMinuteJobs method execution completed at {0}", DateTime.Now);
        }

        #endregion

        #region ExecuteSecondsJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the seconds schedule and triggers the jobs if they are scheduled.
        /// </summary>
        public void ExecuteSecondJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same culture setting as the minute pass, for this seconds pass thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.DebugFormat("ExecuteSecondJobs method execution started at {0}", DateTime.Now);

            try
            {
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                // Same flow as ExecuteMinuteJobs, using type S and IsSecondsJobToBeExecuted as the
                // test. The rules for missing fired rows and a missing LastTriggeredDateTime are
                // the same.
                List<ScheduleJobTriggerInfoEntity> listSecondsScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.S, out listScheduleJobFiredInfoEntity);

                if (listSecondsScheduleJobTriggerInfo != null && listSecondsScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listSecondsScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;

                        if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                        {

                            //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                            scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(item =>
                                                           item.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                            if (scheduleJobFiredInfoEntity == null)
                            {
                                isRun = true;
                            }
                            else
                            {
                                // A fired row without LastTriggeredDateTime makes .Value throw,
                                // which ends the whole seconds pass through the outer catch.
                                DateTime lastTriggeredDateTime = scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value;
                                //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                isRun = checkCondition.IsSecondsJobToBeExecuted(System.DateTime.Now, scheduleJobTriggerInfo.JobFrequency.ToString(), lastTriggeredDateTime);
                            }
                        }
                        else
                        {
                            isRun = true;
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listSecondsScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteSecondsJobs.", ex);
            }

            Logger.DebugFormat("ExecuteSecondsJobs method execution completed at {0}", DateTime.Now);
        }

        #endregion

        #region ExecuteRandomJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed for instant schedule/random schedule and triggers the jobs.
        /// </summary>
        public void ExecuteRandomJobs()
        {
            // The try covers only creating and starting the thread. Errors inside
            // ExecuteAllRandomJobs are logged by its own catch, and this method returns before any
            // random trigger has been read.
            try
            {
                ThreadStart threadStart = new ThreadStart(() =>
                {
                    ExecuteAllRandomJobs();
                });

                // A thread created like this is a foreground thread, so it keeps the process alive
                // until every random trigger in its batch has been launched.
                new Thread(threadStart).Start();
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteRandomJobs", ex);
            }
        }

        /// <summary>
        /// This method invokes the job executer for random jobs
        /// </summary>
        private void ExecuteAllRandomJobs()
        {
            // mScheduleJobListEntity and scheduleJobTriggerInfo are overwritten through the out
            // parameters on every turn of the loop below.
            List<RandomJobTriggerInfo> listRandomTriggerInfoEntity = null;
            MScheduleJobListEntity mScheduleJobListEntity = null;
            ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo = null;
            RandomJobTriggerInfoEntity randomJobTriggerInfoEntity = null;

            try
            {
                // Each random trigger returned here is launched, and
                // UpdateRandomTriggerInfoAsCompleted is then called for it.
                listRandomTriggerInfoEntity = randomJobController.GetAllNewRandomTriggerInfoEntity();

                if (listRandomTriggerInfoEntity != null && listRandomTriggerInfoEntity.Count > 0)
                {
                    foreach (RandomJobTriggerInfo item in listRandomTriggerInfoEntity)
                    {
                        // The one-entry list wraps whatever master entity comes back. If that
                        // entity is null, the list still has a count of 1, so ExecuteJob's
                        // argument check passes. Its lookup skips null entries and finds nothing,
                        // so no job starts and no fired row is written, yet the item is still
                        // marked completed. A null trigger info instead makes ExecuteJob throw,
                        // which ends the loop before this item is marked.
                        randomJobTriggerInfoEntity = randomJobController.GetRandomTriggerInfoDetails(item, out mScheduleJobListEntity, out scheduleJobTriggerInfo);
                        ExecuteJob(new List<MScheduleJobListEntity> { mScheduleJobListEntity }, scheduleJobTriggerInfo);
                        // Completion is recorded as soon as ExecuteJob returns. That means after
                        // the job thread is started, not when the job finishes. It also happens
                        // when ExecuteJob caught a launch error and wrote a failure row.
                        randomJobController.UpdateRandomTriggerInfoAsCompleted(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any item stops the loop, so that item and every later one stay
                // unmarked.
                Logger.Error("Error encountered at ExecuteAllRandomJobs", ex);
            }
        }

        #endregion

        #region ExecuteScheduleJobs Method

        /// <summary>
        /// Invokes the job executer methods for various job types.
        /// </summary>
        public void ExecuteScheduleJobs()
        {
            try
            {
                // Only an exact "Y" from the status lookup enables the pass. Any other value, or a
                // lookup error, leaves all ten categories unstarted for this call.
                if (CheckSchedulerStatus() == true)
                {

                    //invokes ExecuteMinuteJobs method
                    ThreadStart threadStartForMinuteJobs = new ThreadStart(() =>
                    {
                        // Each lambda reads the instance field when its thread runs, so all ten
                        // passes share the one master list loaded by the constructor.
                        ExecuteMinuteJobs(listMScheduleJobListEntity);
                    });

                    // All ten category threads are started without waiting on one another. If a
                    // call overlaps an earlier pass that has not finished, both passes can run at
                    // once.
                    new Thread(threadStartForMinuteJobs).Start();

                    //invokes ExecuteHourlyJobs method
                    ThreadStart threadStartForHourlyJobs = new ThreadStart(() =>
                    {
                        // The thread starts below follow the same pattern: one thread per
                        // category, each running one category method with the shared master list.
                        ExecuteHourlyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForHourlyJobs).Start();

                    //invokes ExecuteDailyJobs method
                    ThreadStart threadStartForDailyJobs = new ThreadStart(() =>
                    {
                        ExecuteDailyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForDailyJobs).Start();


                    //invokes ExecuteTimedDailyJobs method
                    ThreadStart threadStartForTimedDailyJobs = new ThreadStart(() =>
                    {
                        ExecuteTimedDailyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForTimedDailyJobs).Start();

                    //invokes ExecuteWeeklyJobs method
                    ThreadStart threadStartForWeeklyJobs = new ThreadStart(() =>
                    {
                        ExecuteWeeklyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForWeeklyJobs).Start();

                    //invokes ExecuteAlternateWeeklyJobs method
                    ThreadStart threadStartForAlternateWeeklyJobs = new ThreadStart(() =>
                    {
                        // This thread runs ExecuteFortNightJobs, which reads triggers of type F.
                        ExecuteFortNightJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForAlternateWeeklyJobs).Start();

                    //invokes ExecuteMonthlyJobs method
                    ThreadStart threadStartForMonthlyJobs = new ThreadStart(() =>
                    {
                        ExecuteMonthlyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForMonthlyJobs).Start();

                    //invokes ExecuteQuarterlyJobs method
                    ThreadStart threadStartForQuarterlyJobs = new ThreadStart(() =>
                    {
                        ExecuteQuarterlyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForQuarterlyJobs).Start();

                    //invokes ExecuteYearlyJobs method
                    ThreadStart threadStartForYearlyJobs = new ThreadStart(() =>
                    {
                        ExecuteYearlyJobs(listMScheduleJobListEntity);
                    });

                    new Thread(threadStartForYearlyJobs).Start();

                    //invokes ExecuteSecondJobs method
                    ThreadStart threadStartForSecondJobs = new ThreadStart(() =>
                    {
                        ExecuteSecondJobs(listMScheduleJobListEntity);
                    });

                    // These are foreground threads, as are the job threads that ExecuteJob starts.
                    // The process does not exit until every pass and every job they launch has
                    // ended.
                    new Thread(threadStartForSecondJobs).Start();


                    // Only marks that all ten threads were started. The passes themselves may
                    // still be running or may not have begun.
                    Logger.Debug("ExecuteScheduleJobs method execution completed.");
                }
                else
                {
                    // Reached when CheckSchedulerStatus returns false, which also covers a failed
                    // status lookup.
                    Logger.Debug("Scheduler is disabled in SystemParameters");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteScheduleJobs.", ex);
            }
        }

        #endregion

        #endregion           

        #region Private Methods

        #region CreateScheduleJobFiredInfoEntity Method

        /// <summary>
        /// Creates an entity of type ScheduleJobFiredInfo and assigns a value to its properties.
        /// </summary>
        private ScheduleJobFiredInfoEntity CreateScheduleJobFiredInfoEntityForFailure(string scheduleJobTriggerInfoId)
        {
            // Builds a fired row for a failed launch or run, with a fresh key from
            // Utility.GetPrimaryKey. LastTriggeredDateTime is set as well, and the category
            // methods compare against that field, so a failed job counts as having fired at that
            // moment. Each property reads the clock separately, so the stamps can differ by a few
            // ticks.
            return new ScheduleJobFiredInfoEntity()
            {
                LastModifiedBy = "System",
                LastModifiedDate = DateTime.Now,
                ScheduleJobFiredInfoId = Utility.GetPrimaryKey(),
                ScheduleJobTriggerInfoId = scheduleJobTriggerInfoId,
                LastTriggeredDateTime = DateTime.Now,
                LastFailureDateTime = DateTime.Now,
                LastStartedDateTime = DateTime.Now
            };
        }
        /// <summary>
        /// Creates an entity of type ScheduleJobFiredInfo and assigns a value to its properties.
        /// </summary>
        private ScheduleJobFiredInfoEntity CreateScheduleJobFiredInfoEntityForSuccess(string scheduleJobTriggerInfoId)
        {
            // Same as the failure builder except that LastSuccessDateTime is set instead of
            // LastFailureDateTime. ExecuteJob writes this row when the job thread is launched,
            // before the job has run.
            return new ScheduleJobFiredInfoEntity()
            {
                LastModifiedBy = "System",
                LastModifiedDate = DateTime.Now,
                ScheduleJobFiredInfoId = Utility.GetPrimaryKey(),
                ScheduleJobTriggerInfoId = scheduleJobTriggerInfoId,
                LastTriggeredDateTime = DateTime.Now,
                LastSuccessDateTime = DateTime.Now,
                LastStartedDateTime = DateTime.Now,
            };
        }

        #endregion CreateScheduleJobFiredInfoEntity Method
        #region ExecuteDailyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the daily schdule and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteDailyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteDailyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // The current time as a 24-hour, four-digit string; for example, 9:05 pm gives
                // "2105". It is read once, so every daily trigger in this pass is tested against
                // the same minute.
                string timeNowInHHMM = System.DateTime.Now.ToString("HHmm");
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                // Type D triggers and their fired rows. A null trigger list skips straight to the
                // debug message below.
                List<ScheduleJobTriggerInfoEntity> listDailyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.D, out listScheduleJobFiredInfoEntity);

                if (listDailyScheduleJobTriggerInfo != null && listDailyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listDailyScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;

                        // Set when this trigger has no fired row, so that the first-run check
                        // further down runs without the IsJobExecutedToday guard.
                        bool hasNoScheduleJobFiredInfoEntity = false;

                        if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                        {

                            //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                            scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(item =>
                                                           item.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                            if (scheduleJobFiredInfoEntity == null)
                            {
                                hasNoScheduleJobFiredInfoEntity = true;
                            }
                            else
                            {
                                // .Value throws when the fired row lacks LastTriggeredDateTime,
                                // and the outer catch then ends the daily pass for every trigger
                                // still to come.
                                DateTime lastTriggeredDateTime = scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value;

                                //Checks if the job should be executed and if the job is not run today
                                if (!checkCondition.IsJobExecutedToday(lastTriggeredDateTime))
                                {
                                    //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                    isRun = checkCondition.CheckIfJobShouldExecute(timeNowInHHMM, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStartDate);
                                }
                            }
                        }
                        else
                        {
                            hasNoScheduleJobFiredInfoEntity = true;
                        }

                        // Reached both when the type has no fired rows at all and when only this
                        // trigger lacks one. Both cases use the same run-time and start-date
                        // check, with no prior-run guard.
                        if (hasNoScheduleJobFiredInfoEntity)
                        {
                            //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                            isRun = checkCondition.CheckIfJobShouldExecute(timeNowInHHMM, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStartDate);
                        }

                        if (isRun)
                        {
                            // A null or empty master list makes ExecuteJob throw here, and the
                            // catch below then ends the pass.
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listDailyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteDailyJobs", ex);
            }

            Logger.Debug("ExecuteDailyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteFortNightJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the every two weeks schdule and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteFortNightJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteFortNightJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Read once, so every fortnight trigger and detail row in this pass is tested
                // against the same instant.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listFortNightScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.F, out listScheduleJobFiredInfoEntity);

                if (listFortNightScheduleJobTriggerInfo != null && listFortNightScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listFortNightScheduleJobTriggerInfo)
                    {
                        bool isRun = false;

                        // Detail rows supply the weekdays for this trigger. A null list from a
                        // failed lookup is treated the same as no rows, and the trigger does not
                        // run.
                        List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = GetScheduleJobTriggerDetail(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                        if (listScheduleJobTriggerDetailEntity != null && listScheduleJobTriggerDetailEntity.Count > 0)
                        {

                            // Any detail row that matches runs the job.
                            foreach (ScheduleJobTriggerDetailEntity item in listScheduleJobTriggerDetailEntity)
                            {
                                CheckCondition checkCondition = new CheckCondition();

                                if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                                {

                                    //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                                    scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(firedInfo =>
                                                                   firedInfo.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                                    if (scheduleJobFiredInfoEntity != null)
                                    {
                                        // With a fired row, the overload that also takes the last
                                        // triggered time decides. Unlike the daily and hourly
                                        // passes, no separate already-run guard comes before it.
                                        isRun |= checkCondition.CheckIfFortNightJobsToBeExecuted(presentDateTime, item.DayInTheWeek, scheduleJobTriggerInfo.JobRunTime, scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value, scheduleJobTriggerInfo.JobStartDate);
                                    }
                                    else
                                    {
                                        // Without a fired row of its own, the shorter overload
                                        // decides. It takes the start date before the run time,
                                        // the reverse of the order in the overload above.
                                        isRun |= checkCondition.CheckIfFortNightJobsToBeExecuted(presentDateTime, item.DayInTheWeek, scheduleJobTriggerInfo.JobStartDate, scheduleJobTriggerInfo.JobRunTime);
                                    }
                                }
                                else
                                {
                                    // The type has no fired rows at all, so the same shorter
                                    // overload is used as for a trigger without its own row.
                                    isRun |= checkCondition.CheckIfFortNightJobsToBeExecuted(presentDateTime, item.DayInTheWeek, scheduleJobTriggerInfo.JobStartDate, scheduleJobTriggerInfo.JobRunTime);
                                }
                            }
                        }
                        else
                        {
                            Logger.Debug("listScheduleJobTriggerDetailEntity is null or count is zero.");
                        }

                        // Set if at least one detail row matched. The job is then launched once,
                        // however many rows matched.
                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listFortNightScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteFortNightJobs", ex);
            }

            Logger.Debug("ExecuteFortNightJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteHourlyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the hourly schedule and triggers the jobs if they are scheduled.
        /// </summary>
        private void ExecuteHourlyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteHourlyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // The HHmm string and dateTimeNow are two separate clock reads. The string feeds
                // the run-time check, and dateTimeNow feeds the this-hour guard.
                string timeNowInHHMM = System.DateTime.Now.ToString("HHmm");

                DateTime dateTimeNow = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                // Type H triggers and their fired rows. A null trigger list goes to the debug
                // message below.
                List<ScheduleJobTriggerInfoEntity> listHourlyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.H, out listScheduleJobFiredInfoEntity);

                if (listHourlyScheduleJobTriggerInfo != null && listHourlyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listHourlyScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;
                        bool hasNoScheduleJobFiredInfoEntity = false;

                        if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                        {

                            //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                            scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(item =>
                                                           item.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                            if (scheduleJobFiredInfoEntity == null)
                            {
                                hasNoScheduleJobFiredInfoEntity = true;
                            }
                            else
                            {
                                // A fired row without LastTriggeredDateTime makes .Value throw,
                                // and the outer catch then ends the hourly pass.
                                DateTime lastTriggeredDateTime = scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value;
                                //checks if the job should be executed and if job is not run earlier this hour
                                if (!checkCondition.IsJobExecutedThisHour(dateTimeNow, lastTriggeredDateTime))
                                {
                                    //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                    isRun = checkCondition.CheckIfJobShouldExecute(timeNowInHHMM, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStartDate);
                                }
                            }
                        }
                        else
                        {
                            hasNoScheduleJobFiredInfoEntity = true;
                        }

                        // Same first-run path as the daily pass: the run-time and start-date check
                        // without a prior-run guard.
                        if (hasNoScheduleJobFiredInfoEntity)
                        {
                            //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                            isRun = checkCondition.CheckIfJobShouldExecute(timeNowInHHMM, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStartDate);
                        }

                        // Unlike the other categories, a trigger that is not due is not logged in
                        // this pass.
                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listHourlyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteHourlyJobs", ex);
            }

            Logger.Debug("ExecuteHourlyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion
        #region ExecuteJob Method

        /// <summary>
        /// This method execute the provided job.
        /// </summary>
        /// <param name="listMScheduleJobListEntity">Provide the MasterScheduleList which is get from MasterScheduleList table.</param>
        /// <param name="scheduleJobTriggerInfo">Provide the scheduleJobTriggerInfo which is get from ScheduleJobTriggerInfo table.</param>
        private void ExecuteJob(List<MScheduleJobListEntity> listMScheduleJobListEntity, ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo)
        {
            // Holds the result of the last fired-row write made on this thread: the success row
            // normally, the failure row after the catch, or false when no master entry matched.
            // The finally block logs it.
            bool insertOrUpdateScheduleJobFiredInfo = false;

            //To check whether the passed parameter is null.    
            if (listMScheduleJobListEntity == null || listMScheduleJobListEntity.Count < 1)
            {
                // Thrown to the calling category method, whose catch stops its loop. No fired row
                // is written in this case.
                throw new ArgumentNullException("listMScheduleJobListEntity", "Parameter 'listMScheduleJobListEntity' is null or empty or count is less than 1.");
            }

            if (scheduleJobTriggerInfo == null)
            {
                // Also leaves the method without any fired row being written. From
                // ExecuteAllRandomJobs, this ends its loop before the item is marked completed.
                throw new ArgumentNullException("scheduleJobTriggerInfo", "Parameter 'scheduleJobTriggerInfo' is null or empty.");
            }

            // The job thread's failure handler uses this same controller instance, possibly after
            // ExecuteJob has returned.
            ScheduleJobController scheduleJobController = new ScheduleJobController();

            // The master entry is matched on ScheduleJobCode, and only the first match is used. If
            // two entries share a code, the later ones are never run. A null entry matches nothing.
            MScheduleJobListEntity mScheduleJobListEntity = listMScheduleJobListEntity.FirstOrDefault(item => item != null && item.ScheduleJobCode == scheduleJobTriggerInfo.ScheduleJobCode);

            try
            {
                if (mScheduleJobListEntity != null)
                {
                    ReflectionExtension reflectionExtension = new ReflectionExtension();

                    // Setup parameters if any.
                    string className;

                    // GetAssemblyName splits JobClassName into an assembly name, which it returns,
                    // and a class name, which comes back through the out parameter.
                    string assemblyName = reflectionExtension.GetAssemblyName(mScheduleJobListEntity.JobClassName, out className);

                    // Each job receives a single ScheduleJobContext argument that carries only its
                    // trigger id.
                    object[] parameters = { new ScheduleJobContext { 
                                                                       ScheduleJobTriggerInfoId = scheduleJobTriggerInfo.ScheduleJobTriggerInfoId}}; // Set the parameter.

                    // The method name is fixed for every job. Any exception from resolving or
                    // running it is raised inside InvokeMethodUsingReflection on the job thread
                    // and leads to the failure row written there.
                    string methodName = "Execute"; 
                    ThreadStart threadStart = new ThreadStart(() =>
                    {
                        try
                        {
                            // Runs on the new thread, so ExecuteJob and the category loop do not
                            // wait for the job.
                            reflectionExtension.InvokeMethodUsingReflection(assemblyName, className, methodName, parameters);
                        }
                        catch (Exception)
                        {
                            // The error is logged where it is raised. A job that fails writes a
                            // failure row over the success row of its launch.
                            scheduleJobController.InsertOrUpdateScheduleJobFiredInfo(CreateScheduleJobFiredInfoEntityForFailure(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId));
                        }
                    });

                    // The success row is written just before the job thread is started, so it
                    // records a launch, not the outcome of the job. An exception thrown inside the
                    // job's own thread never reaches the catch below; the job's thread records it
                    // as a failure after this row.
                    insertOrUpdateScheduleJobFiredInfo = scheduleJobController.InsertOrUpdateScheduleJobFiredInfo(CreateScheduleJobFiredInfoEntityForSuccess(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId));

                    // The thread is not joined. ExecuteJob returns as soon as it starts, and the
                    // job's own outcome is recorded only on that thread.
                    new Thread(threadStart).Start();
                }
            }
            catch (Exception ex)
            {
                // This catch covers resolving the assembly and class name, writing the success row
                // and starting the thread. If writing the success row throws, a failure row is
                // written in its place. If this write also throws, the exception leaves ExecuteJob
                // and reaches the calling category method's catch, which ends that method's pass
                // over its remaining triggers.
                insertOrUpdateScheduleJobFiredInfo = scheduleJobController.InsertOrUpdateScheduleJobFiredInfo(CreateScheduleJobFiredInfoEntityForFailure(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId));
                // The error is logged after the failure-row write, so if that write throws, this
                // log line is skipped.
                Logger.ErrorFormat("Error encountered at ExecuteJob for ScheduleJobTriggerInfoId {0} with error as {1}.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId, ex);
            }
            finally
            {
                // Logged on every call that passed the argument checks. It shows False when no
                // master entry matched, because then nothing is written.
                Logger.DebugFormat("Insert Or Update to ScheduleJobFiredInfo is {0}", insertOrUpdateScheduleJobFiredInfo);
            }
        }

        #endregion        

        #region ExecuteMonthlyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed on every month and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteMonthlyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteMonthlyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Read once, so all monthly triggers and detail rows in this pass are judged at
                // the same instant.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listMonthlyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.MO, out listScheduleJobFiredInfoEntity);

                if (listMonthlyScheduleJobTriggerInfo != null && listMonthlyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listMonthlyScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();
                        bool isRun = false;

                        // Detail rows supply the day of the month for this trigger. A null list
                        // from a failed lookup is treated as no rows, so the trigger does not run.
                        List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = GetScheduleJobTriggerDetail(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                        if (listScheduleJobTriggerDetailEntity != null && listScheduleJobTriggerDetailEntity.Count > 0)
                        {

                            // Any detail row that matches runs the job.
                            foreach (ScheduleJobTriggerDetailEntity item in listScheduleJobTriggerDetailEntity)
                            {
                                if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                                {

                                    //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                                    scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(firedInfo =>
                                                                   firedInfo.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                                    //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                    if (scheduleJobFiredInfoEntity != null)
                                    {
                                        // The guard is given the present time, the last triggered
                                        // time and this row's day of the month. When it reports a
                                        // run already this month, this row adds nothing to isRun.
                                        if (!checkCondition.IsJobExecutedThisMonth(presentDateTime, scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value, item.DayInTheMonth))
                                        {
                                            isRun |= checkCondition.CheckIfMonthlyJobsToBeExecuted(presentDateTime, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime);
                                        }
                                    }
                                    else
                                    {
                                        // Without a fired row, any detail row whose day and run
                                        // time match launches the job. JobStartDate is never
                                        // passed to the monthly checks.
                                        if (checkCondition.CheckIfMonthlyJobsToBeExecuted(presentDateTime, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime))
                                        {
                                            isRun = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // The type has no fired rows at all, so every trigger takes
                                    // this first-run check.
                                    if (checkCondition.CheckIfMonthlyJobsToBeExecuted(presentDateTime, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime))
                                    {
                                        isRun = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logger.Debug("listScheduleJobTriggerDetailEntity is null or count is zero.");
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listMonthlyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteMonthlyJobs.", ex);
            }

            Logger.Debug("ExecuteMonthlyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteQuarterlyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed on every quarter and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteQuarterlyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteQuarterlyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Read once, so every quarterly trigger and detail row is tested against the same
                // instant.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listQuarterlyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.QU, out listScheduleJobFiredInfoEntity);

                if (listQuarterlyScheduleJobTriggerInfo != null && listQuarterlyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listQuarterlyScheduleJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;

                        // Detail rows supply the day of the month. A null list from a failed
                        // lookup means the trigger is not run on this pass.
                        List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = GetScheduleJobTriggerDetail(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                        if (listScheduleJobTriggerDetailEntity != null && listScheduleJobTriggerDetailEntity.Count > 0)
                        {

                            // Any detail row that matches runs the job. Without a fired row the
                            // first run comes on the first matching day from the start date.
                            foreach (ScheduleJobTriggerDetailEntity item in listScheduleJobTriggerDetailEntity)
                            {
                                if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                                {

                                    //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                                    scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(firedInfo =>
                                                                   firedInfo.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                                    // There is no separate already-run guard here; the check
                                    // itself receives the last triggered time and the start date.
                                    // When this trigger has no fired row, DateTime.MinValue is
                                    // passed as the last triggered time, the same value the branch
                                    // below uses.
                                    isRun |= checkCondition.CheckIfQuarterlyJobsToBeExecuted(presentDateTime, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime, scheduleJobFiredInfoEntity == null ? DateTime.MinValue : scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value, scheduleJobTriggerInfo.JobStartDate);
                                }
                                else
                                {
                                    isRun |= checkCondition.CheckIfQuarterlyJobsToBeExecuted(presentDateTime, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime, DateTime.MinValue, scheduleJobTriggerInfo.JobStartDate);
                                }
                            }
                        }
                        else
                        {
                            Logger.Debug("listScheduleJobTriggerDetailEntity is null or count is zero.");
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listQuarterlyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteQuarterlyJobs", ex);
            }

            Logger.Debug("ExecuteQuarterlyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteTimedDailyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the daily timed schdule and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteTimedDailyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteTimedDailyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Timed daily triggers have no detail rows. Each is judged from its own run time,
                // stop time, start date and, once it has fired, its frequency. The instant is read
                // once for the whole pass.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listTimedDailyJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.T, out listScheduleJobFiredInfoEntity);

                if (listTimedDailyJobTriggerInfo != null && listTimedDailyJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listTimedDailyJobTriggerInfo)
                    {
                        CheckCondition checkCondition = new CheckCondition();

                        bool isRun = false;

                        if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                        {

                            //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                            scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(item =>
                                                           item.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                            if (scheduleJobFiredInfoEntity != null)
                            {
                                DateTime lastTriggeredDateTime = scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value;
                                //Checks if the job should be executed and if the job is not run today
                                isRun = checkCondition.CheckIfTimedDailyJobToBeExecuted(presentDateTime, scheduleJobTriggerInfo.JobFrequency.ToString(), lastTriggeredDateTime, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStopTime, scheduleJobTriggerInfo.JobStartDate);
                            }
                            else
                            {
                                // Without a fired row of its own, the shorter overload receives
                                // the start date, run time and stop time, in that order.
                                isRun = checkCondition.CheckIfTimedDailyJobToBeExecuted(presentDateTime, scheduleJobTriggerInfo.JobStartDate, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStopTime);
                            }
                        }
                        else
                        {
                            //Checks if the job should be executed and if the job is not run today
                            isRun = checkCondition.CheckIfTimedDailyJobToBeExecuted(presentDateTime, scheduleJobTriggerInfo.JobStartDate, scheduleJobTriggerInfo.JobRunTime, scheduleJobTriggerInfo.JobStopTime);
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listTimedDailyJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteTimedDailyJobs", ex);
            }

            Logger.Debug("ExecuteTimedDailyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteWeeklyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed in the weekly schdule and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteWeeklyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteWeeklyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Read once and passed only to the this-week guard; the weekly due check further
                // down is not given it.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listWeeklyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.W, out listScheduleJobFiredInfoEntity);

                if (listWeeklyScheduleJobTriggerInfo != null && listWeeklyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listWeeklyScheduleJobTriggerInfo)
                    {

                        bool isRun = false;

                        // Detail rows supply the weekdays. A null list from a failed lookup means
                        // the trigger does not run on this pass.
                        List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = GetScheduleJobTriggerDetail(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                        if (listScheduleJobTriggerDetailEntity != null && listScheduleJobTriggerDetailEntity.Count > 0)
                        {

                            foreach (ScheduleJobTriggerDetailEntity item in listScheduleJobTriggerDetailEntity)
                            {
                                CheckCondition checkCondition = new CheckCondition();

                                if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                                {

                                    //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                                    scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(firedInfo =>
                                                                   firedInfo.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                                    //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                    if (scheduleJobFiredInfoEntity != null)
                                    {
                                        // The guard is given this row's weekday. A fired row
                                        // without LastTriggeredDateTime makes .Value throw, which
                                        // ends the weekly pass through the outer catch.
                                        if (!checkCondition.IsJobExecutedThisWeek(presentDateTime, scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value, item.DayInTheWeek))
                                        {
                                            // CheckIfWeeklyJobShouldExecute receives only the
                                            // weekday and run time, not presentDateTime.
                                            // JobStartDate plays no part in any weekly check.
                                            isRun |= checkCondition.CheckIfWeeklyJobShouldExecute(item.DayInTheWeek, scheduleJobTriggerInfo.JobRunTime);
                                        }
                                    }
                                    else
                                    {
                                        if (checkCondition.CheckIfWeeklyJobShouldExecute(item.DayInTheWeek, scheduleJobTriggerInfo.JobRunTime))
                                        {
                                            // Without a fired row of its own, any matching detail
                                            // row launches the job, with no prior-run guard.
                                            isRun = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (checkCondition.CheckIfWeeklyJobShouldExecute(item.DayInTheWeek, scheduleJobTriggerInfo.JobRunTime))
                                    {
                                        isRun = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logger.Debug("listScheduleJobTriggerDetailEntity is null or count is zero.");
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listWeeklyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteWeeklyJobs", ex);
            }

            Logger.Debug("ExecuteWeeklyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region ExecuteYearlyJobs Method

        /// <summary>
        /// This method checks where there are any jobs to be executed on every year and triggers the jobs which having matching criteria.
        /// </summary>
        private void ExecuteYearlyJobs(List<MScheduleJobListEntity> listMScheduleJobListEntity)
        {
            // Same per-thread culture setting as the other category passes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Logger.Debug("ExecuteYearlyJobs method is started at " + System.DateTime.Now.ToString());

            try
            {
                // Read once, so every yearly trigger and detail row is checked against the same
                // instant.
                DateTime presentDateTime = System.DateTime.Now;
                List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity = null;
                List<ScheduleJobTriggerInfoEntity> listYearlyScheduleJobTriggerInfo = GetScheduleJobTriggerInfo(ScheduleJobType.Y, out listScheduleJobFiredInfoEntity);

                if (listYearlyScheduleJobTriggerInfo != null && listYearlyScheduleJobTriggerInfo.Count > 0)
                {
                    foreach (ScheduleJobTriggerInfoEntity scheduleJobTriggerInfo in listYearlyScheduleJobTriggerInfo)
                    {
                        bool isRun = false;

                        List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = GetScheduleJobTriggerDetail(scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                        // A null detail list becomes an empty one. The loop is then skipped and
                        // isRun stays false, and, unlike the other detail-driven categories, no
                        // missing-rows message is logged.
                        foreach (ScheduleJobTriggerDetailEntity item in listScheduleJobTriggerDetailEntity ?? new List<ScheduleJobTriggerDetailEntity>())
                        {
                            CheckCondition checkCondition = new CheckCondition();

                            if (listScheduleJobFiredInfoEntity != null && listScheduleJobFiredInfoEntity.Count > 0)
                            {

                                //Comparing data from ScheduleJobTriggerInfo and ScheduleJobFiredInfo from the data fetched and fills ScheduleJobFiredInfoEntity for the particular jobTriggerInfoId.
                                scheduleJobFiredInfoEntity = listScheduleJobFiredInfoEntity.FirstOrDefault(firedInfo =>
                                                                 firedInfo.ScheduleJobTriggerInfoId == scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);

                                //Checks if the job should be executed and if date/time is same date/time of jobtriggerinfo
                                if (scheduleJobFiredInfoEntity != null)
                                {
                                    // The guard receives the last triggered time and this row's
                                    // month, but not presentDateTime. A fired row without
                                    // LastTriggeredDateTime makes .Value throw, which ends the
                                    // pass.
                                    if (!checkCondition.IsJobExecutedThisYear(scheduleJobFiredInfoEntity.LastTriggeredDateTime.Value, item.MonthInTheYear))
                                    {
                                        // Month, day and run time all come into the due check. Any
                                        // matching row is enough to launch the job once.
                                        isRun |= checkCondition.CheckIfYearlyJobsToBeExecuted(presentDateTime, item.MonthInTheYear, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime);
                                    }
                                }
                                else
                                {
                                    // Without a fired row of its own, the due check alone decides,
                                    // with no prior-run guard.
                                    if (checkCondition.CheckIfYearlyJobsToBeExecuted(presentDateTime, item.MonthInTheYear, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime))
                                    {
                                        isRun = true;
                                    }
                                }
                            }
                            else
                            {
                                if (checkCondition.CheckIfYearlyJobsToBeExecuted(presentDateTime, item.MonthInTheYear, item.DayInTheMonth, scheduleJobTriggerInfo.JobRunTime))
                                {
                                    isRun = true;
                                }
                            }
                        }

                        if (isRun)
                        {
                            ExecuteJob(listMScheduleJobListEntity, scheduleJobTriggerInfo);
                        }
                        else
                        {
                            Logger.DebugFormat("The job with scheduleJobTriggerInfoId as {0} need not be executed.", scheduleJobTriggerInfo.ScheduleJobTriggerInfoId);
                        }
                    }
                }
                else
                {
                    Logger.Debug("listYearlyScheduleJobTriggerInfo is null or count is zero.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at ExecuteYearlyJobs", ex);
            }

            Logger.Debug("ExecuteYearlyJobs method is completed at " + System.DateTime.Now.ToString());
        }

        #endregion

        #region GetScheduleJobTriggerDetail Method

        /// <summary>
        /// This method returns the collection of ScheduleJobTriggerDetailEntity by calling the Data Tier method.
        /// </summary>
        private List<ScheduleJobTriggerDetailEntity> GetScheduleJobTriggerDetail(string scheduleJobTriggerInfoId)
        {
            // Stays null when the lookup throws. The error is logged here, and the callers treat
            // null the same as an empty detail list, so the trigger is skipped.
            List<ScheduleJobTriggerDetailEntity> scheduleJobTriggerDetailEntityList = null;

            try
            {
                ScheduleJobController scheduleJobController = new ScheduleJobController();

                if (scheduleJobController != null)
                {
                    scheduleJobTriggerDetailEntityList = scheduleJobController.GetScheduleJobTriggerDetail(scheduleJobTriggerInfoId);
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at GetScheduleJobTriggerDetail", ex);
            }

            return scheduleJobTriggerDetailEntityList;
        }

        #endregion

        #region GetScheduleJobTriggerInfo Method

        /// <summary>
        /// This method returns the collection of ScheduleJobTriggerInfoEntity by calling the Data Tier method.
        /// </summary>
        private List<ScheduleJobTriggerInfoEntity> GetScheduleJobTriggerInfo(ScheduleJobType scheduleJobType, out List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity)
        {
            // Both lists start null, so a failed lookup gives the caller a null trigger list, and
            // that category pass runs nothing.
            List<ScheduleJobTriggerInfoEntity> scheduleJobTriggerInfoEntityList = null;
            List<ScheduleJobFiredInfoEntity> scheduleJobFiredInfoEntityList = null;

            try
            {
                ScheduleJobController scheduleJobController = new ScheduleJobController();

                if (scheduleJobController != null)
                {
                    // The type goes to the data tier as its ToString() text. Triggers and fired
                    // rows for that type come back from this one call.
                    scheduleJobTriggerInfoEntityList = scheduleJobController.GetListScheduleJobTriggerInfoAndFiredInfoByJobType(scheduleJobType.ToString(), out scheduleJobFiredInfoEntityList);
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at GetScheduleJobTriggerInfo", ex);
            }

            // If the call threw, the fired list holds whatever the callee had assigned to the out
            // argument before throwing, or null if it assigned nothing.
            listScheduleJobFiredInfoEntity = scheduleJobFiredInfoEntityList;
            return scheduleJobTriggerInfoEntityList;
        }

        #endregion

        #region CheckSchedulerStatus Method

        /// <summary>
        /// This method returns the Scheduler status
        /// </summary>
        private bool CheckSchedulerStatus()
        {
            Logger.Debug("Checking SchedulerStatus");
            // Starts false, so any path that does not reach the "Y" comparison reports the
            // scheduler as disabled.
            bool schedulerStatus = false;
            try
            {
                
                ScheduleJobController scheduleJobController = new ScheduleJobController();
                if (scheduleJobController != null)
                {
                    // An exact, case-sensitive string comparison, so a value such as "y" or "Y "
                    // disables scheduling.
                    if (scheduleJobController.GetSchedulerStatus() == "Y")
                    {
                        schedulerStatus = true;
                    }
                    else
                    {
                        Logger.Debug("Scheduler is disabled Please check the Status in System Parameter");
                        schedulerStatus = false;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error encountered at CheckSchedulerStatus", ex);
            }
            // Still false after a logged exception, so a failed status lookup skips the whole
            // scheduled pass instead of throwing to the caller.
            return schedulerStatus;
        }

        #endregion
        #endregion
    }
}
