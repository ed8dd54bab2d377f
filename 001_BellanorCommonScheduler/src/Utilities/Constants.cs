/*
 * Holds the configuration keys, stored procedure names, audit user name, connection name key and
 * event id that the scheduler code refers to.
 */
namespace Bellanor.Common.Scheduler.Utilities
{
    internal static class Constants
    {
        /// <summary>
        /// ConfigLogger reads the log4net config file path from this appSettings key.
        /// </summary>
        public const string AppSettingLog4NetFilePathKey = "Scheduler_LogConfigFilePath";

        public const string AppSettingScheduledJobServiceIntervalKey = "ScheduledJobServiceInterval";

        public const string AppSettingRandomJobServiceIntervalKey = "RandomJobServiceInterval";

        /// <summary>
        /// The constant names and their values differ here: this List constant holds a procedure
        /// name without "List".
        /// </summary>
        public const string StoredProcedure_Schedule_Common_GetScheduleJobTriggerDetailList = "Schedule_Common_GetScheduleJobTriggerDetail";

        public const string StoredProcedure_Schedule_Common_SaveOrUpdateTriggerScheduleJobFiredInfo = "Schedule_Common_SaveOrUpdateTriggerScheduleJobFiredInfo";

        public const string StoredProcedure_Schedule_Common_GetMScheduleJobList = "Schedule_Common_GetMScheduleJobList";

        public const string StoredProcedure_Schedule_Common_GetScheduleJobTriggerInfoAndFiredInfoList = "Schedule_Common_GetScheduleJobTriggerInfoAndFiredInfoList";

        public const string LastModifiedBy = "System";

        public const string ConnectionStringKeyIELS = "IELS";

        public const int ScheduleJob_OnErrorServiceEventId = 50103;

        
    }
}
