/*
 * Starts two repeating timers whose intervals come from app settings, and hands each tick to
 * SchedulerManager. Scheduled-job ticks go through a new ScheduledJobAspService instance, whose
 * ScheduledJobTimerElapsed logs and swallows any failure. Random-job ticks call ExecuteRandomJobs
 * directly. Start must run before any tick, because it configures log4net and hooks the AppDomain
 * handler before either timer starts.
 */
using System;
using System.Timers;
using log4net;
using Bellanor.Common.Scheduler.Business;
using Bellanor.Common.Scheduler.Utilities;

namespace Bellanor.Common.Scheduler
{
    /// <summary>
    /// ScheduledJobAspService
    /// </summary>
    public class ScheduledJobAspService
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ScheduledJobAspService));

        private static Timer scheduledJobTimer;

        private static Timer randomJobTimer;

        /// <summary>
        /// Configures log4net and starts the schedule job and random job timers (intervals in milliseconds).
        /// </summary>
        public static void Start()
        {
            ConfigLogger.Log4NetConfigurator();
            // The handler is hooked after log4net is configured, so what it logs goes through the
            // configured appenders.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            // The setting is parsed with double.Parse as milliseconds, so "60000" gives a tick
            // every minute. A missing or non-numeric value makes Start throw before this timer
            // exists. A tick can begin while the previous run is still executing.
            scheduledJobTimer = new Timer(double.Parse(Utility.GetStringFromObject(Utility.GetConfigValueFromAppSettingsAsString(Constants.AppSettingScheduledJobServiceIntervalKey))));
            scheduledJobTimer.Elapsed += (sender, e) => new ScheduledJobAspService().ScheduledJobTimerElapsed();
            scheduledJobTimer.Start();

            randomJobTimer = new Timer(double.Parse(Utility.GetStringFromObject(Utility.GetConfigValueFromAppSettingsAsString(Constants.AppSettingRandomJobServiceIntervalKey))));
            // Unlike the scheduled path, this lambda has no try/catch of its own around the
            // manager call.
            randomJobTimer.Elapsed += (sender, e) => new SchedulerManager().ExecuteRandomJobs();
            randomJobTimer.Start();
        }

        /// <summary>
        /// OnUnhandledException
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        public static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The cast expects ExceptionObject to be an Exception. Any other object throws
                // InvalidCastException here, which the catch below logs with its own message
                // instead.
                Exception ex = (Exception)e.ExceptionObject;
                logger.Error("--------------- Unhandled Exception Occurred at ScheduledJobTimerElapsed ---------------", ex);
            }
            catch (Exception ex)
            {
                logger.Error("Error at OnUnhandledException at ScheduledJobTimerElapsed.", ex);
            }
        }

        /// <summary>
        /// Call Schedule Job Manager to excute Schedule Job
        /// ScheduledJobTimerElapsed
        /// </summary>
        public void ScheduledJobTimerElapsed()
        {
            ISchedulerManager schedulerManager;

            try
            {
                #region Schedule Job Execution

                logger.Info("ScheduledJobTimerElapsed will be called");
                schedulerManager = new SchedulerManager();
                // Any exception from the manager is logged below and not rethrown, so the timer
                // keeps firing on later ticks.
                schedulerManager.ExecuteScheduleJobs();
                logger.Info("ScheduledJobTimerElapsed is called");
                #endregion
            }
            catch (Exception ex)
            {
                logger.Error("Error at ScheduledJobTimerElapsed.", ex);
            }
            finally
            {
            }

        }
    }
}
