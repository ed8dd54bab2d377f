/*
 * Ties a salary code to a branch, keyed in the context by SalaryBranchCode; RMBranchSalaryDTO
 * carries the same BranchCode, SalaryCode, IsAvailable and SequenceNo with descriptions added.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A salary code of a branch.
    /// </summary>
    public class AI_RMBranchSalary
    {
        public string SalaryBranchCode { get; set; }
        public string BranchCode { get; set; }
        public string SalaryCode { get; set; }
        public int? SequenceNo { get; set; }
        public string IsAvailable { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
