/*
 * One financial year of a branch, as a start and end month and year. The context keys it by
 * FinancialCode together with BranchCode, and BranchCode is also the link to its branch.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A financial year of a branch.
    /// </summary>
    public class AI_RMFinancialYear
    {
        public string FinancialCode { get; set; }
        public string BranchCode { get; set; }
        public int? StartMonth { get; set; }
        public int? StartYear { get; set; }
        public int? EndMonth { get; set; }
        public int? EndYear { get; set; }
        public string isPresentYear { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
