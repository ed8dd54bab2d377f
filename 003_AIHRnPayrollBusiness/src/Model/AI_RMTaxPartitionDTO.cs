/*
 * A display form of AI_RMTaxPartition: the same slab, range, value and expression fields plus the
 * tax description and two flags, without the entity's ObsInd and modification fields.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class AI_RMTaxPartitionDTO
    {
        public string BranchPTCode { get; set; }
        public string BranchCode { get; set; }
        public string FinancialCode { get; set; }
        public string PTSlabCode { get; set; }
        public string TaxDescription { get; set; }
        public int? From { get; set; }
        public int? To { get; set; }
        public int? Value { get; set; }
        public string Expression { get; set; }
        public bool isArithmeticExpression { get; set; }
        public bool isTheoreticalBasic { get; set; }
    }
}
