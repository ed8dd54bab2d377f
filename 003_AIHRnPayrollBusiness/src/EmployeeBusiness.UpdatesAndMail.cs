/*
 * Saves employee records, passwords and leave-process decisions, and queues leave notification
 * mails. Most public methods get their own unit of work from GetUOW, find the existing row by key
 * through a repository, copy selected fields onto it or add the incoming object when none is
 * found, save, and dispose the unit of work in a finally block. The two private leave helpers
 * instead take the caller's unit of work and do not save, so the caller must call Save. The mail
 * methods build MailBox rows with a generated id and pass them to
 * MasterBusiness.AddOrUpdateMailBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AI_HrnPayrollModel;
using RenroTec;
using RenroTec.Repositories;
using AI_HrnPayrollModel.CommonUtilities;

namespace AI_HRnPayrollBusiness
{
    public partial class EmployeeBusiness
    {
        #region Public
        /// <summary>
        /// To Add/Update Employee Details
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        public string AddOrUpdateFullUser(AI_HrnPayrollModel.EmployeeInfo obj, AI_HrnPayrollModel.EmployeeDetail detail)
        {
            IUnitOfWork work = null;
            string retVal = string.Empty;
            try
            {
                // The unit of work is obtained inside try and null-checked in finally, so it is
                // disposed even when the lookup or Save throws.
                work = GetUOW.GetUOWInstance;
                EmployeeInfoRepository repo = new EmployeeInfoRepository(work);

                // The existing employee is matched by EmployeeId. FirstOrDefault yields null when
                // there is no row, which selects the add branch below.
                EmployeeInfo objUser = repo.FindBy(n => n.EmployeeId == obj.EmployeeId).FirstOrDefault();

                EmployeeDetailsRepository detailsRepo = new EmployeeDetailsRepository(work);

                // The detail row is looked up by the detail's own EmployeeId, not obj's, so both
                // arguments need to carry the same id for the pair to line up.
                EmployeeDetail EmployeeDetail = detailsRepo.FindBy(n => n.EmployeeId == detail.EmployeeId).FirstOrDefault();

                if (objUser != null)
                {
                    #region EmployeeInfo
                    // Only these columns are overwritten, and Password is not among them, so an
                    // update keeps the stored password. Unlike AddOrUpdateUser, this path also
                    // copies EmployeeCode and the bank fields.
                    objUser.BranchCode = obj.BranchCode;
                    // ObsInd is forced to N on every update, whatever the incoming value is.
                    objUser.ObsInd = "N";
                    objUser.FName = obj.FName;
                    objUser.Gender = obj.Gender;
                    objUser.Initial = obj.Initial;
                    objUser.LastModifiedDate = DateTime.Now;
                    objUser.LName = obj.LName;
                    objUser.ManagerId = obj.ManagerId;
                    objUser.NickName = obj.NickName;
                    objUser.EmployeeCode = obj.EmployeeCode;
                    objUser.BankAccountNo = obj.BankAccountNo;
                    objUser.BankName = obj.BankName; 
                    #endregion
                    #region EmployeeDetail
                    // A missing detail row for an existing employee is inserted rather than
                    // treated as an error.
                    if (EmployeeDetail != null)
                    {
                        EmployeeDetail.Address1 = detail.Address1;
                        EmployeeDetail.BloodGroup = detail.BloodGroup;
                        EmployeeDetail.DepartmentCode = detail.DepartmentCode;
                        EmployeeDetail.DesignationCode = detail.DesignationCode;
                        EmployeeDetail.FatherName = detail.FatherName;
                        EmployeeDetail.GradeCode = detail.GradeCode;
                        EmployeeDetail.MNumber = detail.MNumber;
                        EmployeeDetail.PanNo = detail.PanNo;
                        EmployeeDetail.PEmail = detail.PEmail;
                        EmployeeDetail.PinCode = detail.PinCode;
                        EmployeeDetail.ObsInd = "N";
                        EmployeeDetail.Salary = detail.Salary;
                    }
                    else
                        detailsRepo.Add(detail);
                    #endregion
                    // One Save covers both the employee and detail changes, so they are written
                    // together.
                    work.Save();
                }
                else
                {
                    // For a new employee, both objects are added as given, with no check for an
                    // existing detail row. ObsInd and LastModifiedDate are not set on this path.
                    repo.Add(obj);
                    detailsRepo.Add(detail);
                    work.Save();
                }
            }
            finally
            {
                if (work != null)
                    work.Dispose();
            }
            // retVal is never assigned, so callers always get an empty string. Failures reach the
            // caller only as exceptions.
            return retVal;
        }
        /// <summary>
        /// Update Password for an Employee
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool UpdatePassword(string userId, string password)
        {
            IUnitOfWork work = null;
            try
            {
                work = GetUOW.GetUOWInstance;
                EmployeeInfoRepository repo = new EmployeeInfoRepository(work);

                EmployeeInfo objUser = repo.FindBy(n => n.EmployeeId == userId).FirstOrDefault();

                if (objUser != null)
                {
                    // The passed value is assigned directly, with no transformation in this
                    // method.
                    objUser.Password = password;
                    objUser.LastModifiedDate = DateTime.Now;
                    // The employee is recorded as the one who modified their own row.
                    objUser.LastModifiedBy = userId;
                    work.Save();
                }
                else
                    return false;
            }
            finally
            {
                if (work != null)
                    work.Dispose();
            }
            // true is reached only after Save. An unknown userId returns false from inside try,
            // and finally still disposes the unit of work.
            return true;
        }
        /// <summary>
        /// To Add/Upodate employee
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string AddOrUpdateUser(AI_HrnPayrollModel.EmployeeInfo obj)
        {
            IUnitOfWork work = null;
            string retVal = string.Empty;
            try
            {
                work = GetUOW.GetUOWInstance;
                EmployeeInfoRepository repo = new EmployeeInfoRepository(work);

                EmployeeInfo objUser = repo.FindBy(n => n.EmployeeId == obj.EmployeeId).FirstOrDefault();
                if (objUser != null)
                {
                    // This copies a narrower set of fields than AddOrUpdateFullUser: EmployeeCode,
                    // the bank fields and Password keep their stored values.
                    objUser.BranchCode = obj.BranchCode;
                    objUser.ObsInd = "N";
                    objUser.FName = obj.FName;
                    objUser.Gender = obj.Gender;
                    objUser.Initial = obj.Initial;
                    objUser.LastModifiedDate = DateTime.Now;
                    objUser.LName = obj.LName;
                    objUser.ManagerId = obj.ManagerId;
                    objUser.NickName = obj.NickName;
                    work.Save();
                }
                else
                {
                    repo.Add(obj);
                    work.Save();
                }
            }
            finally
            {
                if (work != null)
                    work.Dispose();
            }
            return retVal;
        }

        /// <summary>
        /// To Add/update Employee details
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string AddOrUpdateUserDetails(AI_HrnPayrollModel.EmployeeDetail obj)
        {
            IUnitOfWork work = null;
            try
            {
                work = GetUOW.GetUOWInstance;
                EmployeeDetailsRepository repo = new EmployeeDetailsRepository(work);
                // Details are keyed by EmployeeId. If more than one row matches, FirstOrDefault
                // updates only the first.
                EmployeeDetail objUser = repo.FindBy(n => n.EmployeeId == obj.EmployeeId).FirstOrDefault();

                if (objUser != null)
                {
                    // The field set differs from AddOrUpdateFullUser. MaritalStatus, Country and
                    // LastModifiedDate are set here, while BloodGroup, FatherName, GradeCode,
                    // MNumber and PinCode are not.
                    objUser.PanNo = obj.PanNo;
                    objUser.PEmail = obj.PEmail;
                    objUser.Salary = obj.Salary;
                    objUser.MaritalStatus = obj.MaritalStatus;
                    objUser.LastModifiedDate = DateTime.Now;
                    objUser.DepartmentCode = obj.DepartmentCode;
                    objUser.DesignationCode = obj.DesignationCode;
                    objUser.Country = obj.Country;
                    objUser.ObsInd = "N";
                    objUser.Address1 = obj.Address1;
                    work.Save();
                }
                else
                {
                    repo.Add(obj);
                    work.Save();
                }
            }
            finally
            {
                if (work != null)
                    work.Dispose();
            }
            // Every path returns an empty string. Errors surface only as exceptions.
            return string.Empty;
        }
        /// <summary>
        /// To Send response mail to an employee
        /// </summary>
        /// <param name="leaveProcessId"></param>
        /// <param name="status"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool SendResponseMail(string leaveProcessId, string status, string response)
        {
            MailBox objMailBox;
            IUnitOfWork work;
            EmployeeLeaveRepository repo;
            EmployeeLeaf obj;
            // GetLeaveProcessDetails supplies the leave id and leave code used below. When it
            // returns null, no mail is queued and the method still returns true.
            EmployeeLeaveNotificationDTO objEmployeeLeaveProcessDTO = GetLeaveProcessDetails(leaveProcessId);

            if (objEmployeeLeaveProcessDTO != null)
            {
                objMailBox = new MailBox();
                // The mail id comes from Utilities.GenerateUniqueID with an ML prefix, the same
                // scheme SendMail uses.
                objMailBox.MailId = Utilities.GenerateUniqueID("ML");
                work = null;
                obj = null;
                try
                {
                    work = GetUOW.GetUOWInstance;
                    repo = new EmployeeLeaveRepository(work);
                    // Only the leave row is read in this unit of work, and it is disposed at once.
                    // Later steps use values already loaded on obj, such as FromEmployeeId.
                    obj = repo.FindBy(n => n.LeaveId == objEmployeeLeaveProcessDTO.LeaveId).FirstOrDefault();
                }
                finally
                {
                    if (work != null)
                        work.Dispose();
                }
                objMailBox.From = "payroll.notifications@mail.example";
                string subject = string.Empty;
                string to = string.Empty;
                string responseSubject = string.Empty;
                MasterBusiness objBusiness = new MasterBusiness();
                // If the leave row is missing, subject and recipient stay empty, but the mail is
                // still queued below.
                if (obj != null)
                {
                    // The leave type description is found by matching LeaveCode in the list from
                    // GetLeaveTypes(false). For example, a description of Casual Leave gives the
                    // subject "Response for Casual Leave Request".
                    subject = "Response for " + objBusiness.GetLeaveTypes(false).Find(n => n.LeaveCode == objEmployeeLeaveProcessDTO.LeaveCode).Description + " Request";

                    // Status A maps to Approved and R maps to Rejected. Any other value leaves the
                    // word empty in the body heading.
                    if (status == "A")
                        responseSubject = "Approved";
                    else if (status == "R")
                        responseSubject = "Rejected ";
                    // The reply goes to the work email of the employee who raised the leave, found
                    // by FromEmployeeId.
                    AI_HrnPayrollModel.EmployeeInfo EmployeeInfo = this.GetUserObjByUserName(obj.FromEmployeeId);
                    if (EmployeeInfo != null)
                        to = EmployeeInfo.WEmail;
                }
                objMailBox.Subject = subject;
                // New mails are stored with status P, as in SendMail.
                objMailBox.Status = "P";
                objMailBox.To = to;
                // The body embeds the status word and the response text unchanged inside a fixed
                // HTML template.
                string strBody = "  <h3> Your Leave Request is " + responseSubject + " </h3> <br>   <br />    <div> Reason:" + response + "  </div> <br>   <br /> <br>   <br />  <div> Thanks  </div>  <div> HRNPayRoll System  </div>";
                objMailBox.Body = strBody;
                // The mail is passed to MasterBusiness.AddOrUpdateMailBox. No mail transport is
                // called in this method.
                objBusiness.AddOrUpdateMailBox(objMailBox);
            }
            return true;
        }

        /// <summary>
        /// Update a leave proces
        /// </summary>
        /// <param name="leaveProcessId"></param>
        /// <param name="status"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool UpdateLeaveProcess(string leaveProcessId, string status, string response)
        {
            IUnitOfWork work = null;

            try
            {
                work = GetUOW.GetUOWInstance;
                EmployeeLeaveProcessRepository repo = new EmployeeLeaveProcessRepository(work);

                EmployeeLeaveProcess obj = repo.FindBy(n => n.LeaveProcessId == leaveProcessId).FirstOrDefault();
                // An unknown LeaveProcessId is skipped without notice. The method returns true
                // whether or not a row was updated.
                if (obj != null)
                {
                    obj.Response = response;
                    obj.Status = status;
                    work.Save();
                }
            }
            finally
            {
                if (work != null)
                    work.Dispose();
            }
            return true;
        }

        #endregion
        #region Private
        /// <summary>
        /// To Add/Update LeaveProcess
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="work"></param>
        /// <returns></returns>
        private bool AddOrUpdateLeaveProcess(EmployeeLeaveProcess obj, IUnitOfWork work)
        {
            // This helper works inside the caller's unit of work, so several leave rows can be
            // staged and saved together by one Save.
            EmployeeLeaveProcessRepository repo = new EmployeeLeaveProcessRepository(work);

            EmployeeLeaveProcess objEmployeeLeaveProcess = repo.FindBy(n => n.LeaveProcessId == obj.LeaveProcessId).FirstOrDefault();

            if (objEmployeeLeaveProcess != null)
            {
                // Edit is called on the tracked row first. Entity Framework's SetValues then
                // copies every matching scalar property of obj onto it, so all columns take obj's
                // values, not a subset. The cast requires the concrete UnitOfWork type, and any
                // other IUnitOfWork implementation throws InvalidCastException.
                repo.Edit(objEmployeeLeaveProcess);
                ((UnitOfWork)work).Context.Entry(objEmployeeLeaveProcess).CurrentValues.SetValues(obj);
            }
            else
            {
                repo.Add(obj);
            }
            // Nothing is saved here: the caller owns work and must call Save. The result is true
            // on every path.
            return true;
        }
        /// <summary>
        /// To Add/Update LeaveAttachment
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="work"></param>
        /// <returns></returns>
        private bool AddOrUpdateLeaveAttachment(EmployeeLeaveAttachment obj, IUnitOfWork work)
        {
            // Like AddOrUpdateLeaveProcess, this stages changes in the caller's unit of work
            // without saving.
            EmployeeLeaveAttachmentRepository repo = new EmployeeLeaveAttachmentRepository(work);

            EmployeeLeaveAttachment objLeaveAttachment = repo.FindBy(n => n.LeaveAttachmentId == obj.LeaveAttachmentId).FirstOrDefault();

            if (objLeaveAttachment != null)
            {
                // The same Edit-then-SetValues sequence replaces all scalar properties of the
                // stored attachment with those of obj. It requires the concrete UnitOfWork type.
                repo.Edit(objLeaveAttachment);
                ((UnitOfWork)work).Context.Entry(objLeaveAttachment).CurrentValues.SetValues(obj);
            }
            else
            {
                repo.Add(obj);
            }
            return true;
        }
        /// <summary>
        /// To send Mail for the respective activity.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="listEmployeeLeaveProcess"></param>
        /// <param name="branchCode"></param>
        /// <returns></returns>
        public bool SendMail(EmployeeLeaf obj, List<EmployeeLeaveProcess> listEmployeeLeaveProcess, string branchCode)
        {
            // A null or empty list queues no mail and still returns true.
            if (listEmployeeLeaveProcess != null && listEmployeeLeaveProcess.Count > 0)
            {
                // One mail is queued per leave-process entry, each addressed to that entry's
                // ToEmployeeId, with a new MasterBusiness and id for each.
                foreach (EmployeeLeaveProcess item in listEmployeeLeaveProcess)
                {
                    MasterBusiness objBusiness = new MasterBusiness();
                    MailBox objMailBox = new MailBox();
                    objMailBox.MailId = Utilities.GenerateUniqueID("ML");
                    objMailBox.From = "payroll.notifications@mail.example";
                    string subject = string.Empty;
                    if (obj != null)
                    {
                        // The subject comes from obj's leave type. If obj is null, the subject
                        // stays empty, but the mail is still queued.
                        subject = "Request for " + objBusiness.GetLeaveTypes(false).Find(n => n.LeaveCode == obj.LeaveCode).Description;
                    }
                    // The reason shown is the entry's Description, not text from the leave row.
                    string strBody = "  <h3> Request for Leave </h3> <br>   <br />  <div> Reason:" + item.Description + "  </div> <br>   <br /> <br>   <br />  <div> Thanks  </div>  <div> HRNPayRoll System  </div>";
                    string to = string.Empty;
                    // An unknown recipient id leaves To empty, but the mail is still queued.
                    AI_HrnPayrollModel.EmployeeInfo objUser = this.GetUserObjByUserName(item.ToEmployeeId);
                    if (objUser != null)
                        to = objUser.WEmail;
                    objMailBox.Subject = subject;
                    objMailBox.Status = "P";
                    objMailBox.To = to;
                    objMailBox.Body = strBody;
                    objBusiness.AddOrUpdateMailBox(objMailBox);
                }
            }
            return true;
        }
        #endregion
    }
}
