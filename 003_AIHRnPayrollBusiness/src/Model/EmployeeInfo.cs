/*
 * The main employee row, keyed in the context by EmployeeId, which EmployeeDetail also uses as its
 * key. It holds names, branch, manager, work mail, bank account and joining date.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// An employee: login name, branch, manager and bank account. Password holds the MD5 hash.
    /// </summary>
    public class EmployeeInfo
    {
        public string EmployeeId { get; set; }
        public string Name { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }
        public string Initial { get; set; }
        public string NickName { get; set; }
        public string Gender { get; set; }
        public string EmployeeCode { get; set; }
        public string BranchCode { get; set; }
        public string ManagerId { get; set; }
        public string WEmail { get; set; }
        /// <summary>
        /// Per the class summary this holds a hash, not the password; GetMD5Hash yields 32
        /// lower-case hex digits from UTF-8 text.
        /// </summary>
        public string Password { get; set; }
        public string BankAccountNo { get; set; }
        public string BankName { get; set; }
        public DateTime? JoiningDate { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
