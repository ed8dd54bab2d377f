/*
 * Plain data holders for the scheduler: a job list row, a trigger tying a job code to a start
 * date, run and stop times and a frequency, the last triggered, started, success and failure times
 * of a trigger, trigger detail days and months, and random run status rows. The fired info, random
 * run and job context types carry the same ScheduleJobTriggerInfoId as the trigger, and the
 * trigger and the job list share ScheduleJobCode. Only the trigger entity uses the enums; the
 * other types keep ObsInd as a string.
 */
using System;

namespace Bellanor.Common.Schedule.Entities
{
    /// <summary>
    /// Schedule job types; each name is the JobType code stored with a trigger.
    /// </summary>
    public enum ScheduleJobType
    {
        /// <summary>
        /// Because the member names are the stored codes, renaming a member changes which stored
        /// code it stands for.
        /// </summary>
        M, S, H, D, T, W, F, MO, QU, Y
    }

    /// <summary>
    /// Stored ObsInd values: "N" for a live row, "Y" for a removed one.
    /// </summary>
    public enum YesNo
    {
        /// <summary>
        /// As with ScheduleJobType, the names themselves are the stored values.
        /// </summary>
        Y, N
    }

    /// <summary>
    /// Passed to a job's Execute method when its trigger fires.
    /// </summary>
    public class ScheduleJobContext
    {
        public string ScheduleJobTriggerInfoId { get; set; }
    }

    public class MScheduleJobListEntity
    {
        public string ScheduleJobCode { get; set; }
        public string JobName { get; set; }
        public string JobGroup { get; set; }
        public string JobClassName { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }

    public class ScheduleJobTriggerInfoEntity
    {
        public string ScheduleJobTriggerInfoId { get; set; }
        public string ScheduleJobCode { get; set; }
        public ScheduleJobType JobType { get; set; }
        /// <summary>
        /// Not nullable, unlike the other dates here, so an unset start date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime JobStartDate { get; set; }
        public string JobRunTime { get; set; }
        public string JobStopTime { get; set; }
        /// <summary>
        /// A plain int, so an unset frequency reads as 0.
        /// </summary>
        public int JobFrequency { get; set; }
        public YesNo ObsInd { get; set; }
    }

    public class ScheduleJobFiredInfoEntity
    {
        public string ScheduleJobFiredInfoId { get; set; }
        public string ScheduleJobTriggerInfoId { get; set; }
        public DateTime? LastTriggeredDateTime { get; set; }
        public DateTime? LastStartedDateTime { get; set; }
        public DateTime? LastSuccessDateTime { get; set; }
        public DateTime? LastFailureDateTime { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }

    public class ScheduleJobTriggerDetailEntity
    {
        public string ScheduleJobTriggerDetailId { get; set; }
        /// <summary>
        /// Each part is nullable, so a detail row can set just the day, weekday or month parts its
        /// trigger needs.
        /// </summary>
        public int? DayInTheMonth { get; set; }
        public string DayInTheWeek { get; set; }
        public int? MonthInTheYear { get; set; }
    }

    public class RandomJobTriggerInfoEntity
    {
        public string RandomJobTriggerInfoId { get; set; }
        public string ScheduleJobTriggerInfoId { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
        public DateTime? CompletionDateTime { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDateTime { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
