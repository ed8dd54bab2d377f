/*
 * Reads job definitions, trigger info with fired info, and trigger details through stored
 * procedures, mapping DataSet rows into entity objects. It also saves fired info inside a
 * transaction. Each method gets its own data access layer from DataAccessFactory, using the "IELS"
 * connection string checked by the constructor. The read methods log and rethrow failures, and
 * return null rather than an empty list when there are no rows. The write method rolls back, logs
 * and returns false instead of throwing. GetSchedulerStatus returns a constant without touching
 * the database.
 */
using System;
using System.Collections.Generic;
using log4net;
using Bellanor.Common.Schedule.Entities;
using Bellanor.Common.Scheduler.Utilities;
using Bellanor.Common.DataAccess;
using System.Data;

namespace Bellanor.Common.Scheduler.Service
{
    /// <summary>
    /// ScheduleJobController
    /// </summary>
    internal class ScheduleJobController
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(typeof(ScheduleJobController));
        private string connectionString = null;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes the storage used to create connection to database.
        /// </summary>
        public ScheduleJobController()
        {
            // The constructor rejects a missing or empty "IELS" connection string, so every method
            // below can assume one is set.
            connectionString = Utility.GetConnectionStringBasedOnConnectionName("IELS");
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString should not be null.");
            }
        }
        #endregion Constructor

        /// <summary>
        /// Get all M Schedule Job List
        /// </summary>
        /// <returns>List of MScheduleJobListEntity</returns>
        public List<MScheduleJobListEntity> GetAllMScheduleJobList()
        {
            List<MScheduleJobListEntity> listScheduleJobList = null;
            MScheduleJobListEntity objMScheduleJobListEntity;
            // The data access layer is created outside the try block, so a factory failure here
            // reaches the caller without being logged.
            BaseDataAccess dataAccessLayer = DataAccessFactory.GetDataAccessLayer(DataProviderType.MSSQL, connectionString);

            try
            {
                // The procedure takes no parameters. Only the first table of its result is read.
                DataSet resultSet = dataAccessLayer.ExecuteDataSet("Schedule_Common_GetMScheduleJobList", CommandType.StoredProcedure);

                // A non-null DataSet with no tables would throw when Tables[0] is read. The catch
                // logs that and rethrows. With zero rows, the method returns null.
                if (resultSet != null && resultSet.Tables[0].Rows.Count > 0)
                {
                    if (listScheduleJobList == null) listScheduleJobList = new List<MScheduleJobListEntity>();

                    foreach (DataRow item in resultSet.Tables[0].Rows)
                    {
                        objMScheduleJobListEntity = new MScheduleJobListEntity();
                        objMScheduleJobListEntity.CreatedBy = Utility.GetStringFromObject(item["CreatedBy"]);
                        // The date helper's result is unwrapped with Value. A row where the helper
                        // yields no date throws here, which fails the whole call rather than
                        // skipping the row.
                        objMScheduleJobListEntity.CreatedDateTime = Utility.GetDateTimeFromObject(item["CreatedDateTime"]).Value;
                        objMScheduleJobListEntity.Description = Utility.GetStringFromObject(item["Description"]);
                        objMScheduleJobListEntity.JobClassName = Utility.GetStringFromObject(item["JobClassName"]);
                        objMScheduleJobListEntity.JobGroup = Utility.GetStringFromObject(item["JobGroup"]);
                        objMScheduleJobListEntity.JobName = Utility.GetStringFromObject(item["JobName"]);
                        objMScheduleJobListEntity.LastModifiedBy = Utility.GetStringFromObject(item["LastModifiedBy"]);
                        objMScheduleJobListEntity.LastModifiedDate = Utility.GetDateTimeFromObject(item["LastModifiedDate"]).Value;
                        objMScheduleJobListEntity.ScheduleJobCode = Utility.GetStringFromObject(item["ScheduleJobCode"]);
                        listScheduleJobList.Add(objMScheduleJobListEntity);
                    }
                }
            }
            catch (Exception exception)
            {
                ScheduleJobController.logger.Error("Error encountered at GetAllMScheduleJobList", exception);
                throw;
            }

            return listScheduleJobList;
        }

        /// <summary>
        /// Get List of ScheduleJobTrigger And Fired Info entity by job type.
        /// </summary>
        /// <param name="jobType">ScheduleJobType job type</param>
        /// <returns>List of ScheduleJobTriggerInfoEntity</returns>
        public List<ScheduleJobTriggerInfoEntity> GetListScheduleJobTriggerInfoAndFiredInfoByJobType(
            String jobType, out List<ScheduleJobFiredInfoEntity> listScheduleJobFiredInfoEntity)
        {
            // This check sits outside the try block, so an empty jobType throws without being
            // logged.
            if (string.IsNullOrEmpty(jobType))
            {
                throw new ArgumentNullException("jobType should not be null.");
            }

            List<ScheduleJobTriggerInfoEntity> listScheduleJobTriggerInfoEntity = null;
            List<ScheduleJobFiredInfoEntity> scheduleJobFiredInfoEntityList = null;

            try
            {
                BaseDataAccess dataAccessLayer = DataAccessFactory.GetDataAccessLayer(DataProviderType.MSSQL, connectionString);

                #region Parameter Declaration

                // @JobType is the only parameter. The procedure filters triggers by this text.
                IDataParameter parameterjobType = new System.Data.SqlClient.SqlParameter("@JobType", jobType);
                IDataParameter[] parameters = { parameterjobType, };


                #endregion

                // The procedure must return two result sets: table 0 holds trigger rows and table
                // 1 holds fired-info rows. Both are read by index below.
                DataSet resultSet = dataAccessLayer.ExecuteDataSet("Schedule_Common_GetScheduleJobTriggerInfoAndFiredInfoList", CommandType.StoredProcedure, parameters);

                if (resultSet != null)
                {
                    #region ScheduleJobTriggerInfoEntity

                    // Each table is mapped on its own. The return value, the out list, or both can
                    // be null when the matching table is empty.
                    if (resultSet.Tables[0].Rows.Count > 0)
                    {
                        if (listScheduleJobTriggerInfoEntity == null) listScheduleJobTriggerInfoEntity = new List<ScheduleJobTriggerInfoEntity>();

                        foreach (DataRow item in resultSet.Tables[0].Rows)
                        {
                            ScheduleJobTriggerInfoEntity objScheduleJobTriggerInfoEntity = new ScheduleJobTriggerInfoEntity();
                            objScheduleJobTriggerInfoEntity.ScheduleJobTriggerInfoId = Utility.GetStringFromObject(item["ScheduleJobTriggerInfoId"]);
                            objScheduleJobTriggerInfoEntity.ScheduleJobCode = Utility.GetStringFromObject(item["ScheduleJobCode"]);
                            // The JobType text must parse as a ScheduleJobType member, or
                            // Enum.Parse throws. That is caught, logged and rethrown.
                            objScheduleJobTriggerInfoEntity.JobType = (ScheduleJobType)Enum.Parse(typeof(ScheduleJobType), Utility.GetStringFromObject(item["JobType"]));
                            objScheduleJobTriggerInfoEntity.JobStartDate = Utility.GetDateTimeFromObject(item["JobStartDate"]).Value;
                            // Removing colons turns "08:30" into "0830" and "08:30:00" into
                            // "083000". The result's length depends on the stored format.
                            objScheduleJobTriggerInfoEntity.JobRunTime = Utility.GetStringFromObject(item["JobRunTime"]).Replace(":", "");
                            // The stop time gets the same colon stripping, so run and stop times
                            // share one format.
                            objScheduleJobTriggerInfoEntity.JobStopTime = Utility.GetStringFromObject(item["JobStopTime"]).Replace(":", "");
                            objScheduleJobTriggerInfoEntity.JobFrequency = Utility.GetIntFromObject(item["JobFrequency"]);
                            listScheduleJobTriggerInfoEntity.Add(objScheduleJobTriggerInfoEntity);
                        }
                    }

                    #endregion

                    #region ScheduleJobFiredInfoEntity

                    if (resultSet.Tables[1].Rows.Count > 0)
                    {
                        if (scheduleJobFiredInfoEntityList == null) scheduleJobFiredInfoEntityList = new List<ScheduleJobFiredInfoEntity>();

                        foreach (DataRow item in resultSet.Tables[1].Rows)
                        {
                            ScheduleJobFiredInfoEntity objScheduleJobFiredInfoEntity = new ScheduleJobFiredInfoEntity();
                            objScheduleJobFiredInfoEntity.ScheduleJobFiredInfoId = Utility.GetStringFromObject(item["ScheduleJobFiredInfoId"]);
                            objScheduleJobFiredInfoEntity.ScheduleJobTriggerInfoId = Utility.GetStringFromObject(item["ScheduleJobTriggerInfoId"]);
                            // The four fired-info dates are assigned without Value. When the
                            // helper yields no date, the entity simply has no date instead of the
                            // row failing.
                            objScheduleJobFiredInfoEntity.LastTriggeredDateTime = Utility.GetDateTimeFromObject(item["LastTriggeredDateTime"]);
                            objScheduleJobFiredInfoEntity.LastStartedDateTime = Utility.GetDateTimeFromObject(item["LastStartedDateTime"]);
                            objScheduleJobFiredInfoEntity.LastSuccessDateTime = Utility.GetDateTimeFromObject(item["LastSuccessDateTime"]);
                            objScheduleJobFiredInfoEntity.LastFailureDateTime = Utility.GetDateTimeFromObject(item["LastFailureDateTime"]);
                            scheduleJobFiredInfoEntityList.Add(objScheduleJobFiredInfoEntity);
                        }
                    }

                    #endregion
                }
            }
            catch (Exception exception)
            {
                ScheduleJobController.logger.Error("Error encountered at GetListScheduleJobTriggerInfoAndFiredInfoByJobType", exception);
                throw;
            }

            // The out list is assigned only on normal return. When an exception is rethrown above,
            // the caller receives neither list.
            listScheduleJobFiredInfoEntity = scheduleJobFiredInfoEntityList;
            return listScheduleJobTriggerInfoEntity;
        }

        /// <summary>
        /// Get List of ScheduleJobTriggerDetailEntity by scheduleJobTriggerInfoId.
        /// </summary>
        /// <param name="scheduleJobTriggerInfoId">scheduleJobTriggerInfoId scheduleJobTriggerInfoId</param>
        /// <returns>List of ScheduleJobTriggerDetailEntity</returns>
        public List<ScheduleJobTriggerDetailEntity> GetScheduleJobTriggerDetail(String scheduleJobTriggerInfoId)
        {
            List<ScheduleJobTriggerDetailEntity> listScheduleJobTriggerDetailEntity = null;

            BaseDataAccess dataAccessLayer = DataAccessFactory.GetDataAccessLayer(DataProviderType.MSSQL, connectionString);

            try
            {
                #region Parameter Declaration

                // The trigger info id is passed unchecked. A null id still reaches the procedure
                // call.
                System.Data.SqlClient.SqlParameter[] parameters = {
                                                                      new System.Data.SqlClient.SqlParameter("@ScheduleJobTriggerInfoId", scheduleJobTriggerInfoId)
                                                                  };
                #endregion

                DataSet resultSet = dataAccessLayer.ExecuteDataSet("Schedule_Common_GetScheduleJobTriggerDetail", CommandType.StoredProcedure, parameters);

                // Returns null when the DataSet is null or its first table has no rows.
                if (resultSet != null && resultSet.Tables[0].Rows.Count > 0)
                {
                    if (listScheduleJobTriggerDetailEntity == null) listScheduleJobTriggerDetailEntity = new List<ScheduleJobTriggerDetailEntity>();

                    foreach (DataRow item in resultSet.Tables[0].Rows)
                    {
                        ScheduleJobTriggerDetailEntity objScheduleJobTriggerDetailEntity = new ScheduleJobTriggerDetailEntity();
                        // DayInTheMonth, DayInTheWeek and MonthInTheYear are copied as the helpers
                        // convert them. No range check is made here.
                        objScheduleJobTriggerDetailEntity.DayInTheMonth = Utility.GetIntFromObject(item["DayInTheMonth"]);
                        objScheduleJobTriggerDetailEntity.DayInTheWeek = Utility.GetStringFromObject(item["DayInTheWeek"]);
                        objScheduleJobTriggerDetailEntity.MonthInTheYear = Utility.GetIntFromObject(item["MonthInTheYear"]);
                        objScheduleJobTriggerDetailEntity.ScheduleJobTriggerDetailId = Utility.GetStringFromObject(item["ScheduleJobTriggerDetailId"]);
                        listScheduleJobTriggerDetailEntity.Add(objScheduleJobTriggerDetailEntity);
                    }
                }
            }
            catch (Exception exception)
            {
                ScheduleJobController.logger.Error("Error encountered at GetScheduleJobTriggerDetail", exception);
                throw;
            }

            return listScheduleJobTriggerDetailEntity;
        }

        /// <summary>
        /// Insert Or Update Schedule Job Fired Info
        /// </summary>
        /// <param name="scheduleJobFiredInfoEntity">object ScheduleJobFiredInfoEntity</param>
        /// <returns>Boleen value inserted or not</returns>
        public bool InsertOrUpdateScheduleJobFiredInfo(ScheduleJobFiredInfoEntity scheduleJobFiredInfoEntity)
        {
            // The result starts false and becomes true only after the commit succeeds.
            bool bInsertUpdated = false;
            BaseDataAccess dataAccessLayer = DataAccessFactory.GetDataAccessLayer(DataProviderType.MSSQL, connectionString);

            try
            {
                #region Parameter Declaration

                // All eight entity values are passed as they are. The procedure decides whether to
                // insert or update, presumably by ScheduleJobFiredInfoId.
                System.Data.SqlClient.SqlParameter[] parameters = {
                                                                      new System.Data.SqlClient.SqlParameter("@LastModifiedBy", scheduleJobFiredInfoEntity.LastModifiedBy),
                                                                      new System.Data.SqlClient.SqlParameter("@LastModifiedDate", scheduleJobFiredInfoEntity.LastModifiedDate),
                                                                      new System.Data.SqlClient.SqlParameter("@LastTriggeredDateTime", scheduleJobFiredInfoEntity.LastTriggeredDateTime),
                                                                      new System.Data.SqlClient.SqlParameter("@ScheduleJobFiredInfoId", scheduleJobFiredInfoEntity.ScheduleJobFiredInfoId),
                                                                      new System.Data.SqlClient.SqlParameter("@ScheduleJobTriggerInfoId", scheduleJobFiredInfoEntity.ScheduleJobTriggerInfoId),
                                                                      new System.Data.SqlClient.SqlParameter("@LastFailureDateTime", scheduleJobFiredInfoEntity.LastFailureDateTime),
                                                                      new System.Data.SqlClient.SqlParameter("@LastStartedDateTime", scheduleJobFiredInfoEntity.LastStartedDateTime),
                                                                      new System.Data.SqlClient.SqlParameter("@LastSuccessDateTime", scheduleJobFiredInfoEntity.LastSuccessDateTime)
                                                                  };
                #endregion

                // The begin and commit calls wrap the single procedure call, so a failure inside
                // it can be rolled back below.
                dataAccessLayer.BeginTransaction();
                dataAccessLayer.ExecuteQuery("Schedule_Common_SaveOrUpdateTriggerScheduleJobFiredInfo", CommandType.StoredProcedure, parameters);
                dataAccessLayer.CommitTransaction();

                bInsertUpdated = true;
            }
            catch (Exception exception)
            {
                // The rollback runs before logging. The exception is not rethrown, so callers
                // learn of the failure only from the false return value.
                dataAccessLayer.RollbackTransaction();
                ScheduleJobController.logger.Error("Error encountered at InsertOrUpdateScheduleJobFiredInfo", exception);
                bInsertUpdated = false;
            }

            return bInsertUpdated;
        }

        /// <summary>
        /// Get Scheduler Status
        /// </summary>
        /// <returns>Scheduler Status</returns>
        internal string GetSchedulerStatus()
        {
            // Always returns "Y", with no database or configuration lookup.
            return "Y";
        }
    }
}
