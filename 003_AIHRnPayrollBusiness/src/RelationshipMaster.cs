/*
 * Reads and maintains the links between branches and their master records: departments, dated
 * holidays, weekly days off, leave types, salary codes, PT slabs, financial years, and the salary
 * and tax partitions with their mappers. It also counts the leave days in a date range. Each
 * method that touches data opens its own unit of work from GetUOW.GetUOWInstance, builds the
 * repositories it needs on it, and calls uow.Save() before the unit of work is disposed, so no
 * state is shared between calls. Links are marked obsolete by setting ObsInd to "Y", and most
 * readers keep only rows with ObsInd "N"; only the two partition mappers are removed with the
 * repository's Delete. Each public AddOrUpdate or Delete method passes a flag to one private
 * method, which finds the existing row and then updates it, reactivates it, marks it obsolete or
 * inserts a new one. DateDifferance combines GetBranchHolidays, GetNoWeeklyHolidays and
 * GetBranchWeeklyHolidays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTec;
using RenroTec.Repositories;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;

namespace AI_HRnPayrollBusiness
{
    /// <summary>
    /// The class has no fields, so any instance can serve any call. A method that calls others,
    /// such as DateDifferance, opens one unit of work per inner call in turn.
    /// </summary>
    public class RelationshipMaster
    {
        /// <summary>
        /// Returns every active branch-department link with both descriptions filled in. The
        /// description lookups match on code alone and do not filter ObsInd, so a link whose branch
        /// or department is now obsolete still gets its description.
        /// </summary>
        public List<RMBranchDepartmentDTO> GetBranchDepartments()
        {
            List<RMBranchDepartmentDTO> list = new List<RMBranchDepartmentDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchDepartMentRepository objRMBranchDepartmentRepository = new BranchDepartMentRepository(uow);
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                // ToList materialises the active links first. The loop then walks a list, and the
                // per-row lookups run against the repositories separately.
                var datas = objRMBranchDepartmentRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
                foreach (var brDepObj in datas)
                {
                    var res = new RMBranchDepartmentDTO()
                    {
                        BranchCode = brDepObj.BranchCode,
                        DepartmentCode = brDepObj.DepartmentCode
                    };
                    // GetAll on the branch repository runs once for each link, and the first
                    // branch with a matching code supplies the text.
                    res.BranchDescription = objBranchRepository.GetAll().Where(D => D.BranchCode == brDepObj.BranchCode).FirstOrDefault().Description;
                    res.Description = objDepartMentRepository.GetAll().Where(D => D.DepartmentCode == brDepObj.DepartmentCode).FirstOrDefault().Description;
                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the branch's active weekly-day-off rows. GetNoWeeklyHolidays reads this to learn
        /// which weekdays to count. A branch code with no rows gives an empty list.
        /// </summary>
        public List<AI_RMBranchWeeklyHoliday> GetBranchWeeklyHolidays(string branchCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchWeeklyHolidayRepository objBranchWeeklyHolidayRepository = new BranchWeeklyHolidayRepository(uow);
                // ToList runs the query inside the using block, before the unit of work is
                // disposed. Returning the bare query would defer its execution until after
                // disposal.
                return objBranchWeeklyHolidayRepository.GetAll().Where(D => D.ObsInd == "N" && D.BranchCode == branchCode).ToList();
            }
        }

        /// <summary>
        /// Branch-filtered overload of GetBranchDepartments. BranchDescription is never set here.
        /// Only the department description is looked up, and every returned row carries the
        /// requested branch code.
        /// </summary>
        public List<RMBranchDepartmentDTO> GetBranchDepartments(string branchCode)
        {
            List<RMBranchDepartmentDTO> list = new List<RMBranchDepartmentDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchDepartMentRepository objRMBranchDepartmentRepository = new BranchDepartMentRepository(uow);
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                // The branch filter and the ObsInd filter are applied together, so links that
                // DeleteBranchDepartment marked obsolete are left out.
                var datas = objRMBranchDepartmentRepository.GetAll().Where(D => D.ObsInd == "N" && D.BranchCode == branchCode).ToList();
                foreach (var brDepObj in datas)
                {
                    var res = new RMBranchDepartmentDTO()
                    {
                        BranchCode = brDepObj.BranchCode,
                        DepartmentCode = brDepObj.DepartmentCode
                    };
                    res.Description = objDepartMentRepository.GetAll().Where(D => D.DepartmentCode == brDepObj.DepartmentCode).FirstOrDefault().Description;
                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the active branch-holiday links for all branches. HolidayDate comes from the
        /// link row, not from the holiday master, so the same holiday code can carry a different
        /// date per branch. DateDifferance narrows this list to one branch.
        /// </summary>
        public List<RMBranchHolidayDTO> GetBranchHolidays()
        {
            List<RMBranchHolidayDTO> list = new List<RMBranchHolidayDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchHolidayRepository objBranchHolidayRepository = new BranchHolidayRepository(uow);
                HolidayRepository objHolidayRepository = new HolidayRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                var datas = objBranchHolidayRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
                foreach (var brHolidayObj in datas)
                {
                    var res = new RMBranchHolidayDTO()
                    {
                        BranchCode = brHolidayObj.BranchCode,
                        HolidayCode = brHolidayObj.HolidayCode,
                        HolidayDate = brHolidayObj.HolidayDate
                    };
                    res.BranchDescription = objBranchRepository.GetAll().Where(D => D.BranchCode == brHolidayObj.BranchCode).FirstOrDefault().Description;
                    // Only the description comes from the holiday master, matched by code. The
                    // date shown is still the link's own.
                    res.Description = objHolidayRepository.GetAll().Where(D => D.HolidayCode == brHolidayObj.HolidayCode).FirstOrDefault().Description;
                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the active branch-leave links. Days, isPaidLeave and SupportingDocRequired are
        /// copied exactly as stored on the link. The branch and leave-type descriptions come from
        /// their masters, matched by code without an ObsInd filter.
        /// </summary>
        public List<RMBranchLeaveDTO> GetBranchLeaves()
        {
            List<RMBranchLeaveDTO> list = new List<RMBranchLeaveDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchLeavesRepository objRMBranchLeavesRepository = new BranchLeavesRepository(uow);
                LeaveTypesRepository objLeaveTypeRepository = new LeaveTypesRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                var datas = objRMBranchLeavesRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
                foreach (var brLeaveObj in datas)
                {
                    var res = new RMBranchLeaveDTO()
                    {
                        BranchCode = brLeaveObj.BranchCode,
                        LeaveCode = brLeaveObj.LeaveCode,
                        Days = brLeaveObj.Days,
                        isPaidLeave = brLeaveObj.isPaidLeave,
                        SupportingDocRequired = brLeaveObj.SupportingDocRequired
                    };
                    res.BranchDescription = objBranchRepository.GetAll().Where(D => D.BranchCode == brLeaveObj.BranchCode).FirstOrDefault().Description;
                    res.Description = objLeaveTypeRepository.GetAll().Where(D => D.LeaveCode == brLeaveObj.LeaveCode).FirstOrDefault().Description;
                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Same shape as GetBranchDepartments, but a branch or salary code missing from its master
        /// leaves that description at its default and the row is still returned.
        /// </summary>
        public List<RMBranchSalaryDTO> GetBranchSalary()
        {
            List<RMBranchSalaryDTO> list = new List<RMBranchSalaryDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryBranchCodeRepository objSalaryBranchCodeRepository = new SalaryBranchCodeRepository(uow);
                SalaryCodeRepositor objSalaryCodeRepositor = new SalaryCodeRepositor(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                var datas = objSalaryBranchCodeRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
                foreach (var brSalaryObj in datas)
                {
                    var res = new RMBranchSalaryDTO()
                    {
                        BranchCode = brSalaryObj.BranchCode,
                        SalaryCode = brSalaryObj.SalaryCode,
                        IsAvailable = brSalaryObj.IsAvailable,
                        SequenceNo = brSalaryObj.SequenceNo
                    };
                    // FirstOrDefault yields null when no branch carries this code. The null check
                    // keeps the link in the result with BranchDescription unset.
                    AI_MBranches objMbranches = objBranchRepository.GetAll().Where(D => D.BranchCode == brSalaryObj.BranchCode).FirstOrDefault();
                    if (objMbranches != null)
                        res.BranchDescription = objMbranches.Description;

                    // The salary description follows the same rule. A code absent from the
                    // salary-code master leaves Description at its default.
                    AI_MSalaryCode objSalCode = objSalaryCodeRepositor.GetAll().Where(D => D.SalaryCode == brSalaryObj.SalaryCode).FirstOrDefault();
                    if (objSalCode != null)
                        res.Description = objSalCode.Description;

                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Same null-tolerant pattern for PT slab links.
        /// </summary>
        public List<RMBranchPTSlabDTO> GetBranchPTSlab()
        {
            List<RMBranchPTSlabDTO> list = new List<RMBranchPTSlabDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                PTSlabBranchRepository objPTSlabBranchRepository = new PTSlabBranchRepository(uow);
                PTSlabRepository objPTSlabRepository = new PTSlabRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                // Rows with ObsInd "Y" are left out. DeleteBranchPTSlab sets that value, so
                // deleted slab links disappear from this list.
                var datas = objPTSlabBranchRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
                foreach (var brPTSlabObj in datas)
                {
                    var res = new RMBranchPTSlabDTO()
                    {
                        BranchCode = brPTSlabObj.BranchCode,
                        PTSlabCode = brPTSlabObj.PTSlabCode,
                        IsAvailable = brPTSlabObj.IsAvailable,
                        SequenceNo = brPTSlabObj.SequenceNo
                    };
                    AI_MBranches objMbranches = objBranchRepository.GetAll().Where(D => D.BranchCode == brPTSlabObj.BranchCode).FirstOrDefault();
                    if (objMbranches != null)
                        res.BranchDescription = objMbranches.Description;

                    AI_MPTSlab objMPTSlab = objPTSlabRepository.GetAll().Where(D => D.PTSlabCode == brPTSlabObj.PTSlabCode).FirstOrDefault();
                    if (objMPTSlab != null)
                        res.Description = objMPTSlab.Description;

                    list.Add(res);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns active financial-year rows for every branch as entities. The two
        /// GetFinancialYear overloads shape the same table into DTOs instead.
        /// </summary>
        public List<AI_RMFinancialYear> GetFinancialYears()
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                FinancialYearRepository objFinancialYearRepository = new FinancialYearRepository(uow);
                return objFinancialYearRepository.GetAll().Where(D => D.ObsInd == "N").ToList();
            }
        }

        /// <summary>
        /// Returns all mapper rows whose BranchFinSalCode matches, with no ObsInd filter.
        /// DeleteSalaryPartitionMapper removes these rows outright instead of flagging them. Rows
        /// come back in repository order and are not sorted by Sequence.
        /// </summary>
        public List<AI_RMSalaryPartitionMapper> GetSalaryPartitionMapper(string branchFinSalCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                RMSalaryPartitionMapperRepository objRMSalaryPartitionMapperRepository = new RMSalaryPartitionMapperRepository(uow);
                return objRMSalaryPartitionMapperRepository.GetAll().Where(D => D.BranchFinSalCode == branchFinSalCode).ToList();
            }
        }

        /// <summary>
        /// Tax counterpart of GetSalaryPartitionMapper. branchTaxSalCode is compared with
        /// BranchPTCode, the key of the parent tax partition.
        /// </summary>
        public List<AI_RMTaxPartitionMapper> GetTaxPartitionMapper(string branchTaxSalCode)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                TaxPatitionMapperRepository objTaxPatitionMapperRepository = new TaxPatitionMapperRepository(uow);
                return objTaxPatitionMapperRepository.GetAll().Where(D => D.BranchPTCode == branchTaxSalCode).ToList();
            }
        }

        /// <summary>
        /// Returns active salary partitions in ascending LastModifiedDate order, so the most
        /// recently edited partition comes last. Each row's SalaryDescription is found by code in
        /// the salary-code master, including obsolete codes.
        /// </summary>
        public List<AI_RMSalaryPartitionDTO> GetSalaryPartitions()
        {
            List<AI_RMSalaryPartitionDTO> list = new List<AI_RMSalaryPartitionDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryPatitionRepository objRMSalaryPartitionRepository = new SalaryPatitionRepository(uow);
                SalaryCodeRepositor objSalaryCodeRepositor = new SalaryCodeRepositor(uow);
                // FindBy applies the ObsInd filter, and OrderBy then sorts only the active rows
                // before ToList materialises them.
                var datas = objRMSalaryPartitionRepository.FindBy(D => D.ObsInd == "N").OrderBy(A => A.LastModifiedDate).ToList();
                if (datas != null && datas.Count > 0)
                {
                    foreach (var objAI_RMSalaryPartition in datas)
                    {

                        // The whole salary-code table is loaded with GetAll().ToList() for each
                        // partition. List.Find then returns the first code whose SalaryCode
                        // matches.
                        var res = new AI_RMSalaryPartitionDTO()
                        {
                            BranchCode = objAI_RMSalaryPartition.BranchCode,
                            BranchFinSalCode = objAI_RMSalaryPartition.BranchFinSalCode,
                            Expression = objAI_RMSalaryPartition.Expression,
                            FinancialCode = objAI_RMSalaryPartition.FinancialCode,
                            From = objAI_RMSalaryPartition.From,
                            SalaryCode = objAI_RMSalaryPartition.SalaryCode,
                            SalaryDescription = objSalaryCodeRepositor.GetAll().ToList().Find(A => A.SalaryCode == objAI_RMSalaryPartition.SalaryCode).Description,
                            Value = objAI_RMSalaryPartition.Value,
                            To = objAI_RMSalaryPartition.To
                        };
                        list.Add(res);
                    }
                }

                // The list is returned from inside the using block. It is fully built by then, so
                // disposal of the unit of work does not affect it.
                return list;
            }
        }

        /// <summary>
        /// Tax counterpart of GetSalaryPartitions. Active tax partitions are ordered by
        /// LastModifiedDate, and TaxDescription comes from the PT slab master matched on
        /// PTSlabCode.
        /// </summary>
        public List<AI_RMTaxPartitionDTO> GetTaxPartitions()
        {
            List<AI_RMTaxPartitionDTO> list = new List<AI_RMTaxPartitionDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                TaxPartitionRepository objRMTaxPartitionRepository = new TaxPartitionRepository(uow);
                PTSlabRepository objPTSlabRepository = new PTSlabRepository(uow);
                var datas = objRMTaxPartitionRepository.FindBy(D => D.ObsInd == "N").OrderBy(A => A.LastModifiedDate).ToList();
                if (datas != null && datas.Count > 0)
                {
                    foreach (var objAI_RMTaxPartition in datas)
                    {

                        // The PT slab table is reloaded for each tax partition, and List.Find
                        // takes the first slab whose code matches.
                        var res = new AI_RMTaxPartitionDTO()
                        {
                            BranchCode = objAI_RMTaxPartition.BranchCode,
                            BranchPTCode = objAI_RMTaxPartition.BranchPTCode,
                            Expression = objAI_RMTaxPartition.Expression,
                            FinancialCode = objAI_RMTaxPartition.FinancialCode,
                            From = objAI_RMTaxPartition.From,
                            PTSlabCode = objAI_RMTaxPartition.PTSlabCode,
                            TaxDescription = objPTSlabRepository.GetAll().ToList().Find(A => A.PTSlabCode == objAI_RMTaxPartition.PTSlabCode).Description,
                            Value = objAI_RMTaxPartition.Value,
                            To = objAI_RMTaxPartition.To
                        };
                        list.Add(res);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Inserts one notification whose NotifyId comes from Utilities.GenerateUniqueID("NT").
        /// branchCode is not checked against the branch master. The method returns true once Save
        /// returns, and an exception from Save propagates to the caller.
        /// </summary>
        public bool AddNotification(string branchCode, string subject, string description, DateTime date)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                NotificationRepository objNotificationRepository = new NotificationRepository(uow);
                AI_RMBranchNotification objNotification = new AI_RMBranchNotification();
                objNotification.NotifyId = Utilities.GenerateUniqueID("NT");
                objNotification.BranchCode = branchCode;
                objNotification.Date = date;
                objNotification.Description = description;
                objNotification.Subject = subject;
                objNotificationRepository.Add(objNotification);
                uow.Save();
            }
            return true;
        }

        /// <summary>
        /// Shared engine behind AddOrUpdateBranchDepartment and DeleteBranchDepartment. Both the
        /// branch and the department must be active; if either is missing or obsolete, nothing is
        /// written and the method still returns true. It returns false only for a delete request
        /// when no link exists at all. A delete request never inserts a row.
        /// </summary>
        private bool AddOrUpdateOrDeleteBranchDepartment(string branchcode, string departmentCode, string userId, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchDepartMentRepository objRMBranchDepartmentRepository = new BranchDepartMentRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                DepartMentRepository objDepartMentRepository = new DepartMentRepository(uow);
                // Only active masters count. A branch or department with ObsInd "Y" makes the
                // whole call a no-op.
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objDepart = objDepartMentRepository.GetAll().Where(n => n.DepartmentCode == departmentCode && n.ObsInd == "N").FirstOrDefault();
                if (objBranch != null && objDepart != null)
                {
                    // The lookup ignores ObsInd, so an obsolete link is found here instead of a
                    // duplicate being inserted, and an update makes it active again.
                    var obj = objRMBranchDepartmentRepository.GetAll().Where(n => n.DepartmentCode == departmentCode && n.BranchCode == branchcode).FirstOrDefault();
                    if (obj != null)
                    {
                        // A false flag marks the link obsolete, and a true flag makes it active
                        // again. No other field of the link changes.
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                            obj.ObsInd = "N";
                        // The audit fields are stamped on both delete and reactivation. There is
                        // no separate update call; Save writes the changes made to the entity that
                        // was loaded through this same unit of work.
                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                    }
                    else
                    {
                        // A delete of a link that was never created reports false instead of
                        // inserting anything.
                        if (!isAddOrUpdate)
                            return false;
                        // A new link gets a DepBranchCode from GenerateUniqueID("BD") and starts
                        // active.
                        var objAI_RMBranchDepartment = new AI_RMBranchDepartment()
                        {
                            DepBranchCode = Utilities.GenerateUniqueID("BD"),
                            DepartmentCode = departmentCode,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMBranchDepartmentRepository.Add(objAI_RMBranchDepartment);
                        uow.Save();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the link, or reactivates it if it was marked obsolete. A repeated call for an
        /// active link only refreshes the audit fields.
        /// </summary>
        public bool AddOrUpdateBranchDepartment(string branchcode, string departmentCode, string userId)
        {
            return AddOrUpdateOrDeleteBranchDepartment(branchcode, departmentCode, userId, true);
        }

        /// <summary>
        /// Clears every active weekly holiday of the branch at once, not a single day. The 0 passed
        /// as dayofweek is ignored on the delete path.
        /// </summary>
        public bool DeleteBranchWeeklyHoliday(string branchcode, string userId)
        {
            return AddorDeleteBranchWeeklyHoliday(branchcode, 0, userId, false);
        }

        /// <summary>
        /// Adds one weekday for the branch. GetNoWeeklyHolidays reads the number as a
        /// System.DayOfWeek value, so 0 is Sunday and 6 is Saturday. Existing rows are not checked,
        /// and two rows for the same day are each counted by GetNoWeeklyHolidays.
        /// </summary>
        public bool AddBranchWeeklyHoliday(string branchcode, int dayofweek, string userId)
        {
            return AddorDeleteBranchWeeklyHoliday(branchcode, dayofweek, userId, true);
        }

        /// <summary>
        /// Counts the days from StartDate to EndDate, both inclusive, that fall on one of the
        /// branch's weekly holidays. Any date found in listRMBranchHolidayDTOCounted is skipped
        /// first, so DateDifferance does not subtract a dated holiday that lands on a weekly day
        /// off twice. A null or empty holiday list skips nothing.
        /// </summary>
        public int GetNoWeeklyHolidays(DateTime StartDate, DateTime EndDate, string branchCode, List<RMBranchHolidayDTO> listRMBranchHolidayDTOCounted)
        {
            var res = new List<DateTime>();
            // The loop steps one day at a time. If StartDate is later than EndDate it never runs,
            // and the method returns 0.
            for (DateTime day = StartDate; day <= EndDate; day = day.AddDays(1))
            {
                // Every day in range is a candidate unless it equals a listed holiday date. Both
                // sides pass through ConvertToDateTime before they are compared.
                if (listRMBranchHolidayDTOCounted != null && listRMBranchHolidayDTOCounted.Count > 0)
                {
                    bool isHoliday = false;
                    foreach (var item in listRMBranchHolidayDTOCounted)
                    {
                        // The scan goes on after a match, but one match is enough to drop the day.
                        if (item.HolidayDate.ConvertToDateTime() == day.ConvertToDateTime())
                            isHoliday = true;
                    }
                    if (!isHoliday)
                        res.Add(day);
                }
                else
                    res.Add(day);
            }
            // res now holds only the days that are not dated holidays. Each active weekly-holiday
            // row adds the count of those days whose weekday matches it.
            int countOfWeeklyHolidays = 0;
            var datas = GetBranchWeeklyHolidays(branchCode);
            if (datas != null)
                datas.ForEach(A => countOfWeeklyHolidays += res.Where(day => Enum.GetName(typeof(DayOfWeek), day.DayOfWeek) == Enum.GetName(typeof(DayOfWeek), A.DayOfWeek.GetValueOrDefault())).ToList().Count);
            return countOfWeeklyHolidays;
        }

        /// <summary>
        /// Returns the leave days between two date strings for one branch as a zero-padded whole
        /// number such as "05". It returns an empty string if either string fails
        /// DateTime.TryParse. Both end days count fully; the branch's dated holidays in the range
        /// and its weekly holidays on the remaining days are then subtracted.
        /// </summary>
        public string DateDifferance(string from, string to, string branchCode)
        {
            int noOfHoliDays = 0;
            List<RMBranchHolidayDTO> listRMBranchHolidayDTOCounted = null;
            // The from bound is set to the start of the day and the to bound to 23:59. One minute
            // is added later, so the span covers both end dates completely.
            TimeSpan FromTime = new TimeSpan(0, 00, 0);
            TimeSpan ToTime = new TimeSpan(23, 59, 0);
            DateTime dtFrom;
            DateTime dtTo;
            // Both parses must succeed. If the first one fails, the second is never tried and the
            // empty string is returned.
            if (DateTime.TryParse(from, out dtFrom) && DateTime.TryParse(to, out dtTo))
            {
                // GetBranchHolidays loads every branch's active holidays, and FindAll keeps only
                // this branch's rows.
                var holidays = GetBranchHolidays().FindAll(A => A.BranchCode == branchCode);
                if (holidays != null)
                {
                    // Only holidays whose converted date lies between dtFrom and dtTo are
                    // subtracted. This same list goes to GetNoWeeklyHolidays, so those dates are
                    // not counted again as weekly days off.
                    listRMBranchHolidayDTOCounted = holidays.FindAll(A => A.HolidayDate.ConvertToDateTime() >= dtFrom && A.HolidayDate.ConvertToDateTime() <= dtTo);
                    noOfHoliDays = listRMBranchHolidayDTOCounted.Count;
                }
                // Weekly holidays are counted with dtFrom and dtTo as parsed, before their times
                // are rebuilt below.
                var countOfWeeklyHolidays = GetNoWeeklyHolidays(dtFrom, dtTo, branchCode, listRMBranchHolidayDTOCounted);
                // Each bound is rebuilt by formatting the short date with the TimeSpan text and
                // parsing the result again. This puts dtFrom at 00:00 and dtTo at 23:59 on their
                // own dates.
                DateTime.TryParse(string.Format("{0} {1}", dtFrom.ToShortDateString(), FromTime.ToString()), out dtFrom);
                DateTime.TryParse(string.Format("{0} {1}", dtTo.ToShortDateString(), ToTime.ToString()), out dtTo);
                // Example: Monday to the following Sunday gives 6 days 23:59, and the extra minute
                // makes exactly 7. With a dated holiday on Wednesday and Sunday as the weekly
                // holiday, noOfHoliDays is 1 and the weekly count is 1, so 7 − 1 − 1 = 5. If the
                // dated holiday fell on that Sunday instead, the weekly count drops to 0 and the
                // result is 6.
                TimeSpan ts = dtTo - dtFrom;
                ts = ts.Add(new TimeSpan(00, 01, 00));
                double result = ts.TotalDays;
                result = result - noOfHoliDays - countOfWeeklyHolidays;
                // The "00" format pads to at least two digits and rounds any fraction, so 5
                // becomes "05" and 12 stays "12".
                return result.ToString("00");
            }
            return string.Empty;
        }

        /// <summary>
        /// Engine for weekly holidays; it always returns true. A delete marks every active row of
        /// the branch obsolete in one Save. An add inserts a new active row keyed by
        /// GenerateUniqueID("WH") without checking the branch master or existing rows.
        /// </summary>
        private bool AddorDeleteBranchWeeklyHoliday(string branchcode, int dayofweek, string userId, bool isAdd)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchWeeklyHolidayRepository objBranchWeeklyHolidayRepository = new BranchWeeklyHolidayRepository(uow);
                // These rows feed only the delete path. There, only ObsInd changes; LastModifiedBy
                // and LastModifiedDate keep their stored values.
                var objWeeklyHolidays = objBranchWeeklyHolidayRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").ToList();
                if (!isAdd)
                {
                    foreach (var item in objWeeklyHolidays)
                    {
                        item.ObsInd = "Y";
                    }
                    uow.Save();
                }
                else
                {
                    // userId is stamped only on the new row, as LastModifiedBy together with the
                    // current time.
                    var objAI_RMBranchWeeklyHoliday = new AI_RMBranchWeeklyHoliday();
                    objAI_RMBranchWeeklyHoliday.WeeklyHoliday = Utilities.GenerateUniqueID("WH");
                    objAI_RMBranchWeeklyHoliday.BranchCode = branchcode;
                    objAI_RMBranchWeeklyHoliday.DayOfWeek = dayofweek;
                    objAI_RMBranchWeeklyHoliday.LastModifiedBy = userId;
                    objAI_RMBranchWeeklyHoliday.LastModifiedDate = DateTime.Now;
                    objAI_RMBranchWeeklyHoliday.ObsInd = "N";
                    objBranchWeeklyHolidayRepository.Add(objAI_RMBranchWeeklyHoliday);
                    uow.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Works like the branch-department method. An existing link, active or obsolete, is
        /// matched on holiday code and branch. On update HolidayDate is changed and the link is
        /// active again.
        /// </summary>
        private bool AddOrUpdateorDeleteBranchHoliday(string branchcode, string holidayCode, string userId, DateTime dtHolidayDate, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchHolidayRepository objRMBranchHolidayRepository = new BranchHolidayRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                HolidayRepository objHolidayRepository = new HolidayRepository(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objHoliday = objHolidayRepository.GetAll().Where(n => n.HolidayCode == holidayCode && n.ObsInd == "N").FirstOrDefault();

                // Both the branch and the holiday must be active. Otherwise nothing is written and
                // true is returned.
                if (objBranch != null && objHoliday != null)
                {
                    // On a delete, HolidayDate keeps its stored value. The DateTime.MinValue that
                    // DeleteBranchHoliday passes is never written.
                    var obj = objRMBranchHolidayRepository.GetAll().Where(n => n.HolidayCode == holidayCode && n.BranchCode == branchcode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                        {
                            obj.HolidayDate = dtHolidayDate;
                            obj.ObsInd = "N";
                        }
                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                    }
                    else
                    {
                        // Deleting a branch holiday that was never linked returns false and
                        // inserts nothing.
                        if (!isAddOrUpdate)
                            return false;
                        var objAI_RMBranchHoliday = new AI_RMBranchHoliday()
                        {
                            BranchHolCode = Utilities.GenerateUniqueID("BH"),
                            HolidayCode = holidayCode,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                            HolidayDate = dtHolidayDate
                        };
                        objRMBranchHolidayRepository.Add(objAI_RMBranchHoliday);
                        uow.Save();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Calling again for the same branch and holiday code moves the existing link to the new
        /// date instead of adding a second row.
        /// </summary>
        public bool AddOrUpdateBranchHoliday(string branchcode, string holidayCode, string userId, DateTime dtHolidayDate)
        {
            return AddOrUpdateorDeleteBranchHoliday(branchcode, holidayCode, userId, dtHolidayDate, true);
        }

        /// <summary>
        /// Works like the branch-department method. On update it overwrites days, the paid-leave
        /// flag and the document flag, and reactivates a soft-deleted link.
        /// </summary>
        private bool AddOrUpdateorDeleteBranchLeave(string branchcode, string leaveCode, string userId, int days, string isPaidLeave, string supportingDocumentsRequired, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                BranchLeavesRepository objRMBranchLeavesRepository = new BranchLeavesRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                LeaveTypesRepository objLeaveTypesRepository = new LeaveTypesRepository(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objLeavetype = objLeaveTypesRepository.GetAll().Where(n => n.LeaveCode == leaveCode && n.ObsInd == "N").FirstOrDefault();

                // Both the branch and the leave type must be active. Otherwise the call writes
                // nothing and returns true.
                if (objBranch != null && objLeavetype != null)
                {
                    // The match uses leave code and branch regardless of ObsInd. A repeat add
                    // therefore reuses the first matching row, even one marked obsolete.
                    var obj = objRMBranchLeavesRepository.GetAll().Where(n => n.LeaveCode == leaveCode && n.BranchCode == branchcode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                        {
                            obj.isPaidLeave = isPaidLeave;
                            obj.SupportingDocRequired = supportingDocumentsRequired;
                            obj.Days = days;
                            obj.ObsInd = "N";
                        }
                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                    }
                    else
                    {
                        // A delete request for a leave link that does not exist returns false.
                        if (!isAddOrUpdate)
                            return false;
                        var objAI_RMBranchLeaves = new AI_RMBranchLeaves()
                        {
                            BranchLeaveCode = Utilities.GenerateUniqueID("BL"),
                            LeaveCode = leaveCode,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            isPaidLeave = isPaidLeave,
                            SupportingDocRequired = supportingDocumentsRequired,
                            Days = days,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMBranchLeavesRepository.Add(objAI_RMBranchLeaves);
                        uow.Save();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The same call both adds and edits. The entitlement values given here replace the stored
        /// ones on any existing link for that branch and leave code.
        /// </summary>
        public bool AddOrUpdateBranchLeave(string branchcode, string leaveCode, string userId, int days, string isPaidLeave, string supportingDocuments)
        {
            return AddOrUpdateorDeleteBranchLeave(branchcode, leaveCode, userId, days, isPaidLeave, supportingDocuments, true);
        }

        /// <summary>
        /// Engine for branch financial years. Only the branch must be active. The row is found by
        /// FinancialCode and branch together, ignoring ObsInd. An update overwrites the start and
        /// end month and year and isPresentYear and reactivates the row; a delete only marks it
        /// obsolete.
        /// </summary>
        private bool AddOrUpdateorDeleteBrancFinancialYear(string branchcode, string financialCode, string userId, int startmonth, int endmonth, int startyear, int endyear, string ispresentYear, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                FinancialYearRepository objBranchFinancialYearRepository = new FinancialYearRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                if (objBranch != null)
                {
                    // Matching needs both codes, so the same FinancialCode under another branch is
                    // a different row. The partition methods below look a financial year up by
                    // code alone.
                    var obj = objBranchFinancialYearRepository.GetAll().Where(n => n.FinancialCode == financialCode && n.BranchCode == branchcode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                        {
                            obj.ObsInd = "Y";
                        }
                        else
                        {
                            obj.StartYear = startyear;
                            obj.StartMonth = startmonth;
                            obj.EndYear = endyear;
                            obj.EndMonth = endmonth;
                            obj.isPresentYear = ispresentYear;
                            obj.ObsInd = "N";
                        }

                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                    }
                    else
                    {
                        // Deleting a financial year that does not exist for this branch returns
                        // false.
                        if (!isAddOrUpdate)
                            return false;
                        // A null or empty financialCode gets a generated code from
                        // Utilities.GenerateUniqueID; any other value is used as given. The method
                        // returns only true, not the code.
                        var objAI_RMBranchFinancialYear = new AI_RMFinancialYear()
                        {
                            FinancialCode = string.IsNullOrEmpty(financialCode) ? Utilities.GenerateUniqueID("BL") : financialCode,
                            StartYear = startyear,
                            StartMonth = startmonth,
                            EndYear = endyear,
                            EndMonth = endmonth,
                            isPresentYear = ispresentYear,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objBranchFinancialYearRepository.Add(objAI_RMBranchFinancialYear);
                        uow.Save();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds or edits a branch financial year. The four int arguments are written as given; no
        /// check relates the start month and year to the end month and year.
        /// </summary>
        public bool AddOrUpdateBrancFinancialYear(string branchcode, string financialCode, string userId, int startmonth, int endmonth, int startyear, int endyear, string ispresentYear)
        {
            return AddOrUpdateorDeleteBrancFinancialYear(branchcode, financialCode, userId, startmonth, endmonth, startyear, endyear, ispresentYear, true);
        }

        /// <summary>
        /// Engine for salary partition mappers; no master records are checked. The row is found by
        /// primaryKey, stored as BranchFinSalCodeChild, alone. BranchFinSalCode and SequenceNo are
        /// written only when the row is created. An update changes only SalaryCode and
        /// ArthematicValue. A delete removes the row with Delete, so it cannot be reactivated
        /// later.
        /// </summary>
        private bool AddOrUpdateorDeleteSalaryPartitionMapper(string primaryKey, string BranchFinSalCode, int SequenceNo, string salaryCode, string ArthematicValue, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                RMSalaryPartitionMapperRepository objRMSalaryPartitionMapperRepository = new RMSalaryPartitionMapperRepository(uow);
                var obj = objRMSalaryPartitionMapperRepository.FindBy(A => A.BranchFinSalCodeChild == primaryKey).FirstOrDefault();
                if (obj != null)
                {
                    if (!isAddOrUpdate)
                        objRMSalaryPartitionMapperRepository.Delete(obj);
                    else
                    {
                        obj.SalaryCode = salaryCode;
                        obj.ArthematicValue = ArthematicValue;
                    }
                    // One Save commits either the removal or the two changed fields.
                    uow.Save();
                }
                else
                {
                    // Deleting a mapper that does not exist returns false.
                    if (!isAddOrUpdate)
                        return false;

                    var objAI_RMSalaryPartitionMapper = new AI_RMSalaryPartitionMapper()
                    {
                        BranchFinSalCodeChild = primaryKey,
                        BranchFinSalCode = BranchFinSalCode,
                        SalaryCode = salaryCode,
                        Sequence = SequenceNo,
                        ArthematicValue = ArthematicValue
                    };
                    objRMSalaryPartitionMapperRepository.Add(objAI_RMSalaryPartitionMapper);
                    uow.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Tax counterpart of the salary mapper engine, keyed by BranchPTCodeChild. An update
        /// changes only PTSlabCode and ArthematicValue, and a delete removes the row for good.
        /// </summary>
        private bool AddOrUpdateorDeleteTaxPartitionMapper(string primaryKey, string BranchTaxSalCode, int SequenceNo, string ptTaxCode, string ArthematicValue, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                TaxPatitionMapperRepository objTaxPatitionMapperRepository = new TaxPatitionMapperRepository(uow);
                var obj = objTaxPatitionMapperRepository.FindBy(A => A.BranchPTCodeChild == primaryKey).FirstOrDefault();
                if (obj != null)
                {
                    if (!isAddOrUpdate)
                        objTaxPatitionMapperRepository.Delete(obj);
                    else
                    {
                        obj.PTSlabCode = ptTaxCode;
                        obj.ArthematicValue = ArthematicValue;
                    }
                    // One Save commits either the removal or the updated slab code and value.
                    uow.Save();
                }
                else
                {
                    if (!isAddOrUpdate)
                        return false;

                    var objAI_RMTaxPartitionMapper = new AI_RMTaxPartitionMapper()
                    {
                        BranchPTCodeChild = primaryKey,
                        BranchPTCode = BranchTaxSalCode,
                        PTSlabCode = ptTaxCode,
                        Sequence = SequenceNo,
                        ArthematicValue = ArthematicValue
                    };
                    objTaxPatitionMapperRepository.Add(objAI_RMTaxPartitionMapper);
                    uow.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// primaryKey identifies the mapper row. If that key already exists, BranchTaxSalCode and
        /// SequenceNo are ignored and only the slab code and value change.
        /// </summary>
        public bool AddOrUpdateTaxPartitionMapper(string primaryKey, string BranchTaxSalCode, int SequenceNo, string ptTaxCode, string ArthematicValue)
        {
            return AddOrUpdateorDeleteTaxPartitionMapper(primaryKey, BranchTaxSalCode, SequenceNo, ptTaxCode, ArthematicValue, true);
        }

        /// <summary>
        /// Same rule for salary mappers: an existing primaryKey keeps its BranchFinSalCode and
        /// Sequence, and only SalaryCode and ArthematicValue are replaced.
        /// </summary>
        public bool AddOrUpdateSalaryPartitionMapper(string primaryKey, string BranchFinSalCode, int SequenceNo, string salaryCode, string ArthematicValue)
        {
            return AddOrUpdateorDeleteSalaryPartitionMapper(primaryKey, BranchFinSalCode, SequenceNo, salaryCode, ArthematicValue, true);
        }

        /// <summary>
        /// Engine for salary partitions. It returns the BranchFinSalCode of the row it touched, or
        /// an empty string. The branch, the financial year and the salary code must all be active.
        /// The financial year is matched by code only, so a year from another branch also passes.
        /// </summary>
        private string AddOrUpdateorDeleteBranchSalaryPartition(string BranchFinSalCode, string branchcode, string financialCode, string salaryCode, string userId, int from, int to, int value, string expression, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryPatitionRepository objRMSalaryPartitionRepository = new SalaryPatitionRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                FinancialYearRepository objBranchFinancialYearRepository = new FinancialYearRepository(uow);
                SalaryCodeRepositor objSalaryCodeRepositor = new SalaryCodeRepositor(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objBranchFinancialYear = objBranchFinancialYearRepository.GetAll().Where(n => n.FinancialCode == financialCode && n.ObsInd == "N").FirstOrDefault();
                var objSalCode = objSalaryCodeRepositor.GetAll().Where(n => n.SalaryCode == salaryCode && n.ObsInd == "N").FirstOrDefault();

                if (objBranch != null && objBranchFinancialYear != null && objSalCode != null)
                {
                    // The lookup uses BranchFinSalCode alone and ignores ObsInd, so a reused key
                    // also finds an obsolete row.
                    var obj = objRMSalaryPartitionRepository.GetAll().Where(n => n.BranchFinSalCode == BranchFinSalCode).FirstOrDefault();
                    if (obj != null)
                    {
                        // A delete marks the row obsolete. An update overwrites From, To,
                        // Expression and Value only; ObsInd, FinancialCode, SalaryCode and
                        // BranchCode keep their stored values.
                        if (!isAddOrUpdate)
                        {
                            obj.ObsInd = "Y";
                        }
                        else
                        {
                            obj.From = from;
                            obj.To = to;
                            obj.Expression = expression;
                            obj.Value = value;
                        }
                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();

                        // The key is returned after both update and delete, so the return value
                        // alone does not tell the two apart.
                        return obj.BranchFinSalCode;
                    }
                    else
                    {
                        // An empty string here means a delete of a missing row. The final return
                        // means an inactive or missing branch, financial year or salary code.
                        if (!isAddOrUpdate)
                            return string.Empty;
                        // The caller's BranchFinSalCode becomes the key unchanged. No ID is
                        // generated here, so the caller has to supply a unique one.
                        var objAI_RMSalaryPartition = new AI_RMSalaryPartition()
                        {
                            BranchFinSalCode = BranchFinSalCode,
                            FinancialCode = financialCode,
                            SalaryCode = salaryCode,
                            From = from,
                            To = to,
                            Expression = expression,
                            Value = value,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMSalaryPartitionRepository.Add(objAI_RMSalaryPartition);
                        uow.Save();
                        return objAI_RMSalaryPartition.BranchFinSalCode;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the SalaryBranchCode of the added or updated link. An empty string means the
        /// branch or the salary code is missing or inactive.
        /// </summary>
        public string AddOrUpdateBranchSalary(string branchcode, string salaryCode, string userId, string IsAvailable, int SequenceNo)
        {
            return AddOrUpdateorDeleteBranchSalary(branchcode, salaryCode, userId, IsAvailable, SequenceNo, true);
        }

        /// <summary>
        /// Engine for branch-salary links, following the branch-department pattern. An update
        /// writes IsAvailable and SequenceNo and reactivates the link. A delete marks the link
        /// obsolete and still returns its code. The empty string covers an inactive master or a
        /// delete of a missing link.
        /// </summary>
        private string AddOrUpdateorDeleteBranchSalary(string branchcode, string salaryCode, string userId, string IsAvailable, int SequenceNo, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                SalaryBranchCodeRepository objRMBranchSalaryRepository = new SalaryBranchCodeRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                SalaryCodeRepositor objSalaryCodeRepositor = new SalaryCodeRepositor(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objSalCode = objSalaryCodeRepositor.GetAll().Where(n => n.SalaryCode == salaryCode && n.ObsInd == "N").FirstOrDefault();
                if (objBranch != null && objSalCode != null)
                {
                    // The match ignores ObsInd, so the first row for this branch and salary code
                    // is reused whether it is active or not.
                    var obj = objRMBranchSalaryRepository.GetAll().Where(n => n.SalaryCode == salaryCode && n.BranchCode == branchcode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                        {
                            obj.IsAvailable = IsAvailable;
                            obj.SequenceNo = SequenceNo;
                            obj.ObsInd = "N";
                        }

                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                        return obj.SalaryBranchCode;
                    }
                    else
                    {
                        if (!isAddOrUpdate)
                            return string.Empty;

                        // A new link is keyed by GenerateUniqueID("SLB"), and that key is returned
                        // to the caller.
                        var objAI_RMBranchSalary = new AI_RMBranchSalary()
                        {
                            SalaryBranchCode = Utilities.GenerateUniqueID("SLB"),
                            BranchCode = branchcode,
                            SalaryCode = salaryCode,
                            SequenceNo = SequenceNo,
                            IsAvailable = IsAvailable,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMBranchSalaryRepository.Add(objAI_RMBranchSalary);
                        uow.Save();
                        return objAI_RMBranchSalary.SalaryBranchCode;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the TaxBranchCode of the added or updated PT slab link, or an empty string when
        /// the branch or the slab is missing or inactive.
        /// </summary>
        public string AddOrUpdateBranchPTSlab(string branchcode, string ptSlabCode, string userId, string IsAvailable, int SequenceNo)
        {
            return AddOrUpdateorDeleteBranchPTTaxSlab(branchcode, ptSlabCode, userId, IsAvailable, SequenceNo, true);
        }

        /// <summary>
        /// Same engine as AddOrUpdateorDeleteBranchSalary, applied to PT slab links. The link is
        /// matched by branch and slab code regardless of ObsInd, and its TaxBranchCode is returned.
        /// </summary>
        private string AddOrUpdateorDeleteBranchPTTaxSlab(string branchcode, string PTSlabCode, string userId, string IsAvailable, int SequenceNo, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                PTSlabBranchRepository objRMBranchPTSlabRepository = new PTSlabBranchRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                PTSlabRepository objPTSlabRepository = new PTSlabRepository(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objPTSlab = objPTSlabRepository.GetAll().Where(n => n.PTSlabCode == PTSlabCode && n.ObsInd == "N").FirstOrDefault();
                if (objBranch != null && objPTSlab != null)
                {
                    var obj = objRMBranchPTSlabRepository.GetAll().Where(n => n.BranchCode == branchcode && n.PTSlabCode == PTSlabCode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                        {
                            obj.IsAvailable = IsAvailable;
                            obj.SequenceNo = SequenceNo;
                            obj.ObsInd = "N";
                        }

                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();
                        return obj.TaxBranchCode;
                    }
                    else
                    {
                        // Deleting a slab link that was never created returns an empty string and
                        // inserts nothing.
                        if (!isAddOrUpdate)
                            return string.Empty;

                        // A new link gets its TaxBranchCode from GenerateUniqueID("TXBr").
                        var objAI_RMBranchPTSlab = new AI_RMBranchPTSlab()
                        {
                            TaxBranchCode = Utilities.GenerateUniqueID("TXBr"),
                            BranchCode = branchcode,
                            PTSlabCode = PTSlabCode,
                            SequenceNo = SequenceNo,
                            IsAvailable = IsAvailable,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMBranchPTSlabRepository.Add(objAI_RMBranchPTSlab);
                        uow.Save();
                        return objAI_RMBranchPTSlab.TaxBranchCode;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The caller supplies BranchFinSalCode, which is both the lookup key and the key for a new
        /// row.
        /// </summary>
        public string AddOrUpdateBranchSalaryPartition(string BranchFinSalCode, string branchcode, string financialCode, string salaryCode, string userId, int from, int to, int value, string expression)
        {
            return AddOrUpdateorDeleteBranchSalaryPartition(BranchFinSalCode, branchcode, financialCode, salaryCode, userId, from, to, value, expression, true);
        }

        /// <summary>
        /// Tax counterpart of the salary partition engine. taxCode is checked against the PT slab
        /// master, and the partition is keyed by BranchPTCode. Updates change only From, To,
        /// Expression and Value, and ObsInd is left as it was.
        /// </summary>
        private string AddOrUpdateorDeleteBranchTaxPartition(string BranchTaxSalCode, string branchcode, string financialCode, string taxCode, string userId, int from, int to, int value, string expression, bool isAddOrUpdate)
        {
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                TaxPartitionRepository objRMTaxPartitionRepository = new TaxPartitionRepository(uow);
                BranchRepository objBranchRepository = new BranchRepository(uow);
                FinancialYearRepository objBranchFinancialYearRepository = new FinancialYearRepository(uow);
                PTSlabRepository objPTSlabRepository = new PTSlabRepository(uow);
                var objBranch = objBranchRepository.GetAll().Where(n => n.BranchCode == branchcode && n.ObsInd == "N").FirstOrDefault();
                var objBranchFinancialYear = objBranchFinancialYearRepository.GetAll().Where(n => n.FinancialCode == financialCode && n.ObsInd == "N").FirstOrDefault();
                var objPTslab = objPTSlabRepository.GetAll().Where(n => n.PTSlabCode == taxCode && n.ObsInd == "N").FirstOrDefault();

                if (objBranch != null && objBranchFinancialYear != null && objPTslab != null)
                {
                    // The lookup uses BranchPTCode alone and ignores ObsInd and the branch, so an
                    // obsolete row with this key is found again.
                    var obj = objRMTaxPartitionRepository.GetAll().Where(n => n.BranchPTCode == BranchTaxSalCode).FirstOrDefault();
                    if (obj != null)
                    {
                        if (!isAddOrUpdate)
                            obj.ObsInd = "Y";
                        else
                        {
                            obj.From = from;
                            obj.To = to;
                            obj.Expression = expression;
                            obj.Value = value;
                        }
                        obj.LastModifiedBy = userId;
                        obj.LastModifiedDate = DateTime.Now;
                        uow.Save();

                        return obj.BranchPTCode;
                    }
                    else
                    {
                        if (!isAddOrUpdate)
                            return string.Empty;

                        // The caller's BranchTaxSalCode becomes BranchPTCode unchanged; no key is
                        // generated.
                        var objAI_RMTaxPartition = new AI_RMTaxPartition()
                        {
                            BranchPTCode = BranchTaxSalCode,
                            FinancialCode = financialCode,
                            PTSlabCode = taxCode,
                            From = from,
                            To = to,
                            Expression = expression,
                            Value = value,
                            BranchCode = branchcode,
                            ObsInd = "N",
                            LastModifiedBy = userId,
                            LastModifiedDate = DateTime.Now,
                        };
                        objRMTaxPartitionRepository.Add(objAI_RMTaxPartition);
                        uow.Save();
                        return objAI_RMTaxPartition.BranchPTCode;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns BranchPTCode on success, or an empty string when the branch, financial year or
        /// PT slab check fails.
        /// </summary>
        public string AddOrUpdateBranchTaxPartition(string BranchTaxSalCode, string branchcode, string financialCode, string taxCode, string userId, int from, int to, int value, string expression)
        {
            return AddOrUpdateorDeleteBranchTaxPartition(BranchTaxSalCode, branchcode, financialCode, taxCode, userId, from, to, value, expression, true);
        }

        /// <summary>
        /// Marks the link obsolete. The result is false only when no link exists; inactive masters
        /// still give true.
        /// </summary>
        public bool DeleteBranchDepartment(string branchcode, string departmentCode, string userId)
        {
            return AddOrUpdateOrDeleteBranchDepartment(branchcode, departmentCode, userId, false);
        }

        public bool DeleteBranchHoliday(string branchcode, string holidayCode, string userId)
        {
            // DateTime.MinValue is only a placeholder. The delete path keeps the stored
            // HolidayDate.
            return AddOrUpdateorDeleteBranchHoliday(branchcode, holidayCode, userId, DateTime.MinValue, false);
        }

        public bool DeleteBranchLeave(string branchcode, string leaveCode, string userId)
        {
            // The zero and empty placeholders are never written, because a delete changes only
            // ObsInd and the audit fields.
            return AddOrUpdateorDeleteBranchLeave(branchcode, leaveCode, userId, 0, string.Empty, string.Empty, false);
        }

        public bool DeleteBrancFinancialYear(string branchcode, string financialCode, string userId)
        {
            // A delete still needs an active branch. The zero month and year values are not
            // written.
            return AddOrUpdateorDeleteBrancFinancialYear(branchcode, financialCode, userId, 0, 0, 0, 0, string.Empty, false);
        }

        public string DeleteBranchSalaryPartition(string branchSalaryCode, string branchcode, string financialCode, string salaryCode, string userId)
        {
            // The zero and empty values are ignored. financialCode and salaryCode must still name
            // active masters; otherwise nothing is marked and an empty string is returned.
            return AddOrUpdateorDeleteBranchSalaryPartition(branchSalaryCode, branchcode, financialCode, salaryCode, userId, 0, 0, 0, string.Empty, false);
        }

        /// <summary>
        /// Returns the link's SalaryBranchCode after marking it obsolete, or an empty string if
        /// there was nothing to delete.
        /// </summary>
        public string DeleteBranchSalary(string branchcode, string salaryCode, string userId)
        {
            return AddOrUpdateorDeleteBranchSalary(branchcode, salaryCode, userId, string.Empty, 0, false);
        }

        /// <summary>
        /// Returns the TaxBranchCode after marking the link obsolete; the empty IsAvailable and
        /// zero SequenceNo are not written.
        /// </summary>
        public string DeleteBranchPTSlab(string branchcode, string ptSlabCode, string userId)
        {
            return AddOrUpdateorDeleteBranchPTTaxSlab(branchcode, ptSlabCode, userId, string.Empty, 0, false);
        }

        public string DeleteBranchTaxPartition(string BranchTaxSalCode, string branchcode, string financialCode, string taxCode, string userId)
        {
            // As with salary partitions, the branch, financial year and slab must be active for
            // the row to be marked obsolete.
            return AddOrUpdateorDeleteBranchTaxPartition(BranchTaxSalCode, branchcode, financialCode, taxCode, userId, 0, 0, 0, string.Empty, false);
        }

        public bool DeleteSalaryPartitionMapper(string primaryKey, string BranchFinSalCode)
        {
            // Only primaryKey is used to find the row. BranchFinSalCode is not consulted, and the
            // row is removed permanently.
            return AddOrUpdateorDeleteSalaryPartitionMapper(primaryKey, BranchFinSalCode, 0, string.Empty, string.Empty, false);
        }

        public bool DeleteTaxPartitionMapper(string primaryKey, string BranchTaxSalCode)
        {
            // Only primaryKey is used to find the row, and the mapper row is removed rather than
            // flagged.
            return AddOrUpdateorDeleteTaxPartitionMapper(primaryKey, BranchTaxSalCode, 0, string.Empty, string.Empty, false);
        }

        /// <summary>
        /// Returns one branch's active financial years for selection. Each row is FinancialCode
        /// plus text joining the start year and end year with " _ ", so start year S and end year E
        /// give "S _ E".
        /// </summary>
        public List<FinancialYearDTO> GetFinancialYear(string branchCode)
        {
            List<FinancialYearDTO> list = new List<FinancialYearDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                var mstrepo = new FinancialYearRepository(uow);
                // FindBy filters on both ObsInd and branch, so financial years marked obsolete by
                // DeleteBrancFinancialYear are excluded.
                var datas = mstrepo.FindBy(D => D.ObsInd == "N" && D.BranchCode == branchCode).ToList();
                if (datas != null)
                {
                    foreach (var finacial in datas)
                    {
                        if (finacial != null)
                        {
                            var res = new FinancialYearDTO()
                            {
                                FinancialCode = finacial.FinancialCode,
                                StartEndYear = finacial.StartYear + " _ " + finacial.EndYear
                            };
                            list.Add(res);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns all active financial years with full month and year fields. Each row's branch
        /// description comes from MasterBusiness().GetBranches(false), matched by BranchCode with
        /// List.Find.
        /// </summary>
        public List<RMFinancialYearDTO> GetFinancialYear()
        {
            List<RMFinancialYearDTO> list = new List<RMFinancialYearDTO>();
            using (IUnitOfWork uow = GetUOW.GetUOWInstance)
            {
                // The branch list is fetched once before the loop and searched in memory for each
                // row, unlike the per-row GetAll lookups elsewhere in this class. The unit of work
                // opened here serves only the financial-year repository.
                var objBranchs = new MasterBusiness().GetBranches(false);
                var mstrepo = new FinancialYearRepository(uow);
                List<AI_RMFinancialYear> datas = mstrepo.FindBy(D => D.ObsInd == "N").ToList();
                if (datas != null)
                {
                    foreach (var obj in datas)
                    {
                        if (obj != null)
                        {
                            var res = new RMFinancialYearDTO()
                            {
                                BranchCode = obj.BranchCode,
                                BranchDescription = objBranchs.Find(A => A.BranchCode == obj.BranchCode).Description,
                                StartMonth = obj.StartMonth,
                                StartYear = obj.StartYear,
                                EndMonth = obj.EndMonth,
                                EndYear = obj.EndYear,
                                FinancialCode = obj.FinancialCode,
                                isPresentYear = obj.isPresentYear,
                            };
                            list.Add(res);
                        }
                    }
                }
            }
            return list;
        }
    }
}
