-- Scheduler: master jobs, their triggers, trigger details, fired rows and random job requests,
-- with the stored procedures (as functions) that ScheduleJobController calls.
-- Run times are text, "HH:mm". ObsInd is "N" for a live row, "Y" for a removed one.

CREATE TABLE MScheduleJobList (
    ScheduleJobCode varchar(50) PRIMARY KEY,
    JobName varchar(200) NOT NULL,
    JobGroup varchar(200),
    JobClassName varchar(500) NOT NULL,
    Description varchar(500),
    ObsInd varchar(1) NOT NULL DEFAULT 'N',
    CreatedBy varchar(50) NOT NULL DEFAULT 'System',
    CreatedDateTime timestamp NOT NULL DEFAULT now(),
    LastModifiedBy varchar(50) NOT NULL DEFAULT 'System',
    LastModifiedDate timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ScheduleJobTriggerInfo (
    ScheduleJobTriggerInfoId varchar(50) PRIMARY KEY,
    ScheduleJobCode varchar(50) NOT NULL REFERENCES MScheduleJobList (ScheduleJobCode),
    JobType varchar(2) NOT NULL CHECK (JobType IN ('M', 'S', 'H', 'D', 'T', 'W', 'F', 'MO', 'QU', 'Y')),
    JobStartDate timestamp NOT NULL,
    JobRunTime varchar(5),
    JobStopTime varchar(5),
    JobFrequency integer,
    ObsInd varchar(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE ScheduleJobTriggerDetail (
    ScheduleJobTriggerDetailId varchar(50) PRIMARY KEY,
    ScheduleJobTriggerInfoId varchar(50) NOT NULL REFERENCES ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId),
    DayInTheMonth integer,
    DayInTheWeek varchar(10),
    MonthInTheYear integer
);

CREATE TABLE ScheduleJobFiredInfo (
    ScheduleJobFiredInfoId varchar(50) PRIMARY KEY,
    ScheduleJobTriggerInfoId varchar(50) NOT NULL REFERENCES ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId),
    LastTriggeredDateTime timestamp NOT NULL,
    LastStartedDateTime timestamp,
    LastSuccessDateTime timestamp,
    LastFailureDateTime timestamp,
    LastModifiedBy varchar(50) NOT NULL,
    LastModifiedDate timestamp NOT NULL,
    CONSTRAINT ScheduleJobFiredInfo_Trigger UNIQUE (ScheduleJobTriggerInfoId)
);

CREATE FUNCTION Schedule_Common_GetMScheduleJobList()
RETURNS SETOF MScheduleJobList LANGUAGE sql STABLE AS $$
    SELECT * FROM MScheduleJobList WHERE ObsInd = 'N' ORDER BY ScheduleJobCode;
$$;

-- Two result sets: the live triggers of the type, then their fired rows (one per trigger).
CREATE FUNCTION Schedule_Common_GetScheduleJobTriggerInfoAndFiredInfoList(JobType text)
RETURNS SETOF refcursor LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE triggers refcursor; fired refcursor;
BEGIN
    OPEN triggers FOR
        SELECT t.ScheduleJobTriggerInfoId, t.ScheduleJobCode, t.JobType, t.JobStartDate, t.JobRunTime, t.JobStopTime, t.JobFrequency
        FROM ScheduleJobTriggerInfo t WHERE t.JobType = JobType AND t.ObsInd = 'N' ORDER BY t.ScheduleJobTriggerInfoId;
    RETURN NEXT triggers;
    OPEN fired FOR
        SELECT f.ScheduleJobFiredInfoId, f.ScheduleJobTriggerInfoId, f.LastTriggeredDateTime, f.LastStartedDateTime, f.LastSuccessDateTime, f.LastFailureDateTime
        FROM ScheduleJobFiredInfo f JOIN ScheduleJobTriggerInfo t ON t.ScheduleJobTriggerInfoId = f.ScheduleJobTriggerInfoId
        WHERE t.JobType = JobType AND t.ObsInd = 'N';
    RETURN NEXT fired;
END $$;

CREATE FUNCTION Schedule_Common_GetScheduleJobTriggerDetail(ScheduleJobTriggerInfoId text)
RETURNS TABLE (ScheduleJobTriggerDetailId varchar, DayInTheMonth integer, DayInTheWeek varchar, MonthInTheYear integer)
LANGUAGE sql STABLE AS $$
    SELECT d.ScheduleJobTriggerDetailId, d.DayInTheMonth, d.DayInTheWeek, d.MonthInTheYear FROM ScheduleJobTriggerDetail d
    WHERE d.ScheduleJobTriggerInfoId = Schedule_Common_GetScheduleJobTriggerDetail.ScheduleJobTriggerInfoId
    ORDER BY d.ScheduleJobTriggerDetailId;
$$;

-- Keeps one fired row per trigger: inserts it the first time, then updates it.
CREATE FUNCTION Schedule_Common_SaveOrUpdateTriggerScheduleJobFiredInfo(
    LastModifiedBy text, LastModifiedDate timestamp, LastTriggeredDateTime timestamp, ScheduleJobFiredInfoId text,
    ScheduleJobTriggerInfoId text, LastFailureDateTime timestamp, LastStartedDateTime timestamp, LastSuccessDateTime timestamp)
RETURNS void LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    INSERT INTO ScheduleJobFiredInfo AS f (ScheduleJobFiredInfoId, ScheduleJobTriggerInfoId, LastTriggeredDateTime, LastStartedDateTime,
        LastSuccessDateTime, LastFailureDateTime, LastModifiedBy, LastModifiedDate)
    VALUES (ScheduleJobFiredInfoId, ScheduleJobTriggerInfoId, LastTriggeredDateTime, LastStartedDateTime,
        LastSuccessDateTime, LastFailureDateTime, LastModifiedBy, LastModifiedDate)
    ON CONFLICT ON CONSTRAINT ScheduleJobFiredInfo_Trigger DO UPDATE SET
        LastTriggeredDateTime = EXCLUDED.LastTriggeredDateTime, LastStartedDateTime = EXCLUDED.LastStartedDateTime,
        LastSuccessDateTime = EXCLUDED.LastSuccessDateTime, LastFailureDateTime = EXCLUDED.LastFailureDateTime,
        LastModifiedBy = EXCLUDED.LastModifiedBy, LastModifiedDate = EXCLUDED.LastModifiedDate;
END $$;

-- Random job requests; the scheduler runs the rows whose Status is 'New', then sets Status 'Completed' and CompletionDateTime.
CREATE TABLE RandomJobTriggerInfo (
    RandomJobTriggerInfoId varchar(50) PRIMARY KEY,
    ScheduleJobTriggerInfoId varchar(50) NOT NULL REFERENCES ScheduleJobTriggerInfo (ScheduleJobTriggerInfoId),
    CreatedBy varchar(50) NOT NULL,
    CreatedDateTime timestamp NOT NULL DEFAULT now(),
    CompletionDateTime timestamp,
    Status varchar(20) NOT NULL DEFAULT 'New',
    Remarks varchar(500) NOT NULL DEFAULT '',
    LastModifiedBy varchar(50) NOT NULL,
    LastModifiedDate timestamp NOT NULL DEFAULT now()
);
