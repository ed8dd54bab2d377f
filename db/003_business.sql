-- Business tables: one per entity of AI_HrnPayrollModel, named as the entity, columns as its
-- properties (quoted, case kept, as Entity Framework Core writes them). ObsInd is "N" for a live
-- row, "Y" for a removed one.

CREATE TABLE "EmployeeInfo" (
    "EmployeeId" text NOT NULL,
    "Name" text,
    "FName" text,
    "LName" text,
    "Initial" text,
    "NickName" text,
    "Gender" text,
    "EmployeeCode" text,
    "BranchCode" text,
    "ManagerId" text,
    "WEmail" text,
    "Password" text,
    "BankAccountNo" text,
    "BankName" text,
    "JoiningDate" timestamp,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("EmployeeId")
);

CREATE TABLE "EmployeeDetail" (
    "EmployeeId" text NOT NULL,
    "FatherName" text,
    "Address1" text,
    "PinCode" text,
    "Country" text,
    "MaritalStatus" text,
    "BloodGroup" text,
    "PanNo" text,
    "PEmail" text,
    "MNumber" bigint,
    "DepartmentCode" text,
    "DesignationCode" text,
    "GradeCode" text,
    "Salary" numeric,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("EmployeeId")
);

CREATE TABLE "AI_MRoles" (
    "RoleId" text NOT NULL,
    "RoleName" text,
    "ObsInd" text,
    PRIMARY KEY ("RoleId")
);

CREATE TABLE "EmployeeRole" (
    "EmployeeId" text NOT NULL,
    "RoleId" text NOT NULL,
    "ObsInd" text,
    PRIMARY KEY ("EmployeeId", "RoleId")
);

CREATE TABLE "EmployeeLeaf" (
    "LeaveId" text NOT NULL,
    "FromEmployeeId" text,
    "LeaveCode" text,
    "LFrom" timestamp,
    "LTo" timestamp,
    "LeaveValue" double precision,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("LeaveId")
);

CREATE TABLE "EmployeeLeaveProcess" (
    "LeaveProcessId" text NOT NULL,
    "LeaveId" text,
    "ToEmployeeId" text,
    "Status" text,
    "Description" text,
    "Response" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("LeaveProcessId")
);

CREATE TABLE "EmployeeLeaveAttachment" (
    "LeaveAttachmentId" text NOT NULL,
    "LeaveId" text,
    "AttachmentName" text,
    "Attachment" bytea,
    PRIMARY KEY ("LeaveAttachmentId")
);

CREATE TABLE "EmployeeATTENDANCE" (
    "EmployeeATTENDANCEId" text NOT NULL,
    "EmployeeId" text,
    "ATTENDANCEDATE" timestamp,
    "ATTENDANCESTATUS" text,
    "SIGNIN" text,
    "SIGNOUT" text,
    "REMARKS" text,
    "REQUESTID" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("EmployeeATTENDANCEId")
);

CREATE TABLE "SalaryTransactionTable" (
    "SalaryId" text NOT NULL,
    "EmployeeId" text,
    "Month" integer,
    "Year" integer,
    "EmployeeCTC" numeric,
    "EmployeeGrossSalary" numeric,
    "EmployeeNetSalary" numeric,
    PRIMARY KEY ("SalaryId")
);

CREATE TABLE "SalaryTransactionTableChild" (
    "SalaryChildId" text NOT NULL,
    "SalaryId" text,
    "SalaryCode" text,
    "PTSlabCode" text,
    "ArtematicValue" numeric,
    PRIMARY KEY ("SalaryChildId")
);

CREATE TABLE "MailBox" (
    "MailId" text NOT NULL,
    "From" text,
    "To" text,
    "Subject" text,
    "Body" text,
    "Attachment" text,
    "Status" text,
    PRIMARY KEY ("MailId")
);

CREATE TABLE "AI_MDesignations" (
    "DesignationCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    PRIMARY KEY ("DesignationCode")
);

CREATE TABLE "AI_MGrades" (
    "GradeCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    PRIMARY KEY ("GradeCode")
);

CREATE TABLE "AI_MBranches" (
    "BranchCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    PRIMARY KEY ("BranchCode")
);

CREATE TABLE "AI_MDepartments" (
    "DepartmentCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    PRIMARY KEY ("DepartmentCode")
);

CREATE TABLE "AI_MLeaveTypes" (
    "LeaveCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("LeaveCode")
);

CREATE TABLE "AI_MHolidays" (
    "HolidayCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("HolidayCode")
);

CREATE TABLE "AI_MPTSlab" (
    "PTSlabCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("PTSlabCode")
);

CREATE TABLE "AI_MSalaryCode" (
    "SalaryCode" text NOT NULL,
    "Description" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("SalaryCode")
);

CREATE TABLE "AI_RMBranchDepartment" (
    "DepBranchCode" text NOT NULL,
    "BranchCode" text,
    "DepartmentCode" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("DepBranchCode")
);

CREATE TABLE "AI_RMBranchHoliday" (
    "BranchHolCode" text NOT NULL,
    "BranchCode" text,
    "HolidayCode" text,
    "HolidayDate" timestamp,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("BranchHolCode")
);

CREATE TABLE "AI_RMBranchLeaves" (
    "BranchLeaveCode" text NOT NULL,
    "BranchCode" text,
    "LeaveCode" text,
    "Days" integer,
    "isPaidLeave" text,
    "SupportingDocRequired" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("BranchLeaveCode")
);

CREATE TABLE "AI_RMBranchWeeklyHoliday" (
    "WeeklyHoliday" text NOT NULL,
    "BranchCode" text,
    "DayOfWeek" integer,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("WeeklyHoliday")
);

CREATE TABLE "AI_RMBranchSalary" (
    "SalaryBranchCode" text NOT NULL,
    "BranchCode" text,
    "SalaryCode" text,
    "SequenceNo" integer,
    "IsAvailable" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("SalaryBranchCode")
);

CREATE TABLE "AI_RMBranchPTSlab" (
    "TaxBranchCode" text NOT NULL,
    "BranchCode" text,
    "PTSlabCode" text,
    "SequenceNo" integer,
    "IsAvailable" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("TaxBranchCode")
);

CREATE TABLE "AI_RMFinancialYear" (
    "FinancialCode" text NOT NULL,
    "BranchCode" text NOT NULL,
    "StartMonth" integer,
    "StartYear" integer,
    "EndMonth" integer,
    "EndYear" integer,
    "isPresentYear" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("FinancialCode", "BranchCode")
);

CREATE TABLE "AI_RMSalaryPartitionMapper" (
    "BranchFinSalCodeChild" text NOT NULL,
    "BranchFinSalCode" text,
    "SalaryCode" text,
    "Sequence" integer,
    "ArthematicValue" text,
    PRIMARY KEY ("BranchFinSalCodeChild")
);

CREATE TABLE "AI_RMTaxPartitionMapper" (
    "BranchPTCodeChild" text NOT NULL,
    "BranchPTCode" text,
    "PTSlabCode" text,
    "Sequence" integer,
    "ArthematicValue" text,
    PRIMARY KEY ("BranchPTCodeChild")
);

CREATE TABLE "AI_RMSalaryPartition" (
    "BranchFinSalCode" text NOT NULL,
    "BranchCode" text,
    "FinancialCode" text,
    "SalaryCode" text,
    "From" integer,
    "To" integer,
    "Value" integer,
    "Expression" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("BranchFinSalCode")
);

CREATE TABLE "AI_RMTaxPartition" (
    "BranchPTCode" text NOT NULL,
    "BranchCode" text,
    "FinancialCode" text,
    "PTSlabCode" text,
    "From" integer,
    "To" integer,
    "Value" integer,
    "Expression" text,
    "ObsInd" text,
    "LastModifiedBy" text,
    "LastModifiedDate" timestamp,
    PRIMARY KEY ("BranchPTCode")
);

CREATE TABLE "AI_RMBranchNotification" (
    "NotifyId" text NOT NULL,
    "BranchCode" text,
    "Date" timestamp,
    "Subject" text,
    "Description" text,
    PRIMARY KEY ("NotifyId")
);

-- Employee search (EmployeeBusiness.GetAllEmployee): active employees matching every filter that
-- is given (names, e-mail and PAN in part and without case; blood group, designation and department exactly),
-- ordered by EmployeeId, one page of ipNumberOfRecords rows; ipPageIndex counts pages from 1.
CREATE FUNCTION usp_EmployeeSearch(
    ipFirstname text,
    ipLasttname text,
    ipBloodGroup text,
    ipPanNumber text,
    ipEmailId text,
    ipDesignation text,
    ipPageIndex integer,
    ipNumberOfRecords integer,
    ipDepartment text)
RETURNS TABLE (
    "EmployeeId" text,
    "Name" text,
    "FName" text,
    "LName" text,
    "WEmail" text,
    "BranchCode" text,
    "BloodGroup" text,
    "PanNo" text,
    "PEmail" text,
    "DesignationCode" text,
    "DepartmentCode" text)
LANGUAGE sql STABLE AS $$
    SELECT e."EmployeeId", e."Name", e."FName", e."LName", e."WEmail", e."BranchCode",
           d."BloodGroup", d."PanNo", d."PEmail", d."DesignationCode", d."DepartmentCode"
    FROM "EmployeeInfo" e
    LEFT JOIN "EmployeeDetail" d ON d."EmployeeId" = e."EmployeeId"
    WHERE e."ObsInd" = 'N'
      AND (coalesce(ipFirstname, '') = '' OR e."FName" ILIKE '%' || ipFirstname || '%')
      AND (coalesce(ipLasttname, '') = '' OR e."LName" ILIKE '%' || ipLasttname || '%')
      AND (coalesce(ipBloodGroup, '') = '' OR d."BloodGroup" = ipBloodGroup)
      AND (coalesce(ipPanNumber, '') = '' OR d."PanNo" ILIKE '%' || ipPanNumber || '%')
      AND (coalesce(ipEmailId, '') = '' OR e."WEmail" ILIKE '%' || ipEmailId || '%' OR d."PEmail" ILIKE '%' || ipEmailId || '%')
      AND (coalesce(ipDesignation, '') = '' OR d."DesignationCode" = ipDesignation)
      AND (coalesce(ipDepartment, '') = '' OR d."DepartmentCode" = ipDepartment)
    ORDER BY e."EmployeeId"
    LIMIT greatest(coalesce(ipNumberOfRecords, 0), 0)
    OFFSET (greatest(coalesce(ipPageIndex, 1), 1) - 1) * greatest(coalesce(ipNumberOfRecords, 0), 0);
$$;
