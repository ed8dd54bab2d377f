using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A leave type of a branch with its days per year.
    /// </summary>
    public class AI_RMBranchLeaves
    {
        public string BranchLeaveCode { get; set; }
        public string BranchCode { get; set; }
        public string LeaveCode { get; set; }
        public int? Days { get; set; }
        public string isPaidLeave { get; set; }
        public string SupportingDocRequired { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
