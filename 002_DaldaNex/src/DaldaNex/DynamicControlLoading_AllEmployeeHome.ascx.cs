/*
 * Forwards row commands from three grids to the hosting base page, which loads the user control
 * named by the clicked row's command argument. Each handler sets LastLoadedControl first: the
 * notification and rejected-leave grids set the leave-process control, and gvDetails sets the
 * add-leaves control.
 */
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace DaldaNex
{
    public class DynamicControlLoading_AllEmployeeHome : BaseUserControl
    {
        protected ModalPopupExtender mpeView;
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void grdViewNotifications_RowCommand(object sender, GridViewCommandEventArgs e)
        {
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
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/AddNewLeaves.ascx";
            HMISBasePageInstance.LoadUserControl(Convert.ToString(e.CommandArgument));
        }
    }
}
