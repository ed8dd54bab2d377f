/*
 * Reads random-trigger rows whose status is "New" through a LINQ to SQL context, maps them to
 * entity objects, and marks rows Completed after use. GetAllNewRandomTriggerInfoEntity creates the
 * context and stores it in a field. UpdateRandomTriggerInfoAsCompleted submits through that same
 * context, so it needs that method to have run first on the same instance, and it only saves rows
 * the context tracks. GetRandomTriggerInfoDetails splits one loaded row into three entities using
 * the private overloads. Each of those overloads is chosen by the argument's type.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using log4net;
using SqlServerDialect;
using Bellanor.Common.Schedule.Entities;
using Bellanor.Common.Scheduler.Utilities;

namespace Bellanor.Common.Scheduler.Service
{
    /// <summary>
    /// RandomJobController
    /// </summary>
    internal class RandomJobController
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(RandomJobController));
        private string connectionString = null;
        /// <summary>
        /// Null until GetAllNewRandomTriggerInfoEntity runs. Each later call replaces it with a new
        /// context, so rows returned by an earlier call are no longer tracked by the context that
        /// SubmitChanges uses.
        /// </summary>
        private RandomTriggerInfoDataContext randomTriggerInfoDataContext = null;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes the storage used to create connection to database.
        /// </summary>
        public RandomJobController()
        {
            // The constructor fails with ArgumentNullException when the "IELS" connection string
            // is missing or empty, so no instance exists without one.
            connectionString = Utility.GetConnectionStringBasedOnConnectionName("IELS");
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString should not be null.");
            }
        }
        #endregion Constructor

        /// <summary>
        /// Get all new random trigger info entity
        /// </summary>
        /// <returns>List of RandomJobTriggerInfo</returns>
        public List<RandomJobTriggerInfo> GetAllNewRandomTriggerInfoEntity()
        {
            try
            {
                // The context stays open so the rows read here can be saved after their jobs run.
                DataLoadOptions dataLoadOptions = new DataLoadOptions();
                // These two LoadWith calls chain the trigger and then its job list into the same
                // query. This lets the mapping below walk
                // randomTriggerInfo.ScheduleJobTriggerInfo.MScheduleJobList without extra queries.
                // LINQ to SQL only accepts LoadOptions before the context runs its first query,
                // which is why they are set here, right after the context is created.
                dataLoadOptions.LoadWith<RandomJobTriggerInfo>(item => item.ScheduleJobTriggerInfo);
                dataLoadOptions.LoadWith<ScheduleJobTriggerInfo>(item => item.MScheduleJobList);
                randomTriggerInfoDataContext = new RandomTriggerInfoDataContext(new SqlServerDialectConnection(connectionString));
                randomTriggerInfoDataContext.LoadOptions = dataLoadOptions;
                // ToList runs the query at once with an exact match on "New". It returns an empty
                // list, not null, when no rows match.
                return randomTriggerInfoDataContext.RandomJobTriggerInfos.Where(item => item.Status == "New").ToList();
            }
            catch (Exception exception)
            {
                // The error is logged and then rethrown with its original stack, so the caller
                // still sees the failure.
                RandomJobController.Logger.Error("Error encountered at GetAllRandomTriggerInfoEntity", exception);
                throw;
            }
        }

        /// <summary>
        /// This method is to return the random trigger information details
        /// </summary>
        /// <param name="randomTriggerInfo">RandomJobTriggerInfo object</param>
        /// <param name="mScheduleJobListEntity">mScheduleJobListEntity object</param>
        /// <param name="scheduleJobTriggerInfoEntity">ScheduleJobTriggerInfoEntity object</param>
        internal RandomJobTriggerInfoEntity GetRandomTriggerInfoDetails(RandomJobTriggerInfo randomTriggerInfo, out MScheduleJobListEntity mScheduleJobListEntity, out ScheduleJobTriggerInfoEntity scheduleJobTriggerInfoEntity)
        {
            // The navigation path is not checked for null. A row without a loaded trigger or job
            // list throws NullReferenceException here, before any entity is returned.
            mScheduleJobListEntity = MapFromLinqQueryTable(randomTriggerInfo.ScheduleJobTriggerInfo.MScheduleJobList);
            scheduleJobTriggerInfoEntity = MapFromLinqQueryTable(randomTriggerInfo.ScheduleJobTriggerInfo);
            return MapFromLinqQueryTable(randomTriggerInfo);
        }

        /// <summary>
        /// Marks a random trigger info row as completed once its job is started
        /// </summary>
        /// <param name="randomTriggerInfo">RandomJobTriggerInfo object read by GetAllNewRandomTriggerInfoEntity</param>
        internal void UpdateRandomTriggerInfoAsCompleted(RandomJobTriggerInfo randomTriggerInfo)
        {
            // Status and both timestamps change only in memory until the SubmitChanges call below
            // writes them.
            randomTriggerInfo.Status = "Completed";
            randomTriggerInfo.CompletionDateTime = DateTime.Now;
            randomTriggerInfo.LastModifiedBy = Constants.LastModifiedBy;
            randomTriggerInfo.LastModifiedDate = DateTime.Now;
            // SubmitChanges writes every pending change tracked by the stored context, not just
            // this row. It throws NullReferenceException if GetAllNewRandomTriggerInfoEntity never
            // ran on this instance.
            randomTriggerInfoDataContext.SubmitChanges();
        }

        #region private method

        /// <summary>
        /// Map ScheduleJobTriggerInfo from LinqDataTable to ScheduleJobTriggerInfoEntity
        /// </summary>
        /// <param name="scheduleJobTriggerInfo">ScheduleJobTriggerInfo object</param>
        private ScheduleJobTriggerInfoEntity MapFromLinqQueryTable(ScheduleJobTriggerInfo scheduleJobTriggerInfo)
        {
            var scheduleJobTriggerInfoEntity = new ScheduleJobTriggerInfoEntity();
            scheduleJobTriggerInfoEntity.JobFrequency = scheduleJobTriggerInfo.JobFrequency;
            scheduleJobTriggerInfoEntity.JobRunTime = scheduleJobTriggerInfo.JobRunTime;
            scheduleJobTriggerInfoEntity.JobStartDate = scheduleJobTriggerInfo.JobStartDate;
            scheduleJobTriggerInfoEntity.JobStopTime = scheduleJobTriggerInfo.JobStopTime;
            // Enum.Parse is case-sensitive and throws ArgumentException when the stored text is
            // not a ScheduleJobType member name or number. One bad row therefore fails the whole
            // detail call.
            scheduleJobTriggerInfoEntity.JobType = (ScheduleJobType)Enum.Parse(typeof(ScheduleJobType), scheduleJobTriggerInfo.JobType);
            // The same rule applies to ObsInd: its text must parse as a YesNo member.
            scheduleJobTriggerInfoEntity.ObsInd = (YesNo)Enum.Parse(typeof(YesNo), scheduleJobTriggerInfo.ObsInd);
            scheduleJobTriggerInfoEntity.ScheduleJobCode = scheduleJobTriggerInfo.ScheduleJobCode;
            scheduleJobTriggerInfoEntity.ScheduleJobTriggerInfoId = scheduleJobTriggerInfo.ScheduleJobTriggerInfoId;
            return scheduleJobTriggerInfoEntity;
        }

        /// <summary>
        /// Map MScheduleJobList from LinqDataTable to MScheduleJobListEntity
        /// </summary>
        /// <param name="mScheduleJobList">MScheduleJobList object</param>
        private MScheduleJobListEntity MapFromLinqQueryTable(MScheduleJobList mScheduleJobList)
        {
            // Eight fields are copied. CreatedBy and CreatedDateTime keep their default values on
            // the new entity.
            var scheduleMScheduleJobListEntity = new MScheduleJobListEntity();
            scheduleMScheduleJobListEntity.Description = mScheduleJobList.Description;
            scheduleMScheduleJobListEntity.JobClassName = mScheduleJobList.JobClassName;
            scheduleMScheduleJobListEntity.JobGroup = mScheduleJobList.JobGroup;
            scheduleMScheduleJobListEntity.JobName = mScheduleJobList.JobName;
            scheduleMScheduleJobListEntity.LastModifiedBy = mScheduleJobList.LastModifiedBy;
            scheduleMScheduleJobListEntity.LastModifiedDate = mScheduleJobList.LastModifiedDate;
            scheduleMScheduleJobListEntity.ObsInd = mScheduleJobList.ObsInd;
            scheduleMScheduleJobListEntity.ScheduleJobCode = mScheduleJobList.ScheduleJobCode;
            return scheduleMScheduleJobListEntity;
        }

        /// <summary>
        /// Map RandomJobTriggerInfo from LinqDataTable to RandomJobTriggerInfoEntity
        /// </summary>
        /// <param name="randomJobTriggerInfo">RandomJobTriggerInfo object</param>
        private RandomJobTriggerInfoEntity MapFromLinqQueryTable(RandomJobTriggerInfo randomJobTriggerInfo)
        {
            // CreatedBy and CreatedDateTime are not copied here. The list mapper below does copy
            // them.
            var scheduleRandomJobTriggerInfoEntity = new RandomJobTriggerInfoEntity();
            scheduleRandomJobTriggerInfoEntity.CompletionDateTime = randomJobTriggerInfo.CompletionDateTime;
            scheduleRandomJobTriggerInfoEntity.LastModifiedBy = randomJobTriggerInfo.LastModifiedBy;
            scheduleRandomJobTriggerInfoEntity.LastModifiedDate = randomJobTriggerInfo.LastModifiedDate;
            scheduleRandomJobTriggerInfoEntity.RandomJobTriggerInfoId = randomJobTriggerInfo.RandomJobTriggerInfoId;
            scheduleRandomJobTriggerInfoEntity.Remarks = randomJobTriggerInfo.Remarks;
            scheduleRandomJobTriggerInfoEntity.ScheduleJobTriggerInfoId = randomJobTriggerInfo.ScheduleJobTriggerInfoId;
            scheduleRandomJobTriggerInfoEntity.Status = randomJobTriggerInfo.Status;
            return scheduleRandomJobTriggerInfoEntity;
        }

        /// <summary>
        /// Map list of RandomJobTriggerInfo from LinqDataTable to list of RandomJobTriggerInfoEntity
        /// </summary>
        /// <param name="listRandomJobTriggerInfo">List of RandomJobTriggerInfo objects</param>
        private List<RandomJobTriggerInfoEntity> MapFromRandomJobTriggerInfoLinqQueryTable(List<RandomJobTriggerInfo> listRandomJobTriggerInfo)
        {
            List<RandomJobTriggerInfoEntity> list = null;
            // Returns null, not an empty list, when the input is null or has no items.
            if (listRandomJobTriggerInfo != null && listRandomJobTriggerInfo.Count > 0)
            {
                // ConvertAll builds a new list with one entity per row, in the same order. Each
                // entity also carries CreatedBy and CreatedDateTime.
                list = listRandomJobTriggerInfo.ConvertAll<RandomJobTriggerInfoEntity>(new Converter<RandomJobTriggerInfo, RandomJobTriggerInfoEntity>(delegate(RandomJobTriggerInfo x) { return new RandomJobTriggerInfoEntity { CompletionDateTime = x.CompletionDateTime, CreatedBy = x.CreatedBy, CreatedDateTime = x.CreatedDateTime, LastModifiedBy = x.LastModifiedBy, LastModifiedDate = x.LastModifiedDate, RandomJobTriggerInfoId = x.RandomJobTriggerInfoId, Remarks = x.Remarks, ScheduleJobTriggerInfoId = x.ScheduleJobTriggerInfoId, Status = x.Status }; }));
            }

            return list;
        }
        #endregion
    }
}
