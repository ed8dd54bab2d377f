/*
 * Saves employee leave records with their process steps and attachments, reads and writes daily
 * attendance rows, and runs a paged employee search through a stored procedure. The leave and
 * attendance methods get a unit of work from GetUOW, build repositories on it and call Save once,
 * so each call commits its changes together. InsertUpdate_Attendance uses the private reader
 * overload so that the row it finds is tracked by the same unit it saves. The search builds a data
 * access layer from a named connection string and returns a copy of the first result table.
 */
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using Bellanor.Common.DataAccess;
using RenroTec;
using System;
using System.Collections.Generic;
using System.Data;
using RenroTec.Repositories;
using System.Linq;
using System.Data.SqlClient;

namespace AI_HRnPayrollBusiness
{

    public partial class EmployeeBusiness
    {
        /// <summary>
        /// Matches on LeaveId. An existing row has all its values overwritten from obj through the
        /// context entry, otherwise obj is added. Either way the process and attachment items go to
        /// the AddOrUpdate helpers on the same unit, and one Save commits them all. The method
        /// returns an empty string on every path, so its result carries no status.
        /// </summary>
        public string AddLeaveInfo(EmployeeLeaf obj, List<EmployeeLeaveProcess> listEmployeeLeaveProcess, List<EmployeeLeaveAttachment> listLeaveAttachment)
        {
            using (IUnitOfWork unit = GetUOW.GetUOWInstance)
            {
                EmployeeLeaveRepository leaveRepository = new EmployeeLeaveRepository(unit);
                // FirstOrDefault gives null when no row has this LeaveId, which selects the insert
                // branch.
                var objExists = leaveRepository.FindBy(n => n.LeaveId == obj.LeaveId).FirstOrDefault();
                if (objExists != null)
                {
                    //Update data
                    ((UnitOfWork)unit).Context.Entry(objExists).CurrentValues.SetValues(obj);
                    // Null or empty lists skip their loops, so a leave can be saved with no
                    // process steps or attachments.
                    if (listEmployeeLeaveProcess != null && listEmployeeLeaveProcess.Count > 0)
                    {
                        for (int i = 0; i < listEmployeeLeaveProcess.Count; i++)
                            AddOrUpdateLeaveProcess(listEmployeeLeaveProcess[i], unit);
                    }
                    if (listLeaveAttachment != null && listLeaveAttachment.Count > 0)
                    {
                        for (int i = 0; i < listLeaveAttachment.Count; i++)
                            AddOrUpdateLeaveAttachment(listLeaveAttachment[i], unit);
                    }
                    unit.Save();
                }
                else
                {
                    //Insert data
                    leaveRepository.Add(obj);
                    if (listEmployeeLeaveProcess != null && listEmployeeLeaveProcess.Count > 0)
                    {
                        for (int i = 0; i < listEmployeeLeaveProcess.Count; i++)
                            AddOrUpdateLeaveProcess(listEmployeeLeaveProcess[i], unit);
                    }
                    if (listLeaveAttachment != null && listLeaveAttachment.Count > 0)
                    {
                        for (int i = 0; i < listLeaveAttachment.Count; i++)
                            AddOrUpdateLeaveAttachment(listLeaveAttachment[i], unit);
                    }
                    unit.Save();
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// An empty CurrentDate returns all of the employee's attendance rows. Otherwise the rows
        /// are loaded and then filtered in memory, keeping those whose ATTENDANCEDATE equals
        /// DateTime.Parse(CurrentDate) exactly, so a row stored with a different time of day is
        /// left out. The method returns null when the employee has no rows, but an empty list when
        /// rows exist and none match the date.
        /// </summary>
        public List<EmployeeATTENDANCE> GetAttendance_EmpID(string CurrentDate, string userId)
        {
            using (IUnitOfWork unit = GetUOW.GetUOWInstance)
            {
                EmployeeATTENDANCERepository attendanceRepository = new EmployeeATTENDANCERepository(unit);
                if (CurrentDate != "")
                {
                    List<EmployeeATTENDANCE> objEmployeeATTENDANCE = attendanceRepository.FindBy(A => A.EmployeeId == userId).ToList();
                    if (objEmployeeATTENDANCE != null && objEmployeeATTENDANCE.Count > 0)
                        return objEmployeeATTENDANCE.FindAll(A => A.ATTENDANCEDATE == DateTime.Parse(CurrentDate));
                }
                else
                {
                    return attendanceRepository.FindBy(A => A.EmployeeId == userId).ToList(); ;
                }
            }
            return null;
        }
        /// <summary>
        /// Filters the same way as the public overload but uses the caller's repository. The
        /// returned rows therefore stay tracked by the caller's unit of work, and its Save persists
        /// any edits to them.
        /// </summary>
        private List<EmployeeATTENDANCE> GetAttendance_EmpID(string CurrentDate, string userId, EmployeeATTENDANCERepository rep)
        {
            if (CurrentDate != "")
            {
                List<EmployeeATTENDANCE> objEmployeeATTENDANCE = rep.FindBy(A => A.EmployeeId == userId).ToList();
                if (objEmployeeATTENDANCE != null && objEmployeeATTENDANCE.Count > 0)
                    return objEmployeeATTENDANCE.FindAll(A => A.ATTENDANCEDATE == DateTime.Parse(CurrentDate));
            }
            else
            {
                return rep.FindBy(A => A.EmployeeId == userId).ToList(); ;
            }
            return null;
        }
        /// <summary>
        /// If a row exists for this employee and date, only SIGNOUT and the audit fields change, so
        /// status, sign-in, remarks and request id keep their first values. Otherwise a full new
        /// row is built. Both paths return true.
        /// </summary>
        public bool InsertUpdate_Attendance(string CurrentDate, string Status, string EmpID, string SignIn, string SignOut, string Remarks, int REQUESTID)
        {
            EmployeeATTENDANCE objEmployeeATTENDANCE = null;
            IUnitOfWork unit = null;
            using (unit = GetUOW.GetUOWInstance)
            {
                EmployeeATTENDANCERepository attendanceRepository = new EmployeeATTENDANCERepository(unit);
                // With an empty CurrentDate this returns every row of the employee, so the first
                // of them is the one updated.
                List<EmployeeATTENDANCE> lstEmployeeAttendance = GetAttendance_EmpID(CurrentDate, EmpID, attendanceRepository);
                if (lstEmployeeAttendance != null && lstEmployeeAttendance.Count > 0)
                    objEmployeeATTENDANCE = lstEmployeeAttendance.FirstOrDefault();

                if (objEmployeeATTENDANCE != null)
                {
                    objEmployeeATTENDANCE.SIGNOUT = SignOut;
                    objEmployeeATTENDANCE.ObsInd = "N";
                    objEmployeeATTENDANCE.LastModifiedBy = EmpID;
                    objEmployeeATTENDANCE.LastModifiedDate = DateTime.Now;
                    unit.Save();
                    return true;
                }
                else
                {
                    objEmployeeATTENDANCE = new EmployeeATTENDANCE();
                    objEmployeeATTENDANCE.EmployeeATTENDANCEId = Utilities.GenerateUniqueID("EmpAtt");
                    objEmployeeATTENDANCE.ATTENDANCEDATE = CurrentDate.ConvertToDateTime();
                    objEmployeeATTENDANCE.ATTENDANCESTATUS = Status;
                    objEmployeeATTENDANCE.EmployeeId = EmpID;
                    objEmployeeATTENDANCE.SIGNIN = SignIn;
                    objEmployeeATTENDANCE.SIGNOUT = SignOut;
                    objEmployeeATTENDANCE.REMARKS = Remarks;
                    // The request id is stored as text, so 42 becomes "42".
                    objEmployeeATTENDANCE.REQUESTID = REQUESTID.ToString();
                    objEmployeeATTENDANCE.ObsInd = "N";
                    objEmployeeATTENDANCE.LastModifiedBy = EmpID;
                    objEmployeeATTENDANCE.LastModifiedDate = DateTime.Now;
                    attendanceRepository.Add(objEmployeeATTENDANCE);
                    unit.Save();
                    return true;
                }
            }
        }

        public DataTable GetAllEmployee(string fName, string lName, string emailId, string bloodGroup, string panNumber, string desgination, string department, int index, int pageSize)
        {
            connectionString = Utilities.GetConnectionStringBasedOnConnectionName("Bellanor");
            _dataAccess = DataAccessFactory.GetDataAccessLayer(DataProviderType.SqlClient, connectionString);
            IDataParameter[] spParams = null;
            if (spParams == null)
            {
                spParams = new IDataParameter[9];
                spParams[0] = new SqlParameter("@ipFirstname", fName);
                spParams[1] = new SqlParameter("@ipLasttname", lName);
                spParams[2] = new SqlParameter("@ipBloodGroup", bloodGroup);
                spParams[3] = new SqlParameter("@ipPanNumber", panNumber);
                spParams[4] = new SqlParameter("@ipEmailId", emailId);
                spParams[5] = new SqlParameter("@ipDesignation", desgination);
                spParams[6] = new SqlParameter("@ipPageIndex", index);
                spParams[7] = new SqlParameter("@ipNumberOfRecords", pageSize);
                spParams[8] = new SqlParameter("@ipDepartment", department);
            }
            DataSet dsEmployeeSearch = _dataAccess.ExecuteDataSet("usp_EmployeeSearch", CommandType.StoredProcedure, spParams);
            if (dsEmployeeSearch != null && dsEmployeeSearch.Tables != null && dsEmployeeSearch.Tables.Count > 0)
                return dsEmployeeSearch.Tables[0].Copy();
            return null;
        }
    }
}
