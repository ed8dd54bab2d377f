using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A salary slab of a branch: range, fixed value or expression.
    /// </summary>
    public class AI_RMSalaryPartition
    {
        public string BranchFinSalCode { get; set; }
        public string BranchCode { get; set; }
        public string FinancialCode { get; set; }
        public string SalaryCode { get; set; }
        public int? From { get; set; }
        public int? To { get; set; }
        public int? Value { get; set; }
        public string Expression { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
