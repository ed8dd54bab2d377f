/*
 * Checks logins and builds MembershipUser values from employee rows looked up by EmployeeId, using
 * a new unit of work for each lookup. Only ApplicationName, ValidateUser and GetUser by name work.
 * Every other method and setting property throws NotSupportedException, so any code that reads
 * provider settings such as MinRequiredPasswordLength through Membership fails with this provider.
 */
using System;
using System.Linq;
using System.Web.Security;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using RenroTec;
using RenroTec.Repositories;

namespace CustomMembership
{
    /// <summary>
    /// Membership over the EmployeeInfo table: the user name is the EmployeeId and the password is
    /// kept as its MD5 hash.
    /// </summary>
    public class EmployeeMembershipProvider : MembershipProvider
    {
        public override string ApplicationName { get; set; }

        /// <summary>
        /// Returns the first row whose EmployeeId matches, or null. The unit of work is disposed
        /// before the caller sees the row.
        /// </summary>
        private static EmployeeInfo FindEmployee(string employeeId)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeInfoRepository _empRepository = new EmployeeInfoRepository(_uow);
                return _empRepository.FindBy(D => D.EmployeeId == employeeId).FirstOrDefault();
            }
        }

        public override bool ValidateUser(string username, string password)
        {
            EmployeeInfo employee = FindEmployee(username);
            // All three checks must pass: the row exists, its ObsInd is "N", and the stored hash
            // equals the hash of the given password ignoring letter case, so a stored hash in
            // upper or lower case both match. An employee whose ObsInd is "Y" fails even with the
            // right password.
            return employee != null && employee.ObsInd == "N"
                && string.Equals(employee.Password, Utilities.GetMD5Hash(password), StringComparison.OrdinalIgnoreCase);
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            EmployeeInfo employee = FindEmployee(username);
            if (employee == null)
                return null;
            // A missing joining date becomes DateTime.MinValue and is used for the creation,
            // login, activity and password change dates alike.
            DateTime date = employee.JoiningDate ?? DateTime.MinValue;
            // The EmployeeId serves as both the user name and the provider key. WEmail is the
            // email, the user is approved only when ObsInd is "N", and it is never shown as locked
            // out. userIsOnline is ignored.
            return new MembershipUser(Name, employee.EmployeeId, employee.EmployeeId, employee.WEmail, null, null,
                employee.ObsInd == "N", false, date, date, date, date, DateTime.MinValue);
        }

        /// <summary>
        /// Throws, so AccountMembershipService.CreateUser fails when this provider is configured.
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        /// <summary>
        /// Throws, so passwords cannot be changed through Membership with this provider.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override bool EnablePasswordRetrieval { get { throw new NotSupportedException(); } }
        public override bool EnablePasswordReset { get { throw new NotSupportedException(); } }
        public override bool RequiresQuestionAndAnswer { get { throw new NotSupportedException(); } }
        public override int MaxInvalidPasswordAttempts { get { throw new NotSupportedException(); } }
        public override int PasswordAttemptWindow { get { throw new NotSupportedException(); } }
        public override bool RequiresUniqueEmail { get { throw new NotSupportedException(); } }
        public override MembershipPasswordFormat PasswordFormat { get { throw new NotSupportedException(); } }
        /// <summary>
        /// Throws, so AccountMembershipService.MinPasswordLength fails when this provider is
        /// configured.
        /// </summary>
        public override int MinRequiredPasswordLength { get { throw new NotSupportedException(); } }
        public override int MinRequiredNonAlphanumericCharacters { get { throw new NotSupportedException(); } }
        public override string PasswordStrengthRegularExpression { get { throw new NotSupportedException(); } }
    }
}
