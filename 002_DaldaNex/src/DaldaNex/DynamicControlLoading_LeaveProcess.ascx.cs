/*
 * Shows one leave request, found by the Param string kept in the host page's view state, and lets
 * the user approve or reject it with a response text. Both answers update the request, send a mail
 * with the same status and text, and then return the host page to the employee home screen. Cancel
 * returns to the same screen without changing anything.
 */
using System;
using System.Web.UI.WebControls;
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;

namespace DaldaNex
{
    public class DynamicControlLoading_LeaveProcess : BaseUserControl, ICustomParams
    {
        protected Label lblEmployee;
        protected Label lblLeave;
        protected Label lblFrom;
        protected Label lblTo;
        protected Label lblDays;
        protected Label lblRemarks;
        protected TextBox txtResponse;
        protected Panel pnlRespond;
        /// <summary>
        /// Reads and writes the host page's view state, so the value survives postbacks and is
        /// whatever the host set before loading this control.
        /// </summary>
        public string Param { get => HMISBasePageInstance.Param; set => HMISBasePageInstance.Param = value; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
            {
                EmployeeLeaveProcessDTO leaveProcess = new EmployeeBusiness().GetLeaveProcessDetails(Param);
                // When no request is found, the labels and panel keep whatever they already held.
                if (leaveProcess != null)
                {
                    lblEmployee.Text = leaveProcess.FromEmployeeId;
                    lblLeave.Text = leaveProcess.LeaveDescription;
                    // Formats the date as year-month-day; a null value prints as an empty string.
                    lblFrom.Text = string.Format("{0:yyyy-MM-dd}", leaveProcess.LFrom);
                    lblTo.Text = string.Format("{0:yyyy-MM-dd}", leaveProcess.LTo);
                    lblDays.Text = leaveProcess.LeaveValue.ToString();
                    lblRemarks.Text = leaveProcess.Remarks;
                    txtResponse.Text = leaveProcess.Response;
                    // Only a pending request can still be approved or rejected.
                    pnlRespond.Visible = leaveProcess.Status == "P";
                }
            }
        }

        protected void btnApprove_Click(object sender, EventArgs e)
        {
            Respond("A");
        }

        protected void btnReject_Click(object sender, EventArgs e)
        {
            Respond("R");
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
            HMISBasePageInstance.LoadUserControl();
        }

        private void Respond(string status)
        {
            EmployeeBusiness busObj = new EmployeeBusiness();
            // The update runs before the mail. If either throws, the steps after it, including the
            // navigation, do not run.
            busObj.UpdateLeaveProcess(Param, status, txtResponse.Text);
            busObj.SendResponseMail(Param, status, txtResponse.Text);
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
            HMISBasePageInstance.LoadUserControl();
        }
    }
}
