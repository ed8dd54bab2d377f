/*
 * A dated notice for one branch, keyed by NotifyId; unlike the other branch rows, it has no ObsInd
 * or modification fields.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A notice to a branch.
    /// </summary>
    public class AI_RMBranchNotification
    {
        public string NotifyId { get; set; }
        public string BranchCode { get; set; }
        public DateTime? Date { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
    }
}
