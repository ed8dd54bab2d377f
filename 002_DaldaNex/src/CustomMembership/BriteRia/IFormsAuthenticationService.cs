/*
 * Declares a sign-in operation, which takes a persistent-cookie flag, and a sign-out operation. No
 * implementation is given here.
 */
namespace CustomMembership.BriteRia
{
    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }
}
