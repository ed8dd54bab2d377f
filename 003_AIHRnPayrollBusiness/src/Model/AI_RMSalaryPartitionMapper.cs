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
        /// <summary>
        /// The salary code a token stands for, when it stands for one; such a token is expanded
        /// through that code's partitions instead of being taken as text.
        /// </summary>
        public string MSalaryCode { get; set; }
        public int? Sequence { get; set; }
        public string ArthematicValue { get; set; }
    }
}
