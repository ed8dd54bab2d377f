/*
 * Builds the signed-in employee's home view. For the current user and BranchCode, one
 * EmployeeBusiness instance supplies five grids: all leaves, leaves with status "P", "R" and "A",
 * and leave notifications. Binding happens only when HMISBasePageInstance reports an authenticated
 * user and IsFirstLoad holds. Row commands on three of the grids hand navigation to the host page:
 * they set the control to return to, then load the control named in the row's command argument.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HRnPayrollBusiness;

namespace DaldaNex
{
    public class DynamicControlLoading_EmployeeHome : BaseUserControl
    {
        protected GridView gvDetails;
        protected GridView gvPendingLeaves;
        protected GridView gvRejectedLeaves;
        protected GridView gvLeaveHistory;
        protected GridView grdViewNotifications;
        protected AjaxControlToolkit.ModalPopupExtender mpeView;

        private void LoadDetails()
        {
            var businessClass = new EmployeeBusiness();
            var leaves = businessClass.GetEmployeeLeaves(this.Page.User.Identity.Name, BranchCode);
            // A null result leaves that grid unbound and showing nothing from this load;
            // notifications are bound without this check.
            if (leaves != null)
            {
                this.gvDetails.DataSource = leaves;
                this.gvDetails.DataBind();
            }

            // The status letter passed decides which leaves come back: "P" fills the pending grid,
            // "R" the rejected grid and "A" the history grid.
            var pendingLeaves = businessClass.GetEmployeeApprovePendingOrRejectedLeaves(this.Page.User.Identity.Name, BranchCode, "P");
            if (pendingLeaves != null)
            {
                this.gvPendingLeaves.DataSource = pendingLeaves;
                this.gvPendingLeaves.DataBind();
            }
            var rejectedLeaves = businessClass.GetEmployeeApprovePendingOrRejectedLeaves(this.Page.User.Identity.Name, BranchCode, "R");
            if (rejectedLeaves != null)
            {
                this.gvRejectedLeaves.DataSource = rejectedLeaves;
                this.gvRejectedLeaves.DataBind();
            }
            var leaveHistory = businessClass.GetEmployeeApprovePendingOrRejectedLeaves(this.Page.User.Identity.Name, BranchCode, "A");
            if (leaveHistory != null)
            {
                this.gvLeaveHistory.DataSource = leaveHistory;
                this.gvLeaveHistory.DataBind();
            }
            this.grdViewNotifications.DataSource = businessClass.GetLeaveNotifications(this.Page.User.Identity.Name);
            this.grdViewNotifications.DataBind();

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (HMISBasePageInstance.IsAutecticated)
            {
                if (IsFirstLoad)
                    LoadDetails();
                
            }
        }

        protected void grdViewNotifications_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // LastLoadedControl is set before LoadUserControl is called; the control to load comes
            // from the row's CommandArgument.
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/LeaveProcess.ascx";
            HMISBasePageInstance.LoadUserControl(Convert.ToString(e.CommandArgument));
        }

        protected void gvRejectedLeaves_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/LeaveProcess.ascx";
            HMISBasePageInstance.LoadUserControl(Convert.ToString(e.CommandArgument));
        }

        protected void gvDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Unlike the two handlers above, this one records the add-leaves control rather than
            // the leave-process control as the last one loaded.
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/AddNewLeaves.ascx";
            HMISBasePageInstance.LoadUserControl(Convert.ToString(e.CommandArgument));
        }
    }
}
