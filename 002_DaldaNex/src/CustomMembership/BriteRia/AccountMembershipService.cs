/*
 * Forwards account checks and changes to the membership provider configured for the application,
 * which is captured when the service is built.
 */
using System.Web.Security;

namespace CustomMembership.BriteRia
{
    /// <summary>
    /// Membership operations passed on to the configured membership provider.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        private readonly MembershipProvider _provider;

        public AccountMembershipService()
        {
            _provider = Membership.Provider;
        }

        public int MinPasswordLength
        {
            get { return _provider.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return _provider.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // Creates an approved user with no password question, answer or key, and reports only
            // the status. With EmployeeMembershipProvider configured, this call throws
            // NotSupportedException.
            _provider.CreateUser(userName, password, email, null, null, true, null, out status);
            return status;
        }

        /// <summary>
        /// With EmployeeMembershipProvider configured, this and MinPasswordLength both throw
        /// NotSupportedException.
        /// </summary>
        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return _provider.ChangePassword(userName, oldPassword, newPassword);
        }
    }
}
