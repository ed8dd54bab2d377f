/*
 * A branch leave type with branch and leave descriptions, the days allowed and the paid and
 * supporting-document flags as text.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMBranchLeaveDTO
    {
        public string BranchCode { get; set; }
        public string BranchDescription { get; set; }
        public string LeaveCode { get; set; }
        public string Description { get; set; }
        public int? Days { get; set; }
        public string isPaidLeave { get; set; }
        public string SupportingDocRequired { get; set; }
    }
}
