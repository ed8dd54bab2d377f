using System;
using System.Collections.Generic;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Branch master with the leave, financial year and salary partition rows of the branch.
    /// </summary>
    public class AI_MBranches
    {
        public string BranchCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public ICollection<AI_RMBranchLeaves> AI_RMBranchLeaves { get; set; } = new List<AI_RMBranchLeaves>();
        public ICollection<AI_RMFinancialYear> AI_RMFinancialYear { get; set; } = new List<AI_RMFinancialYear>();
        public ICollection<AI_RMSalaryPartition> AI_RMSalaryPartition { get; set; } = new List<AI_RMSalaryPartition>();
    }
}
