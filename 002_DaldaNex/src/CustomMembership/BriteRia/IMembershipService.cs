/*
 * Declares membership operations: the minimum password length, credential checks, account creation
 * that returns a MembershipCreateStatus, and password changes that report success as a bool.
 */
using System.Web.Security;

namespace CustomMembership.BriteRia
{
    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
