/*
 * Lets the signed-in employee apply for the leave type whose code is held in Param. Picking the To
 * date runs balance and overlap checks that fill in the day count. Submitting saves one leave
 * record, a pending approval row for each chosen approver and up to two attachments, then sends
 * mail and returns to the employee home control. Page_Load, on first load only, decides whether
 * the attachment panel shows, fills the approver list and writes the branch's weekly holidays into
 * a label. Errors are shown by adding the inherited error panel to plHolderMessage and setting its
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.IO;

using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;

namespace DaldaNex
{
    public class DynamicControlLoading_AddNewLeaves : BaseUserControl, ICustomParams
    {
        private const string amValue = "00:00";
        private const string pmValue = "24:00";
        private const string viewStateParam = "viewStateParam";
        protected TextBox txtLeaveTo;
        protected TextBox txtLeaveFrom;
        protected TextBox txtLeaveDays;
        protected Panel pnlSuppoertingDocuments;
        protected PlaceHolder plHolderMessage;
        protected ListBox listApprovalOfficer;
        protected Label lblLeaveDisplay;
        protected FileUpload fpDoc2;
        protected FileUpload fpDoc1;
        protected TextBox txtRemarks;
        /// <summary>
        /// Proxies the host page's Param, which is compared here with leave codes; reading or
        /// writing it reads or changes the host page's value.
        /// </summary>
        public string Param { get => HMISBasePageInstance.Param; set => HMISBasePageInstance.Param = value; }
        /// <summary>
        /// Filled by TryParse in btnSubmit_Click and used only within that handler; they are not
        /// kept across postbacks.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
            {
                // Hidden by default and shown only when the leave type both requires documents and
                // is paid, each flagged Y.
                pnlSuppoertingDocuments.Visible = false;
                var branchLeaveObj = relationshipMaster.GetBranchLeaves().Find(A => A.LeaveCode == Param);
                if (branchLeaveObj != null)
                {
                    if (branchLeaveObj.SupportingDocRequired == "Y" && branchLeaveObj.isPaidLeave == "Y")
                        pnlSuppoertingDocuments.Visible = true;
                }
                LoadData();

                var lstWeeklyHoliday = relationshipMaster.GetBranchWeeklyHolidays(BranchCode);
                StringBuilder sb = new StringBuilder();
                int weeklyHolidayCount = 0;
                if (lstWeeklyHoliday != null && lstWeeklyHoliday.Count > 0)
                {
                    foreach (var item in lstWeeklyHoliday)
                    {
                        // Each holiday adds its day name and a comma, e.g. Sunday and Saturday
                        // give "Sunday,Saturday," before the trailing comma is removed below.
                        sb.Append(Enum.GetName(typeof(DayOfWeek), item.DayOfWeek));
                        sb.Append(",");
                        weeklyHolidayCount++;
                    }
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                    // The count picks the verb: two or more days read "are", a single day reads
                    // "is".
                    if (weeklyHolidayCount > 1)
                        lblLeaveDisplay.Text = sb.ToString() + " are weekly holiday(s)";
                    else
                        lblLeaveDisplay.Text = sb.ToString() + " is weekly holiday(s)";
                }
            }
        }
        private void LoadData()
        {
            string managerCode = this.Page.User.Identity.Name;
            listApprovalOfficer.Items.Clear();
            // Value and text are both EmployeeId, so the selected values later copied into the
            // approval rows are employee IDs.
            listApprovalOfficer.DataValueField = "EmployeeId";
            listApprovalOfficer.DataTextField = "EmployeeId";
            listApprovalOfficer.DataSource = new EmployeeBusiness().GetEmployeeManager(managerCode);
            listApprovalOfficer.DataBind();
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // At least one approver must be selected; SelectedIndex is -1 when none is.
            if (listApprovalOfficer.SelectedIndex > -1)
            {
                // Both dates must parse and the day count must be positive; any failure here,
                // including an unparseable date, leads to the half-day message below.
                if (DateTime.TryParse(txtLeaveFrom.Text, out dtFrom) &&
                        DateTime.TryParse(txtLeaveTo.Text, out dtTo) && txtLeaveDays.Text.ConvertToDouble() > 0)
                {

                    // The requested days may not exceed the value DateDifferance returns for the
                    // range and branch; e.g. if it returns 3, then 2.5 or 3 days pass and 3.5
                    // fails.
                    if (relationshipMaster.DateDifferance(txtLeaveFrom.Text, txtLeaveTo.Text, BranchCode).ConvertToDouble() >= txtLeaveDays.Text.ConvertToDouble())
                    {
                        EmployeeBusiness busObj = new EmployeeBusiness();
                        // One ID links the leave record, every approval row and every attachment,
                        // so it is generated before any of them is built.
                        string leaveId = Utilities.GenerateUniqueID("LV");

                        EmployeeLeaf objLeave = new EmployeeLeaf();
                        objLeave.LeaveId = leaveId;
                        objLeave.LFrom = dtFrom;
                        objLeave.LeaveValue = txtLeaveDays.Text.ConvertToDouble();
                        objLeave.FromEmployeeId = this.Page.User.Identity.Name;
                        objLeave.LastModifiedBy = this.Page.User.Identity.Name;
                        objLeave.LastModifiedDate = DateTime.Now;
                        objLeave.LeaveCode = Param;
                        objLeave.LTo = dtTo;
                        objLeave.ObsInd = "N";

                        List<EmployeeLeaveProcess> lstLeaveProcess = new List<EmployeeLeaveProcess>();
                        EmployeeLeaveProcess leaveProcess = null;
                        // Each selected approver gets its own row with status P and the same
                        // remarks text, so a multi-select produces one pending request per
                        // approver.
                        foreach (ListItem item in listApprovalOfficer.Items)
                        {
                            if (item.Selected)
                            {
                                leaveProcess = new EmployeeLeaveProcess();
                                leaveProcess.Description = txtRemarks.Text;
                                leaveProcess.LastModifiedBy = this.Page.User.Identity.Name;
                                leaveProcess.LastModifiedDate = DateTime.Now;
                                leaveProcess.LeaveId = leaveId;
                                leaveProcess.LeaveProcessId = Utilities.GenerateUniqueID("LP");
                                leaveProcess.ObsInd = "N";
                                leaveProcess.Status = "P";
                                leaveProcess.ToEmployeeId = item.Value;

                                lstLeaveProcess.Add(leaveProcess);
                            }
                        }

                        List<EmployeeLeaveAttachment> lstLeaveAttachment = new List<EmployeeLeaveAttachment>();
                        if (fpDoc1.HasFile)
                        {
                            EmployeeLeaveAttachment lvAttObj = new EmployeeLeaveAttachment();
                            byte[] attachmentContent = null;
                            lock (this)
                            {
                                System.IO.Stream inputStream = fpDoc1.PostedFile.InputStream;
                                using (var reader = new System.IO.BinaryReader(inputStream))
                                {
                                    // Reads the whole upload into memory so it can be stored as
                                    // bytes with the leave.
                                    attachmentContent = reader.ReadBytes((int)inputStream.Length);
                                    reader.Close();
                                }
                            }
                            lvAttObj.AttachmentName = fpDoc1.PostedFile.FileName;
                            lvAttObj.Attachment = attachmentContent;
                            lvAttObj.LeaveId = leaveId;
                            lvAttObj.LeaveAttachmentId = Utilities.GenerateUniqueID("LA");

                            lstLeaveAttachment.Add(lvAttObj);
                        }
                        // The second upload is handled the same way; either, both or neither may
                        // be present.
                        if (fpDoc2.HasFile)
                        {
                            EmployeeLeaveAttachment lvAttObj = new EmployeeLeaveAttachment();
                            byte[] attachmentContent = null;
                            lock (this)
                            {
                                System.IO.Stream inputStream = fpDoc2.PostedFile.InputStream;
                                using (var reader = new System.IO.BinaryReader(inputStream))
                                {
                                    attachmentContent = reader.ReadBytes((int)inputStream.Length);
                                    reader.Close();
                                }
                            }
                            lvAttObj.AttachmentName = fpDoc2.PostedFile.FileName;
                            lvAttObj.Attachment = attachmentContent;
                            lvAttObj.LeaveId = leaveId;
                            lvAttObj.LeaveAttachmentId = Utilities.GenerateUniqueID("LA");

                            lstLeaveAttachment.Add(lvAttObj);
                        }

                        // Saving comes before mailing, so mail goes out only if AddLeaveInfo
                        // returns without throwing.
                        busObj.AddLeaveInfo(objLeave, lstLeaveProcess, lstLeaveAttachment);

                        busObj.SendMail(objLeave, lstLeaveProcess, BranchCode);

                        // Setting LastLoadedControl before LoadUserControl makes the host page
                        // swap in the employee home control.
                        HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
                        HMISBasePageInstance.LoadUserControl();
                    }
                    else
                    {
                        plHolderMessage.Controls.Add(pnlError);
                        pnlError.Visible = true;
                        // DateDifferance is called again here to put the allowed day count into
                        // the message.
                        ltrError.Text = "Cannot take leave more that " + relationshipMaster.DateDifferance(txtLeaveFrom.Text, txtLeaveTo.Text, BranchCode) + " day(s) for the selected date range ";
                    }
                }
                else
                {
                    plHolderMessage.Controls.Add(pnlError);
                    pnlError.Visible = true;
                    ltrError.Text = "Leave must be applied for more than half day";
                }
            }
            else
            {
                plHolderMessage.Controls.Add(pnlError);
                pnlError.Visible = true;
                ltrError.Text = "Approval Manager/Officer selection is mandatory";
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
            HMISBasePageInstance.LoadUserControl();
        }

        protected void txtLeaveTo_TextChanged(object sender, EventArgs e)
        {
            // The error panel is added first so either branch below can show or hide it.
            plHolderMessage.Controls.Add(pnlError);
            // Dates are compared after trimming; if To is before From the day count is cleared and
            // no other check runs.
            if (txtLeaveTo.Text.Trim().ConvertToDateTime() < txtLeaveFrom.Text.Trim().ConvertToDateTime())
            {
                pnlError.Visible = true;
                txtLeaveDays.Text = string.Empty;
                ltrError.Text = "Selected Leave From date must be less than or equal to Leave To date";
            }
            else
            {
                EmployeeBusiness busObj = new EmployeeBusiness();
                var empLeaves = busObj.GetEmployeeLeaves(this.Page.User.Identity.Name, BranchCode);
                // The balance check applies only if the employee has an entry for this leave code;
                // otherwise the day count is not filled in here.
                if (empLeaves.Count > 0)
                {

                    var leaveObj = empLeaves.Find(A => A.LeaveCode == Param);
                    if (leaveObj != null)
                    {
                        var strDiff = relationshipMaster.DateDifferance(txtLeaveFrom.Text, txtLeaveTo.Text, BranchCode);
                        // Leaveleft is compared with the computed range; e.g. 2 days left and a
                        // range worth 3 stops here, before the overlap checks run.
                        if (leaveObj.Leaveleft >= strDiff.ConvertToDouble())
                        {
                            txtLeaveDays.Text = strDiff;
                            pnlError.Visible = false;
                        }
                        else
                        {
                            pnlError.Visible = true;
                            ltrError.Text = "Cannot apply more than " + leaveObj.Leaveleft + " days of leave";
                            return;
                        }
                    }
                }

                var applyLeaveList =
                    busObj.GetEmployeeApprovePendingOrRejectedLeaves(this.Page.User.Identity.Name, BranchCode, "A");

                if (applyLeaveList != null)
                {
                    // A new range overlaps an approved leave when its From falls inside it, its To
                    // falls inside it, or it encloses it. E.g. an existing leave from the 10th to
                    // the 12th is hit by 11th–14th through the first test and by 9th–13th through
                    // the third.
                    var leaveObj = applyLeaveList.Find(A => (txtLeaveFrom.Text.ConvertToDateTime() >= A.LFrom
                        && txtLeaveFrom.Text.ConvertToDateTime() <= A.LTo)
                        || (txtLeaveTo.Text.ConvertToDateTime() >= A.LFrom
                        && txtLeaveTo.Text.ConvertToDateTime() <= A.LTo)
                        || (txtLeaveFrom.Text.ConvertToDateTime() < A.LFrom
                        && txtLeaveTo.Text.ConvertToDateTime() > A.LTo));
                    if (leaveObj != null)
                    {
                        pnlError.Visible = true;
                        ltrError.Text = "Leaves are already applied and approved in one of the selected days ";
                        // Returning here keeps the approved-leave message from being replaced by
                        // the pending check.
                        return;
                    }
                }
                applyLeaveList =
                    busObj.GetEmployeeApprovePendingOrRejectedLeaves(this.Page.User.Identity.Name, BranchCode, "P");
                if (applyLeaveList != null)
                {
                    // The same overlap test is run against pending leaves; as the last check it
                    // needs no return.
                    var leaveObj = applyLeaveList.Find(A => (txtLeaveFrom.Text.ConvertToDateTime() >= A.LFrom
                        && txtLeaveFrom.Text.ConvertToDateTime() <= A.LTo)
                        || (txtLeaveTo.Text.ConvertToDateTime() >= A.LFrom
                        && txtLeaveTo.Text.ConvertToDateTime() <= A.LTo)
                        || (txtLeaveFrom.Text.ConvertToDateTime() < A.LFrom
                        && txtLeaveTo.Text.ConvertToDateTime() > A.LTo));

                    if (leaveObj != null)
                    {
                        pnlError.Visible = true;
                        ltrError.Text = "Leaves are already applied and  waiting for approval";
                    }
                }

            }
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Only the dates are cleared; the day count and any shown message stay.
            txtLeaveFrom.Text = txtLeaveTo.Text = string.Empty;
        }

    }
}
