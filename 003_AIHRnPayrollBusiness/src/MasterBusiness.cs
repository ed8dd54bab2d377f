/*
 * Reads and maintains the payroll master tables (designations, grades, branches, departments,
 * leave types, holidays, PT slabs, salary codes) and a mail box table through repositories that
 * share one unit of work per call. Rows are never removed: the ObsInd flag carries the state,
 * where "N" rows are the ones the master lists return and the delete methods set "Y". Each public
 * method takes a unit of work from GetUOW.GetUOWInstance, builds the repositories it needs on it,
 * changes tracked entities, calls Save once per branch of its logic and disposes the unit of work
 * when its using block ends. Branch add-or-update and branch delete also walk the
 * branch-to-department, branch-to-holiday and branch-to-leave link tables, so those changes are
 * committed in the same Save as the branch row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTec;
using RenroTec.Repositories;
using AI_HrnPayrollModel;



namespace AI_HRnPayrollBusiness
{
    /// <summary>
    /// Holds no fields, so every method is independent and all state lives in the unit of work
    /// opened inside that call.
    /// </summary>
    public class MasterBusiness
    {
        #region FetchDetails

        /// <summary>
        /// Passing true returns only rows whose ObsInd is "N"; passing false returns every row,
        /// including those marked "Y" by DeleteDesignation. The query runs and is materialised with
        /// ToList while the unit of work is still open.
        /// </summary>
        public List<AI_MDesignations> GetDesignation(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DesignationRepository objDesignationRepository = new DesignationRepository(uow);
                List<AI_MDesignations> lstAI_MDesignations = null;
                if (master)
                {
                    // FindBy receives the filter, so the rows marked obsolete by the delete
                    // methods are left out of master lists.
                    lstAI_MDesignations = objDesignationRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MDesignations = objDesignationRepository.GetAll().ToList();


                // The fallback list holds one entry whose code and description are both empty
                // strings, so a caller that binds the result gets one blank item instead of none.
                if (lstAI_MDesignations == null)            // To avoid Null Pointer Exception
                    return new List<AI_MDesignations>()
                    {
                        new AI_MDesignations(){ DesignationCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MDesignations;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation: true returns only grades with ObsInd "N",
        /// false returns all grades.
        /// </summary>
        public List<AI_MGrades> GetGrades(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                GradeRepository gradeRepository = new GradeRepository(uow);
                List<AI_MGrades> lstAI_MGrades = null;
                if (master)
                {
                    lstAI_MGrades = gradeRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MGrades = gradeRepository.GetAll().ToList();


                if (lstAI_MGrades == null)            // To avoid Null Pointer Exception
                    return new List<AI_MGrades>()
                    {
                        new AI_MGrades(){ GradeCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MGrades;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for branches; a branch marked "Y" by
        /// DeleteBranch is shown only when master is false.
        /// </summary>
        public List<AI_MBranches> GetBranches(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchRepository objBranchRepository = new BranchRepository(uow);
                List<AI_MBranches> lstAI_MBranches = null;
                if (master)
                {
                    lstAI_MBranches = objBranchRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MBranches = objBranchRepository.GetAll().ToList();


                if (lstAI_MBranches == null)            // To avoid Null Pointer Exception
                    return new List<AI_MBranches>()
                    {
                        new AI_MBranches(){ BranchCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MBranches;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for departments, including the ones that
        /// DeleteBranch marked "Y" through the branch-department links.
        /// </summary>
        public List<AI_MDepartments> GetDepartMents(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                List<AI_MDepartments> lstAI_MDepartments = null;
                if (master)
                {
                    lstAI_MDepartments = objDepartMentRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MDepartments = objDepartMentRepository.GetAll().ToList();


                if (lstAI_MDepartments == null)            // To avoid Null Pointer Exception
                    return new List<AI_MDepartments>()
                    {
                        new AI_MDepartments(){ DepartmentCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MDepartments;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for leave types; true leaves out leave types
        /// that DeleteLeave or DeleteBranch marked "Y".
        /// </summary>
        public List<AI_MLeaveTypes> GetLeaveTypes(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                LeaveTypesRepository objLeaveTypesRepository = new LeaveTypesRepository(uow);
                List<AI_MLeaveTypes> lstAI_MLeaveTypes = null;
                if (master)
                {
                    lstAI_MLeaveTypes = objLeaveTypesRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MLeaveTypes = objLeaveTypesRepository.GetAll().ToList();


                if (lstAI_MLeaveTypes == null)            // To avoid Null Pointer Exception
                    return new List<AI_MLeaveTypes>()
                    {
                        new AI_MLeaveTypes(){ LeaveCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MLeaveTypes;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for holidays; true leaves out holidays that
        /// DeleteHoliday or DeleteBranch marked "Y".
        /// </summary>
        public List<AI_MHolidays> GetHolidayList(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                HolidayRepository objHolidayRepository = new HolidayRepository(uow);
                List<AI_MHolidays> lstAI_MHolidays = null;
                if (master)
                {
                    lstAI_MHolidays = objHolidayRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MHolidays = objHolidayRepository.GetAll().ToList();


                if (lstAI_MHolidays == null)            // To avoid Null Pointer Exception
                    return new List<AI_MHolidays>()
                    {
                        new AI_MHolidays(){ HolidayCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MHolidays;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for PT slabs, keyed by PTSlabCode.
        /// </summary>
        public List<AI_MPTSlab> GetPTSlabs(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                PTSlabRepository objPTSlabRepository = new PTSlabRepository(uow);
                List<AI_MPTSlab> lstAI_MPTSlabs = null;
                if (master)
                {
                    lstAI_MPTSlabs = objPTSlabRepository.FindBy(D => D.ObsInd == "N").ToList();

                }
                else
                    lstAI_MPTSlabs = objPTSlabRepository.GetAll().ToList();


                if (lstAI_MPTSlabs == null)            // To avoid Null Pointer Exception
                    return new List<AI_MPTSlab>()
                    {
                        new AI_MPTSlab(){ PTSlabCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MPTSlabs;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDesignation for salary codes; the repository type is used
        /// under its own name, SalaryCodeRepositor.
        /// </summary>
        public List<AI_MSalaryCode> GetSalaryCodes(bool master)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryCodeRepositor objSalaryCodeRepositorr = new SalaryCodeRepositor(uow);
                List<AI_MSalaryCode> lstAI_MSalaryCodes = null;
                if (master)
                {
                    lstAI_MSalaryCodes = objSalaryCodeRepositorr.FindBy(D => D.ObsInd == "N").ToList();
                }
                else
                    lstAI_MSalaryCodes = objSalaryCodeRepositorr.GetAll().ToList();


                if (lstAI_MSalaryCodes == null)            // To avoid Null Pointer Exception
                    return new List<AI_MSalaryCode>()
                    {
                        new AI_MSalaryCode(){ SalaryCode = string.Empty,Description = string.Empty}
                    };
                else
                    return lstAI_MSalaryCodes;
            }
        }


        #endregion


        #region InsertOrUpdate


        /// <summary>
        /// Returns at most one page of mail box rows, with count passed as the page size; the total
        /// record count that PagedResult writes out is not returned to the caller.
        /// </summary>
        public List<MailBox> GetMailBox(int count)
        {int totalRecords=0;
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                MailBoxRepository objMailBox = new MailBoxRepository(uow);
                // Page index 1, the size count, the Status key selector and the flag true go
                // straight to PagedResult, and ToList runs the query before the unit of work is
                // disposed.
                return objMailBox.PagedResult(objMailBox.GetAll(), 1, count,A=>A.Status,true,out totalRecords).ToList();
            }
        }

        /// <summary>
        /// Upserts a designation by its code. The result is the code when a new row was inserted
        /// and an empty string when an existing row was updated. For example, calling it with "D1"
        /// when D1 does not exist returns "D1", and a second call with "D1" returns "".
        /// </summary>
        public string AddOrUpdateDesignation(string designationCode, string designationName)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DesignationRepository objDesignationRepository = new DesignationRepository(uow);

                // The lookup does not filter on ObsInd, so a designation earlier marked "Y" by
                // DeleteDesignation is found here and brought back instead of being inserted
                // again. If several rows share the code, only the first is changed.
                AI_MDesignations objAI_MDesignations = objDesignationRepository.FindBy(n => n.DesignationCode == designationCode).FirstOrDefault();

                // This stays empty on the update path, which is how callers can tell an update
                // from an insert.
                string insertCode = string.Empty;

                if (objAI_MDesignations != null)
                {
                    // Setting "N" restores a soft-deleted row, so saving an existing code both
                    // renames it and makes it appear again in GetDesignation(true).
                    objAI_MDesignations.ObsInd = "N";
                    objAI_MDesignations.Description = designationName;
                   
                    // Save commits the change made to the tracked entity; the entity is not passed
                    // back to the repository.
                    uow.Save();
                }
                else
                {
                    AI_MDesignations inObjAI_MDesignations = new AI_MDesignations();
                    inObjAI_MDesignations.DesignationCode = designationCode;
                    inObjAI_MDesignations.Description = designationName;
                    inObjAI_MDesignations.ObsInd = "N";
                    // The returned code is the caller's own input, not a value read back from the
                    // database after the insert.
                    insertCode = designationCode;
                    objDesignationRepository.Add(inObjAI_MDesignations);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a grade by code with the same rules as AddOrUpdateDesignation: it returns the
        /// code on insert and an empty string on update, and it reactivates a grade that was
        /// soft-deleted.
        /// </summary>
        public string AddOrUpdateGrade(string gradeCode, string gradeDescription)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                GradeRepository gradeRepository = new GradeRepository(uow);

                // The lookup does not filter on ObsInd, so an obsolete grade is reused instead of
                // duplicated.
                AI_MGrades objAI_MGrades = gradeRepository.FindBy(n => n.GradeCode == gradeCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MGrades != null)
                {
                    objAI_MGrades.ObsInd = "N";
                    objAI_MGrades.Description = gradeDescription;

                    uow.Save();
                }
                else
                {
                    AI_MGrades inObjAI_MGrades = new AI_MGrades();
                    inObjAI_MGrades.GradeCode = gradeCode;
                    inObjAI_MGrades.Description = gradeDescription;
                    inObjAI_MGrades.ObsInd = "N";
                    insertCode = gradeCode;
                    gradeRepository.Add(inObjAI_MGrades);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a branch by code. When the branch already exists, it is restored and its
        /// department, holiday and leave links are restored as well, along with the master rows
        /// those links point to. When it is new, only the branch row is added. It returns the code
        /// on insert and an empty string on update.
        /// </summary>
        public string AddOrUpdateBranch(string branchCode, string branchDescription)
        {

            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchRepository branchRepository = new BranchRepository(uow);

                AI_MBranches objAI_MBranches = branchRepository.FindBy(n => n.BranchCode == branchCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MBranches != null)
                {
                    // Setting "N" brings back a branch that DeleteBranch marked "Y"; the cascade
                    // below undoes the link-table part of that delete.
                    objAI_MBranches.ObsInd = "N";
                    objAI_MBranches.Description = branchDescription;

                    //Activate All the Branch Id In Branch Department Table And Activate All the Department
                    DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                    // Every repository here is built on the same uow, so all flags changed in this
                    // block go into the single Save at the end.
                    BranchDepartMentRepository branchDepartMentRepository = new BranchDepartMentRepository(uow);
                    // Only links for this branch that are marked "Y" are picked up, so links that
                    // are already active are not touched. GetAll is enumerated before Where, so
                    // the filter runs after GetAll returns.
                    List<AI_RMBranchDepartment> lstAI_RMBranchDepartment = branchDepartMentRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "Y").ToList();


                    // For each obsolete link, the matching obsolete department is found first and
                    // then the link and the department are set back to "N".
                    lstAI_RMBranchDepartment.ForEach(delegate(AI_RMBranchDepartment objAI_RMBranchDepartment)
                      {
                          // This matches every department row with the link's code that is still
                          // "Y", so a department that DeleteDepartment deleted on its own is also
                          // restored if this branch links to it.
                          List<AI_MDepartments> lstAI_MDepartments = objDepartMentRepository.GetAll().Where(p => p.DepartmentCode == objAI_RMBranchDepartment.DepartmentCode && p.ObsInd == "Y").ToList();
                          objAI_RMBranchDepartment.ObsInd = "N";
                          //Activating All the Department
                          lstAI_MDepartments.ToList().ForEach(t => t.ObsInd = "N");
                      });


                    //Activate All the Holidays In Branch Holidays Table And Activate the Holiday

                    HolidayRepository objHolidayRepository = new HolidayRepository(uow);
                    // The holiday cascade uses the same shape as the department cascade: obsolete
                    // branch-holiday links for this branch are restored, together with their
                    // holiday master rows.
                    BranchHolidayRepository branchHolidayRepository = new BranchHolidayRepository(uow);
                    List<AI_RMBranchHoliday> lstAI_RMBranchHoliday = branchHolidayRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "Y").ToList();

                    lstAI_RMBranchHoliday.ForEach(delegate(AI_RMBranchHoliday objAI_RMBranchHoliday)
                      {
                          // Holidays are matched by HolidayCode and by ObsInd "Y"; holidays that
                          // are already active are left unchanged.
                          List<AI_MHolidays> lstAI_MHolidays = objHolidayRepository.GetAll().Where(p => p.HolidayCode == objAI_RMBranchHoliday.HolidayCode && p.ObsInd == "Y").ToList();
                          objAI_RMBranchHoliday.ObsInd = "N";
                          //Activating the AI_MHolidays
                          lstAI_MHolidays.ToList().ForEach(t => t.ObsInd = "N");
                      });


                    //Activate All the Leaves in Branch Leaves Table And Activate All the AI_MLeaveTypes
                    LeaveTypesRepository leaveTypesRepository = new LeaveTypesRepository(uow);
                    // The leave cascade follows the same pattern for branch-leave links and leave
                    // types. The AI_RMFinancialYear and AI_RMSalaryPartition rows that
                    // DeleteBranch marks are not restored anywhere in this method.
                    BranchLeavesRepository branchLeavesRepository = new BranchLeavesRepository(uow);
                    List<AI_RMBranchLeaves> lstAI_RMBranchLeaves = branchLeavesRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "Y").ToList();


                    lstAI_RMBranchLeaves.ForEach(delegate(AI_RMBranchLeaves objAI_RMBranchLeaves)
                      {
                          // Leave types are matched by LeaveCode and by ObsInd "Y" from the link
                          // being processed.
                          List<AI_MLeaveTypes> lstAI_MLeaveTypes = leaveTypesRepository.GetAll().Where(p => p.LeaveCode == objAI_RMBranchLeaves.LeaveCode && p.ObsInd == "Y").ToList();
                          objAI_RMBranchLeaves.ObsInd = "N";
                          //Activating All the Leaves
                          lstAI_MLeaveTypes.ToList().ForEach(t => t.ObsInd = "N");
                      });

                    // One Save commits the branch, its links and the restored masters together, so
                    // none of the flag changes above is written until this point.
                    uow.Save();
                }
                else
                {
                    // A new branch starts with no link rows, so no cascade is needed on this path.
                    AI_MBranches inObjAI_MBranches = new AI_MBranches();
                    inObjAI_MBranches.BranchCode = branchCode;
                    inObjAI_MBranches.Description = branchDescription;
                    inObjAI_MBranches.ObsInd = "N";
                    insertCode = branchCode;
                    branchRepository.Add(inObjAI_MBranches);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a department by code with the same return rule as AddOrUpdateDesignation. Link
        /// rows in the branch-department table are not touched here.
        /// </summary>
        public string AddOrUpdateDepartment(string departmentCode, string departmentDescription)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);

                // The lookup ignores ObsInd, so a department marked "Y" directly or through
                // DeleteBranch is restored by this call.
                AI_MDepartments objAI_MDepartments = objDepartMentRepository.FindBy(n => n.DepartmentCode == departmentCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MDepartments != null)
                {
                    objAI_MDepartments.ObsInd = "N";
                    objAI_MDepartments.Description = departmentDescription;

                    uow.Save();
                }
                else
                {
                    AI_MDepartments inobjAI_MDepartments = new AI_MDepartments();
                    inobjAI_MDepartments.DepartmentCode = departmentCode;
                    inobjAI_MDepartments.Description = departmentDescription;
                    inobjAI_MDepartments.ObsInd = "N";
                    insertCode = departmentCode;
                    objDepartMentRepository.Add(inobjAI_MDepartments);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a holiday by code and also stamps userId and the local time into the audit
        /// fields on both the update and the insert paths. It returns the code only on insert.
        /// </summary>
        public string AddOrUpdateHoliday(string holidayCode, string holidayDescription, string userId)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                HolidayRepository holidayRepository = new HolidayRepository(uow);

                AI_MHolidays objAI_MHolidays = holidayRepository.FindBy(n => n.HolidayCode == holidayCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MHolidays != null)
                {
                    objAI_MHolidays.ObsInd = "N";
                    objAI_MHolidays.Description = holidayDescription;
                    objAI_MHolidays.LastModifiedBy = userId;
                    // DateTime.Now gives local server time, so the value depends on the time zone
                    // of the machine that runs this code.
                    objAI_MHolidays.LastModifiedDate = System.DateTime.Now;
                    uow.Save();
                }
                else
                {
                    AI_MHolidays insertObjAI_MHolidays = new AI_MHolidays();
                    insertObjAI_MHolidays.HolidayCode = holidayCode;
                    insertObjAI_MHolidays.Description = holidayDescription;
                    insertObjAI_MHolidays.ObsInd = "N";
                    insertObjAI_MHolidays.LastModifiedBy = userId;
                    insertObjAI_MHolidays.LastModifiedDate = System.DateTime.Now;
                    insertCode = holidayCode;

                    holidayRepository.Add(insertObjAI_MHolidays);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a leave type by code with the same audit stamping and return rule as
        /// AddOrUpdateHoliday.
        /// </summary>
        public string AddOrUpdateLeaves(string leaveCode, string leaveDescription, string userId)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                LeaveTypesRepository leaveRepository = new LeaveTypesRepository(uow);

                // The lookup ignores ObsInd, so a leave type marked obsolete by DeleteLeave or
                // DeleteBranch is restored.
                AI_MLeaveTypes objAI_MLeaveTypes = leaveRepository.FindBy(n => n.LeaveCode == leaveCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MLeaveTypes != null)
                {
                    objAI_MLeaveTypes.ObsInd = "N";
                    objAI_MLeaveTypes.Description = leaveDescription;
                    objAI_MLeaveTypes.LastModifiedBy = userId;
                    objAI_MLeaveTypes.LastModifiedDate = System.DateTime.Now;
                    uow.Save();
                }
                else
                {
                    AI_MLeaveTypes insertAI_MLeaveTypes = new AI_MLeaveTypes();
                    insertAI_MLeaveTypes.LeaveCode = leaveCode;
                    insertAI_MLeaveTypes.Description = leaveDescription;
                    insertAI_MLeaveTypes.ObsInd = "N";
                    insertAI_MLeaveTypes.LastModifiedBy = userId;
                    insertAI_MLeaveTypes.LastModifiedDate = System.DateTime.Now;
                    insertCode = leaveCode;

                    leaveRepository.Add(insertAI_MLeaveTypes);
                    uow.Save();
                }

                return insertCode;

            }
        }


        /// <summary>
        /// Upserts a PT slab by PTSlabCode, setting the description, the audit fields and ObsInd
        /// "N"; it returns slabCode on insert and an empty string on update.
        /// </summary>
        public string AddOrUpdatePTSlabs(string slabCode, string slabDescription, string userId)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                PTSlabRepository ptSlabRepository = new PTSlabRepository(uow);

                AI_MPTSlab objAI_MPTSlab = ptSlabRepository.FindBy(n => n.PTSlabCode == slabCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MPTSlab != null)
                {
                    objAI_MPTSlab.ObsInd = "N";
                    objAI_MPTSlab.Description = slabDescription;
                    objAI_MPTSlab.LastModifiedBy = userId;
                    objAI_MPTSlab.LastModifiedDate = System.DateTime.Now;
                    uow.Save();
                }
                else
                {
                    AI_MPTSlab insertAI_MPTSlab = new AI_MPTSlab();
                    insertAI_MPTSlab.PTSlabCode = slabCode;
                    insertAI_MPTSlab.Description = slabDescription;
                    insertAI_MPTSlab.ObsInd = "N";
                    insertAI_MPTSlab.LastModifiedBy = userId;
                    insertAI_MPTSlab.LastModifiedDate = System.DateTime.Now;
                    insertCode = slabCode;

                    ptSlabRepository.Add(insertAI_MPTSlab);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a salary code with the same audit stamping and return rule as the holiday, leave
        /// and PT slab methods.
        /// </summary>
        public string AddOrUpdateSlaryCodes(string salaryCode, string salaryDescription, string userId)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryCodeRepositor saCodeRepositor = new SalaryCodeRepositor(uow);

                AI_MSalaryCode objAI_MSalaryCode = saCodeRepositor.FindBy(n => n.SalaryCode == salaryCode).FirstOrDefault();

                string insertCode = string.Empty;

                if (objAI_MSalaryCode != null)
                {
                    objAI_MSalaryCode.ObsInd = "N";
                    objAI_MSalaryCode.Description = salaryDescription;
                    objAI_MSalaryCode.LastModifiedBy = userId;
                    objAI_MSalaryCode.LastModifiedDate = System.DateTime.Now;
                    uow.Save();
                }
                else
                {
                    AI_MSalaryCode insertAI_MSalaryCode = new AI_MSalaryCode();
                    insertAI_MSalaryCode.SalaryCode = salaryCode;
                    insertAI_MSalaryCode.Description = salaryDescription;
                    insertAI_MSalaryCode.ObsInd = "N";
                    insertAI_MSalaryCode.LastModifiedBy = userId;
                    insertAI_MSalaryCode.LastModifiedDate = System.DateTime.Now;
                    insertCode = salaryCode;

                    saCodeRepositor.Add(insertAI_MSalaryCode);
                    uow.Save();
                }

                return insertCode;

            }
        }

        /// <summary>
        /// Upserts a mail box row keyed by MailId and returns true on both paths.
        /// </summary>
        public bool AddOrUpdateMailBox(MailBox mailBox)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                MailBoxRepository repo = new MailBoxRepository(uow);

                // The match is on the MailId of the argument, so a caller that wants an update
                // must set MailId to an existing value.
                MailBox objMailBox = repo.FindBy(n => n.MailId == mailBox.MailId).FirstOrDefault();

                if (objMailBox != null)
                {
                    // Only Attachment and Body are copied onto the stored row on update; any other
                    // property the caller changed on mailBox is not saved.
                    objMailBox.Attachment = mailBox.Attachment;
                    objMailBox.Body = mailBox.Body;
                    uow.Save();
                }
                else
                {

                    // On insert the caller's own object is added, so after Save that same instance
                    // is the one the unit of work tracks.
                    repo.Add(mailBox);
                    uow.Save();
                }

                // The result does not depend on which path was taken.
                return true;

            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Soft-deletes a grade by setting ObsInd to "Y", so it disappears from GetGrades(true) but
        /// stays in GetGrades(false) and can be brought back by AddOrUpdateGrade.
        /// </summary>
        public bool DeleteGrade(string gradeCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                GradeRepository gradeRepository = new GradeRepository(uow);
                AI_MGrades objAI_MGrades = gradeRepository.FindBy(n => n.GradeCode == gradeCode).FirstOrDefault();

                if (objAI_MGrades != null)
                {
                    // Only the first row with this code is marked; the grade is not removed from
                    // the table.
                    objAI_MGrades.ObsInd = "Y";

                    uow.Save();
                }
            }

            // The method returns true even when no grade matched, so the result does not show
            // whether anything was deleted.
            return true;
        }


        /// <summary>
        /// Soft-deletes a designation the same way DeleteGrade soft-deletes a grade; it returns
        /// true whether or not the code exists.
        /// </summary>
        public bool DeleteDesignation(string designationCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DesignationRepository objDesignationRepository = new DesignationRepository(uow);

                AI_MDesignations objAI_MDesignations = objDesignationRepository.FindBy(n => n.DesignationCode == designationCode).FirstOrDefault();

                if (objAI_MDesignations != null)
                {
                    objAI_MDesignations.ObsInd = "Y";

                    uow.Save();
                }
            }

            return true;
        }


        /// <summary>
        /// Soft-deletes a branch and, in the same Save, marks "Y" on its leave, financial-year and
        /// salary-partition rows reached through navigation properties, its active department,
        /// holiday and leave links, and the master rows those links point to. It returns true
        /// whether or not the branch exists.
        /// </summary>
        public bool DeleteBranch(string branchCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchRepository branchRepository = new BranchRepository(uow);

                AI_MBranches objAI_MBranches = branchRepository.FindBy(n => n.BranchCode == branchCode).FirstOrDefault();


                // Nothing is changed and nothing is saved when the code matches no branch.
                if (objAI_MBranches != null)
                {
                    //Deleting the AI_RMBranchLeaves
                    objAI_MBranches.AI_RMBranchLeaves.ToList().ForEach(t => t.ObsInd = "Y");

                    //Deleting the AI_RMFinancialYear
                    objAI_MBranches.AI_RMFinancialYear.ToList().ForEach(t => t.ObsInd = "Y");

                    //Deleting the AI_RMSalaryPartition
                    objAI_MBranches.AI_RMSalaryPartition.ToList().ForEach(t => t.ObsInd = "Y");



                    //Deleting All the Branch Id In Branch Department Table And Deleting All the Department
                    DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                    // These repositories share the uow, so the link and master flags set below are
                    // committed by the single Save at the end of this block.
                    BranchDepartMentRepository branchDepartMentRepository = new BranchDepartMentRepository(uow);
                    // Only this branch's active links, those with ObsInd "N", are picked up; links
                    // that are already obsolete are skipped.
                    List<AI_RMBranchDepartment> lstAI_RMBranchDepartment = branchDepartMentRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "N").ToList();


                    // Each active link is marked "Y", and so is every active department row with
                    // the link's code, whichever other branches also link to that department.
                    lstAI_RMBranchDepartment.ForEach(delegate(AI_RMBranchDepartment objAI_RMBranchDepartment)
                    {
                        // The department query runs once per link, so a branch with three
                        // department links runs three department lookups.
                        List<AI_MDepartments> lstAI_MDepartments = objDepartMentRepository.GetAll().Where(p => p.DepartmentCode == objAI_RMBranchDepartment.DepartmentCode && p.ObsInd == "N").ToList();
                        objAI_RMBranchDepartment.ObsInd = "Y";

                        //Deleting All the Department
                        lstAI_MDepartments.ToList().ForEach(t => t.ObsInd = "Y");
                    });

                    //Deleting All the Holidays In Branch Holidays Table And Deleting the Holiday

                    HolidayRepository objHolidayRepository = new HolidayRepository(uow);
                    // Holidays linked to the branch are soft-deleted together with their link
                    // rows, in the same shape as the department loop.
                    BranchHolidayRepository branchHolidayRepository = new BranchHolidayRepository(uow);
                    // Only active branch-holiday links for this branch are selected.
                    List<AI_RMBranchHoliday> lstAI_RMBranchHoliday = branchHolidayRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "N").ToList();

                    lstAI_RMBranchHoliday.ForEach(delegate(AI_RMBranchHoliday objAI_RMBranchHoliday)
                    {
                        // The holiday master rows are matched by the link's HolidayCode and by
                        // ObsInd "N", and each one is then set to "Y".
                        List<AI_MHolidays> lstAI_MHolidays = objHolidayRepository.GetAll().Where(p => p.HolidayCode == objAI_RMBranchHoliday.HolidayCode && p.ObsInd == "N").ToList();
                        objAI_RMBranchHoliday.ObsInd = "Y";

                        //Deleting the AI_MHolidays
                        lstAI_MHolidays.ToList().ForEach(t => t.ObsInd = "Y");
                    });


                    //Deleting All the Leaves in Branch Leaves Table And Deleting All the AI_MLeaveTypes
                    LeaveTypesRepository leaveTypesRepository = new LeaveTypesRepository(uow);
                    // This loop marks the active branch-leave links and their leave types "Y".
                    BranchLeavesRepository branchLeavesRepository = new BranchLeavesRepository(uow);
                    // Whether this query still sees the links that were marked through
                    // AI_RMBranchLeaves above depends on the repository's GetAll, since those
                    // changes have not been saved yet.
                    List<AI_RMBranchLeaves> lstAI_RMBranchLeaves = branchLeavesRepository.GetAll().Where(p => p.BranchCode == branchCode && p.ObsInd == "N").ToList();


                    lstAI_RMBranchLeaves.ForEach(delegate(AI_RMBranchLeaves objAI_RMBranchLeaves)
                    {
                        // Leave types are matched by the link's LeaveCode and by ObsInd "N".
                        List<AI_MLeaveTypes> lstAI_MLeaveTypes = leaveTypesRepository.GetAll().Where(p => p.LeaveCode == objAI_RMBranchLeaves.LeaveCode && p.ObsInd == "N").ToList();
                        objAI_RMBranchLeaves.ObsInd = "Y";

                        //Deleting All the Leaves
                        lstAI_MLeaveTypes.ToList().ForEach(t => t.ObsInd = "Y");
                    });

                    // The branch itself is flagged last, after its dependents, and all of the
                    // changes are written together.
                    objAI_MBranches.ObsInd = "Y";
                    // A failure in this Save leaves every flag change in this method uncommitted,
                    // because nothing was saved earlier.
                    uow.Save();
                }
            }

            // It returns true on every path, including an unknown branch code.
            return true;
        }

        /// <summary>
        /// Soft-deletes one department row. Branch-department links that point to it keep their own
        /// ObsInd.
        /// </summary>
        public bool DeleteDepartment(string departmentCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);

                AI_MDepartments objAI_MDepartments = objDepartMentRepository.FindBy(n => n.DepartmentCode == departmentCode).FirstOrDefault();

                if (objAI_MDepartments != null)
                {
                    objAI_MDepartments.ObsInd = "Y";
                    uow.Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Soft-deletes a holiday by code without touching branch-holiday links; AddOrUpdateHoliday
        /// with the same code restores it.
        /// </summary>
        public bool DeleteHoliday(string holiday)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                HolidayRepository holidayRepository = new HolidayRepository(uow);

                AI_MHolidays objAI_MHolidays = holidayRepository.FindBy(n => n.HolidayCode == holiday).FirstOrDefault();

                if (objAI_MHolidays != null)
                {
                    objAI_MHolidays.ObsInd = "Y";
                    uow.Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Soft-deletes a leave type by code without touching branch-leave links; AddOrUpdateLeaves
        /// restores it.
        /// </summary>
        public bool DeleteLeave(string leaveCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                LeaveTypesRepository leaveRepository = new LeaveTypesRepository(uow);

                AI_MLeaveTypes objAI_MLeaveTypes = leaveRepository.FindBy(n => n.LeaveCode == leaveCode).FirstOrDefault();

                if (objAI_MLeaveTypes != null)
                {
                    objAI_MLeaveTypes.ObsInd = "Y";
                    uow.Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Soft-deletes a PT slab by code; it returns true even when no slab matched.
        /// </summary>
        public bool DeletePTSlab(string ptSlabCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                PTSlabRepository ptSlabRepository = new PTSlabRepository(uow);

                AI_MPTSlab objAI_MPTSlab = ptSlabRepository.FindBy(n => n.PTSlabCode == ptSlabCode).FirstOrDefault();

                if (objAI_MPTSlab != null)
                {
                    objAI_MPTSlab.ObsInd = "Y";
                    uow.Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Soft-deletes a salary code by code; AddOrUpdateSlaryCodes with the same code makes it
        /// active again.
        /// </summary>
        public bool DeleteSalaryCode(string salaryCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryCodeRepositor saCodeRepositor = new SalaryCodeRepositor(uow);

                AI_MSalaryCode objAI_MSalaryCode = saCodeRepositor.FindBy(n => n.SalaryCode == salaryCode).FirstOrDefault();

                if (objAI_MSalaryCode != null)
                {
                    objAI_MSalaryCode.ObsInd = "Y";
                    uow.Save();
                }
            }

            // Callers get true whether a row was found or not.
            return true;
        }

        #endregion Delete

    }
}
