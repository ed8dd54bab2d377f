/*
 * Maps the ScheduleJobTriggerInfo and MScheduleJobList tables for LINQ to SQL. A trigger reaches
 * its job list row through ScheduleJobCode and its random run rows through
 * ScheduleJobTriggerInfoId. JobType and ObsInd are kept here as raw strings.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Bellanor.Common.Scheduler.Service
{
    [Table(Name = "ScheduleJobTriggerInfo")]
    public class ScheduleJobTriggerInfo
    {
        /// <summary>
        /// Created at declaration so the getter never returns null. The setter uses Assign, which
        /// replaces the contents and keeps the same set instance that LINQ to SQL tracks through
        /// Storage.
        /// </summary>
        private EntitySet<RandomJobTriggerInfo> _RandomJobTriggerInfos = new EntitySet<RandomJobTriggerInfo>();

        /// <summary>
        /// Its Entity stays null until the related row is loaded or assigned.
        /// </summary>
        private EntityRef<MScheduleJobList> _MScheduleJobList;

        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public string ScheduleJobTriggerInfoId { get; set; }

        [Column(CanBeNull = false)]
        public string ScheduleJobCode { get; set; }

        [Column(CanBeNull = false)]
        public string JobType { get; set; }

        [Column]
        public DateTime JobStartDate { get; set; }

        [Column]
        public string JobRunTime { get; set; }

        [Column]
        public string JobStopTime { get; set; }

        /// <summary>
        /// A nullable field so that a NULL column still loads. JobFrequency has no setter, so only
        /// this mapping writes the value.
        /// </summary>
        [Column(Name = "JobFrequency")]
        private int? _JobFrequency;

        public int JobFrequency
        {
            // A NULL frequency reads as 0.
            get { return _JobFrequency ?? 0; }
        }

        [Column(CanBeNull = false)]
        public string ObsInd { get; set; }

        [Association(Name = "ScheduleJobTriggerInfo_RandomJobTriggerInfo", Storage = "_RandomJobTriggerInfos", ThisKey = "ScheduleJobTriggerInfoId", OtherKey = "ScheduleJobTriggerInfoId")]
        public EntitySet<RandomJobTriggerInfo> RandomJobTriggerInfos
        {
            get { return _RandomJobTriggerInfos; }
            set { _RandomJobTriggerInfos.Assign(value); }
        }

        /// <summary>
        /// IsForeignKey marks this row as the side that holds ScheduleJobCode pointing at the job
        /// list row.
        /// </summary>
        [Association(Name = "MScheduleJobList_ScheduleJobTriggerInfo", Storage = "_MScheduleJobList", ThisKey = "ScheduleJobCode", OtherKey = "ScheduleJobCode", IsForeignKey = true)]
        public MScheduleJobList MScheduleJobList
        {
            get { return _MScheduleJobList.Entity; }
            set { _MScheduleJobList.Entity = value; }
        }
    }

    [Table(Name = "MScheduleJobList")]
    public class MScheduleJobList
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public string ScheduleJobCode { get; set; }

        [Column]
        public string JobName { get; set; }

        [Column]
        public string JobGroup { get; set; }

        [Column]
        public string JobClassName { get; set; }

        [Column]
        public string Description { get; set; }

        [Column]
        public string ObsInd { get; set; }

        [Column]
        public string LastModifiedBy { get; set; }

        [Column]
        public DateTime LastModifiedDate { get; set; }
    }
}
