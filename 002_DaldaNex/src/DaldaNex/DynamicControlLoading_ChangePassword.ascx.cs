/*
 * Lets the signed-in user change their password: the MD5 hash of the old password must match the
 * stored hash before the new password's hash is saved and the host page returns to the employee
 * home control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;


namespace DaldaNex
{
    public class DynamicControlLoading_ChangePassword : BaseUserControl
    {
        protected TextBox txtOldPassword;
        protected TextBox txtNewPassword;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsFirstLoad)
                ClearOldPassword();
        }

        private void ClearOldPassword()
        {

            // Only the old-password box is cleared on first load.
            txtOldPassword.Text = string.Empty;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            EmployeeBusiness busObj = new EmployeeBusiness();
            EmployeeInfo empObj = busObj.GetUserObjByUserName(this.Page.User.Identity.Name);
            // The hex comparison ignores case; a missing user, an empty stored password or a
            // mismatch returns without any message or navigation.
            if (empObj == null || string.IsNullOrEmpty(empObj.Password)
                || !string.Equals(empObj.Password, Utilities.GetMD5Hash(txtOldPassword.Text), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            busObj.UpdatePassword(this.Page.User.Identity.Name, Utilities.GetMD5Hash(txtNewPassword.Text));
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
            HMISBasePageInstance.LoadUserControl();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            HMISBasePageInstance.LastLoadedControl = "DynamicControlLoading/EmployeeHome.ascx";
            HMISBasePageInstance.LoadUserControl();
        }
    }
}
