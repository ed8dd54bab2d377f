/*
 * Reads and writes employee leave balances, saved salary statements and employee records through
 * repositories. Each method opens its own unit of work, shares it among the repositories it
 * creates, and disposes it before returning. Writing methods call Save once, so each call commits
 * on its own and nothing is shared between calls. Salary statement headers and their lines are
 * kept separately, and each is added, updated or deleted by its own method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AI_HrnPayrollModel;
using RenroTec;
using Bellanor.Common.DataAccess;
using RenroTec.Repositories;

namespace AI_HRnPayrollBusiness
{
    public partial class EmployeeBusiness
    {
        /// <summary>
        /// Builds one balance per leave code configured for the branch, using the branch's Days as
        /// the entitlement and summing the employee's leave entries for that code as taken. Codes
        /// with nothing left are left out of the result.
        /// </summary>
        public List<EmployeeLeaveDTO> GetEmployeeLeaves(string userId, string branchCode)
        {
            List<EmployeeLeaveDTO> empLeaveList = new List<EmployeeLeaveDTO>();
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                MasterBusiness masBiz = new MasterBusiness();
                List<AI_MLeaveTypes> LeaveTypes = masBiz.GetLeaveTypes(false);
                RelationshipMaster relMaster = new RelationshipMaster();
                EmployeeLeaveRepository empLeaveRepository = new EmployeeLeaveRepository(objUOW);
                EmployeeLeaveProcessRepository empProLeaveRepository = new EmployeeLeaveProcessRepository(objUOW);
                var masBranchLeaves = relMaster.GetBranchLeaves().FindAll(a => a.BranchCode == branchCode).ToList();
                if (masBranchLeaves != null)
                {
                    foreach (var obj in masBranchLeaves)
                    {
                        if(obj != null)
                        {
                            var empLeave = new EmployeeLeaveDTO();
                            empLeave.LeaveDescription = LeaveTypes.Find(a => a.LeaveCode == obj.LeaveCode).Description;
                            empLeave.EmployeeId = userId;
                            empLeave.LeaveCode = obj.LeaveCode;
                            // Only entries where the employee is FromEmployeeId and the leave code
                            // matches are counted.
                            var lEmpLeaverepo = empLeaveRepository.FindBy(n => n.FromEmployeeId == userId && n.LeaveCode == obj.LeaveCode).ToList();
                            foreach(var empLeaf in lEmpLeaverepo)
                            {
                                // An entry counts as taken only when it has no process record with
                                // status "R". A null LeaveValue adds 0.
                                var lleaveProcess = empProLeaveRepository.FindBy(A => A.LeaveId == empLeaf.LeaveId && A.Status == "R").ToList();
                                if(lleaveProcess.Count == 0)
                                {
                                    empLeave.LeaveTaken += empLeaf.LeaveValue.GetValueOrDefault();
                                }
                            }
                            // For example, Days 12 and entries of 3 and 1.5 give LeaveTaken 4.5
                            // and Leaveleft 7.5, so the code is added. If taken reaches or exceeds
                            // 12, Leaveleft is 0 or negative and the code is omitted.
                            empLeave.Leaveleft = Convert.ToDouble(obj.Days) - empLeave.LeaveTaken;
                            empLeave.TotalLeaves = (double)obj.Days;
                            if(empLeave.Leaveleft > 0 )
                            empLeaveList.Add(empLeave);
                        }                       
                    }
                }
            }
            return empLeaveList;
        }

        /// <summary>
        /// The saved salary statement of the employee for the month and year, or null when none
        /// was saved.
        /// </summary>
        public SalaryTransactionTable GetSalaryTransactionTable(string employeeId, int month, int year)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionRepository salTran = new SalaryTransactionRepository(objUOW);
                // When several rows match, the first one FindBy returns is used.
                return salTran.FindBy(n => n.EmployeeId == employeeId && n.Month == month && n.Year == year).FirstOrDefault();
            }
        }

        /// <summary>
        /// The lines of a saved salary statement.
        /// </summary>
        public List<SalaryTransactionTableChild> GetSalaryTransactionTableChild(string salaryId)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionChildRepository salChild = new SalaryTransactionChildRepository(objUOW);
                return salChild.FindBy(n => n.SalaryId == salaryId).ToList();
            }
        }

        /// <summary>
        /// Returns true whether or not a statement with this id was found. Its lines stay in place;
        /// DeleteSalaryChildTransaction removes them.
        /// </summary>
        public bool DeleteSalaryTransaction(string salaryId)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionRepository salTran = new SalaryTransactionRepository(objUOW);
                var obj = salTran.FindBy(n => n.SalaryId == salaryId).FirstOrDefault();
                if(obj != null)
                {
                    salTran.Delete(obj);
                    objUOW.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up the row by SalaryId. An existing row takes only CTC, gross and net from obj,
        /// and its other fields are left as stored. Otherwise obj is added as a new row. Returns
        /// true in both cases.
        /// </summary>
        public bool AddOrUpdateSalaryTransaction(SalaryTransactionTable obj)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionRepository salTran = new SalaryTransactionRepository(objUOW);
                var salTranObj = salTran.FindBy(n => n.SalaryId == obj.SalaryId).FirstOrDefault();
                if(salTranObj != null)
                {
                    salTranObj.EmployeeCTC = obj.EmployeeCTC;
                    salTranObj.EmployeeGrossSalary = obj.EmployeeGrossSalary;
                    salTranObj.EmployeeNetSalary = obj.EmployeeNetSalary;
                    objUOW.Save();
                }
                else
                {
                    salTran.Add(obj);
                    objUOW.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Removes every line of the statement and commits them with a single Save. When no lines
        /// match, nothing is saved, and true is still returned.
        /// </summary>
        public bool DeleteSalaryChildTransaction(string salaryId)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionChildRepository salTran = new SalaryTransactionChildRepository(objUOW);
                var lobj = salTran.FindBy(n => n.SalaryId == salaryId).ToList();
                if( lobj != null &&  lobj.Count >0 )
                {
                    for(int i = lobj.Count -1; i >=0; i --) 
                    {
                        salTran.Delete(lobj[i]);
                    }
                    objUOW.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up the line by SalaryChildId. An existing line gets only ArtematicValue,
        /// PTSlabCode and SalaryCode copied from obj. Otherwise obj is added whole. Returns true in
        /// both cases.
        /// </summary>
        public bool AddOrUpdateSalaryChildTransaction(SalaryTransactionTableChild obj)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                SalaryTransactionChildRepository salChild = new SalaryTransactionChildRepository(objUOW);
                var salChildObj = salChild.FindBy(n => n.SalaryChildId == obj.SalaryChildId).FirstOrDefault();
                if(salChildObj != null)
                {
                    salChildObj.ArtematicValue = obj.ArtematicValue;
                    salChildObj.PTSlabCode = obj.PTSlabCode;
                    salChildObj.SalaryCode = obj.SalaryCode;
                    objUOW.Save();
                }
                else
                {
                    salChild.Add(obj);
                    objUOW.Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the employee obsolete rather than removing rows, setting ObsInd to "Y" and
        /// recording who made the change and when. Returns true even when no employee matches
        /// userId.
        /// </summary>
        public bool DeleteUser(string userId,string loggedInUserId)
        {
            using (IUnitOfWork objUOW = GetUOW.GetUOWInstance)
            {
                EmployeeInfoRepository empRepo = new EmployeeInfoRepository(objUOW);
                var objEmp = empRepo.FindBy(n => n.EmployeeId == userId).FirstOrDefault();
                EmployeeDetailsRepository employeeRepo = new EmployeeDetailsRepository(objUOW);
                var obEmpDetails = employeeRepo.FindBy(n => n.EmployeeId == userId).FirstOrDefault();
                if(objEmp != null)
                {
                    objEmp.ObsInd = "Y";
                    objEmp.LastModifiedBy = loggedInUserId;
                    objEmp.LastModifiedDate = DateTime.Now;

                    // The details row is updated only when the employee info row exists. Both
                    // changes go out in the same Save.
                    if(obEmpDetails != null)
                    {
                        obEmpDetails.ObsInd = "Y";
                        obEmpDetails.LastModifiedBy = loggedInUserId;
                        obEmpDetails.LastModifiedDate = DateTime.Now;
                    }
                    // A single Save commits the info and details changes together, so neither is
                    // written without the other.
                    objUOW.Save();
                }
            }

            return true;
        }
    }
}
