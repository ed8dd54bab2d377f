/*
 * Issues the forms authentication cookie for a user name, persistent if asked, and removes it on
 * sign out.
 */
using System.Web.Security;

namespace CustomMembership.BriteRia
{
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }
}
