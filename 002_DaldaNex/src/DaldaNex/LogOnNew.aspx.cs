/*
 * Login page that checks credentials through MembershipService and signs in under the employee's
 * EmployeeId rather than the typed user name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using AI_HRnPayrollBusiness;

namespace DaldaNex
{
    public class LogOnNew : RegisterBasePage
   {
        protected Login lgBellanor;

        protected void lgBellanor_Authenticate(object sender, AuthenticateEventArgs e)
        {
            // e.Authenticated is never set, so if validation or the employee lookup fails the
            // Login control treats the attempt as failed.
            if (MembershipService.ValidateUser(lgBellanor.UserName, lgBellanor.Password))
            {
                var empInfo = new EmployeeBusiness().GetUserObjByUserName(lgBellanor.UserName);
                if (empInfo != null)
                {
                    FormsService.SignIn(empInfo.EmployeeId, this.lgBellanor.RememberMeSet);
                    FormsAuthentication.RedirectFromLoginPage(empInfo.EmployeeId, this.lgBellanor.RememberMeSet);
                }
            }
        }
        protected void lnkContactUs_Click(object sender, EventArgs e)
        {
            Response.Redirect("ContactUs.aspx", true);
        }

    }
}
