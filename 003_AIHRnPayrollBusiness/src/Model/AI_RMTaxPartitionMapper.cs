using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// One token of a tax partition's formula.
    /// </summary>
    public class AI_RMTaxPartitionMapper
    {
        public string BranchPTCodeChild { get; set; }
        public string BranchPTCode { get; set; }
        public string PTSlabCode { get; set; }
        public int? Sequence { get; set; }
        public string ArthematicValue { get; set; }
    }
}
