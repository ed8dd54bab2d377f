/*
 * A branch salary code for display, with the branch and salary code descriptions, IsAvailable and
 * SequenceNo, but without the row's own key.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMBranchSalaryDTO
    {
        public string BranchCode { get; set; }
        public string BranchDescription { get; set; }
        public string SalaryCode { get; set; }
        public string Description { get; set; }
        public string IsAvailable { get; set; }
        public int? SequenceNo { get; set; }
    }
}
