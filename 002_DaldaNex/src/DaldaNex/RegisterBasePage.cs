/*
 * Base page that gives derived pages default forms-authentication and membership services during
 * initialization.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CustomMembership.BriteRia;

namespace DaldaNex
{
    public class RegisterBasePage : System.Web.UI.Page
    {
        protected IFormsAuthenticationService FormsService { get; set; }
        protected IMembershipService MembershipService { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Defaults are created only while a property is still null, so a value assigned before
            // OnInit is kept.
            if (FormsService == null)
            {
                FormsService = new FormsAuthenticationService();
            }
            if (MembershipService == null)
            {
                MembershipService = new AccountMembershipService();
            }

        }
    }
}
