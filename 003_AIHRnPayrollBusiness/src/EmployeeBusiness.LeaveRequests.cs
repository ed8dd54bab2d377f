/*
 * Reads leave requests and their approval-process rows and reshapes them into DTOs for display.
 * Each method gets a unit of work from GetUOW and builds its repositories on it, so all queries in
 * a call share it. Each also loads the leave types from MasterBusiness once and joins leave rows
 * to process rows by LeaveId. The first method starts from the leaves a user raised, the second
 * from process rows addressed to a user, and the third from a single process row id. Every method
 * disposes the unit of work in a finally block, whether it returns normally or throws.
 */
using System.Collections.Generic;
using System.Linq;
using Bellanor.Common.DataAccess;
using RenroTec.Repositories;
using AI_HrnPayrollModel;
using RenroTec;

namespace AI_HRnPayrollBusiness
{
    public partial class EmployeeBusiness
    {
        /// <summary>
        /// Returns one DTO per leave raised by userId that has at least one process row in the
        /// given status. Leaves with no such rows are skipped. For example, a leave with two
        /// matching rows sent to E1 and E2 yields one DTO with ToEmployeeId "E1,E2". An empty
        /// result means no leave matched.
        /// </summary>
        public List<EmployeePRLeaves> GetEmployeeApprovePendingOrRejectedLeaves(string userId, string branchCode, string status)
        {

            List<EmployeePRLeaves> empLeaveProcessList = new List<EmployeePRLeaves>();
            IUnitOfWork uow = null;
            try
            {
                // The unit of work is taken inside try and checked for null in finally, so a
                // failure here skips Dispose instead of throwing a second error.
                uow = GetUOW.GetUOWInstance;
                MasterBusiness mbusiness = new MasterBusiness();
                // The leave types are loaded once, before the loop, instead of once per leave.
                var leavetypes = mbusiness.GetLeaveTypes(false);
                EmployeeLeaveRepository empLeave = new EmployeeLeaveRepository(uow);
                EmployeeLeaveProcessRepository empLvProcess = new EmployeeLeaveProcessRepository(uow);

                var leaveList = empLeave.FindBy(n => n.FromEmployeeId == userId).ToList();

                foreach (EmployeeLeaf empLeaf in leaveList)
                {
                    // This runs one query per leave, filtering on both the leave's id and the
                    // requested status.
                    var processRows = empLvProcess.FindBy(A => A.LeaveId == empLeaf.LeaveId && A.Status == status).ToList();
                    if (processRows.Count > 0)
                    {
                        EmployeePRLeaves leaveDTOObj = new EmployeePRLeaves();
                        // The null-conditional leaves Description null when no leave type has this
                        // LeaveCode.
                        leaveDTOObj.Description = leavetypes.Find(T => T.LeaveCode == empLeaf.LeaveCode)?.Description;
                        leaveDTOObj.FromEmployeeId = userId;
                        leaveDTOObj.LFrom = empLeaf.LFrom;
                        leaveDTOObj.LTo = empLeaf.LTo;
                        // Each recipient id is appended with a trailing comma. For E1 and E2 the
                        // string becomes "E1,E2,".
                        processRows.ForEach(L => leaveDTOObj.ToEmployeeId += L.ToEmployeeId + ",");
                        // Because processRows is non-empty, the joined string always ends with one
                        // trailing comma, and this trims it. For example, "E1,E2," becomes "E1,E2".
                        if (leaveDTOObj.ToEmployeeId.Length > 0)
                            leaveDTOObj.ToEmployeeId = leaveDTOObj.ToEmployeeId.Substring(0, leaveDTOObj.ToEmployeeId.Length - 1);
                        // Only the first matching row's process id is kept, even when several rows
                        // matched.
                        leaveDTOObj.LeaveProcessId = processRows[0].LeaveProcessId;
                        leaveDTOObj.LeaveId = empLeaf.LeaveId;
                        empLeaveProcessList.Add(leaveDTOObj);
                    }
                }
            }
            finally
            {
               if (uow != null)
                uow.Dispose();
            }
            return empLeaveProcessList;
        }
        /// <summary>
        /// Returns one DTO for each process row with status "P" and ObsInd "N" that is addressed to
        /// userId. Process rows whose leave cannot be found are dropped.
        /// </summary>
        public List<EmployeeLeaveNotificationDTO> GetLeaveNotifications(string userId)
        {
            List<EmployeeLeaveNotificationDTO> empLeaveNotifications = new List<EmployeeLeaveNotificationDTO>();
            IUnitOfWork uow = null;
          
            try
            {
                uow = GetUOW.GetUOWInstance;
                EmployeeLeaveProcessRepository objEmpLeaveProcessRepository = new EmployeeLeaveProcessRepository(uow);
                List<EmployeeLeaveProcess> lstEmployeeLeaveProcess = objEmpLeaveProcessRepository.FindBy(A => A.ObsInd == "N" && A.ToEmployeeId == userId && A.Status == "P").ToList();
                if (lstEmployeeLeaveProcess != null)
                {
                    MasterBusiness mbusiness = new MasterBusiness();
                    var leavetypes = mbusiness.GetLeaveTypes(false);
                    foreach (EmployeeLeaveProcess objEmployeeLeaveProcess in lstEmployeeLeaveProcess)
                    {
                        // A new repository is built on every pass, always on the same shared unit
                        // of work.
                        EmployeeLeaveRepository objEmployeeLeaveRepository = new EmployeeLeaveRepository(uow);
                        EmployeeLeaf objEmployeeLeaf = objEmployeeLeaveRepository.FindBy(A => A.LeaveId == objEmployeeLeaveProcess.LeaveId).FirstOrDefault();
                        if (objEmployeeLeaf != null)
                        {
                            EmployeeLeaveNotificationDTO objleaveNotificationDTO = new EmployeeLeaveNotificationDTO();
                            objleaveNotificationDTO.FromEmployeeId = objEmployeeLeaf.FromEmployeeId;
                            objleaveNotificationDTO.LeaveCode = objEmployeeLeaf.LeaveCode;

                            // When no leave type matches, LeaveDescription is left unset instead
                            // of being assigned null.
                            var objT = leavetypes.Find(T => T.LeaveCode == objEmployeeLeaf.LeaveCode);
                            if (objT != null)
                                objleaveNotificationDTO.LeaveDescription = objT.Description;

                            objleaveNotificationDTO.LFrom = objEmployeeLeaf.LFrom;
                            objleaveNotificationDTO.LTo = objEmployeeLeaf.LTo;
                            // Remarks comes from the process row's Description, not from the leave
                            // itself.
                            objleaveNotificationDTO.Remarks = objEmployeeLeaveProcess.Description;
                            objleaveNotificationDTO.LeaveId = objEmployeeLeaveProcess.LeaveId;
                            objleaveNotificationDTO.LeaveProcessId= objEmployeeLeaveProcess.LeaveProcessId;
                            empLeaveNotifications.Add(objleaveNotificationDTO);
                        }
                    
                    }
                }
            }
            finally
            {
              if (uow != null)
                uow.Dispose();
              
            }
            return empLeaveNotifications;
        }
        /// <summary>
        /// Returns a DTO for the first row with this LeaveProcessId and ObsInd "N" whose leave
        /// exists, and null otherwise. Returning from inside try still runs the finally block, so
        /// the unit of work is disposed on both paths.
        /// </summary>
        public EmployeeLeaveProcessDTO GetLeaveProcessDetails(string LeaveProcessId)
        {
           
        IUnitOfWork uow = null;
        try
        {
            uow = GetUOW.GetUOWInstance;
            EmployeeLeaveProcessRepository objEmpLeaveProcessRepository = new EmployeeLeaveProcessRepository(uow);

            List<EmployeeLeaveProcess> lstEmployeeLeaveProcess = objEmpLeaveProcessRepository.FindBy(A => A.LeaveProcessId == LeaveProcessId && A.ObsInd == "N").ToList();
            if (lstEmployeeLeaveProcess != null)
            {
                  MasterBusiness mbusiness = new MasterBusiness();
                  var leavetypes = mbusiness.GetLeaveTypes(false);
                  foreach (EmployeeLeaveProcess objEmployeeLeaveProcess in lstEmployeeLeaveProcess)
                  {
                        EmployeeLeaveRepository objEmployeeLeaveRepository = new EmployeeLeaveRepository(uow);
                        EmployeeLeaf objEmployeeLeaf = objEmployeeLeaveRepository.FindBy(A => A.LeaveId == objEmployeeLeaveProcess.LeaveId).FirstOrDefault();
                        if (objEmployeeLeaf != null)
                        {
                              EmployeeLeaveProcessDTO objleaveNotificationDTO = new EmployeeLeaveProcessDTO();
                              objleaveNotificationDTO.FromEmployeeId = objEmployeeLeaf.FromEmployeeId;
                              objleaveNotificationDTO.LeaveCode = objEmployeeLeaf.LeaveCode;
                              objleaveNotificationDTO.LeaveDescription = leavetypes.Find(T => T.LeaveCode == objEmployeeLeaf.LeaveCode)?.Description;
                              objleaveNotificationDTO.LFrom = objEmployeeLeaf.LFrom;
                              // GetValueOrDefault turns a missing LeaveValue into the default of
                              // its type, for example 0 for a number.
                              objleaveNotificationDTO.LeaveValue = objEmployeeLeaf.LeaveValue.GetValueOrDefault();
                              objleaveNotificationDTO.LTo = objEmployeeLeaf.LTo;
                              objleaveNotificationDTO.Remarks = objEmployeeLeaveProcess.Description;
                              objleaveNotificationDTO.LeaveId = objEmployeeLeaveProcess.LeaveId;
                              objleaveNotificationDTO.LeaveProcessId = objEmployeeLeaveProcess.LeaveProcessId;
                              // Response and Status are filled only by this method, so callers can
                              // see the outcome of the approval.
                              objleaveNotificationDTO.Response = objEmployeeLeaveProcess.Response;
                              objleaveNotificationDTO.Status = objEmployeeLeaveProcess.Status;
                              return objleaveNotificationDTO;
                        }
                  }
            }
            
        }
        finally
        {
             if (uow != null)
            uow.Dispose();
        }

          // This is reached when no process row matched or none of the matched rows had a leave.
          return null;
        }

    }
}
