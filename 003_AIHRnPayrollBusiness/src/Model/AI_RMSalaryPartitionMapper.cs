using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// One token of a salary partition's formula.
    /// </summary>
    public class AI_RMSalaryPartitionMapper
    {
        public string BranchFinSalCodeChild { get; set; }
        public string BranchFinSalCode { get; set; }
        public string SalaryCode { get; set; }
        public int? Sequence { get; set; }
        public string ArthematicValue { get; set; }
    }
}
