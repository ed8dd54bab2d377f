-- The plainest data a first login needs: the four roles, one branch and one SuperAdmin. The SuperAdmin
-- belongs to no branch, so every screen shows and offers every branch.
-- Log on as superadmin / Admin@123 (Password holds the MD5 hash of the password, as
-- Utilities.GetMD5Hash writes it).

INSERT INTO "AI_MRoles" ("RoleId", "RoleName", "ObsInd") VALUES
    ('R1', 'SuperAdmin', 'N'),
    ('R2', 'Admin', 'N'),
    ('R3', 'Manager', 'N'),
    ('R4', 'Employee', 'N');

INSERT INTO "AI_MBranches" ("BranchCode", "Description", "ObsInd") VALUES ('HO', 'Head Office', 'N');

INSERT INTO "EmployeeInfo" ("EmployeeId", "Name", "FName", "LName", "Gender", "BranchCode", "WEmail", "Password",
    "JoiningDate", "ObsInd", "LastModifiedBy", "LastModifiedDate")
VALUES ('superadmin', 'superadmin', 'Super', 'Admin', 'M', NULL, 'superadmin@mail.example',
    '0e7517141fb53f21ee439b355b5a1d0a', now(), 'N', 'System', now());

INSERT INTO "EmployeeDetail" ("EmployeeId", "ObsInd", "LastModifiedBy", "LastModifiedDate")
VALUES ('superadmin', 'N', 'System', now());

INSERT INTO "EmployeeRole" ("EmployeeId", "RoleId", "ObsInd") VALUES ('superadmin', 'R1', 'N');
