/*
 * A display form of AI_RMSalaryPartition: the same range, value and expression fields plus the
 * salary description, two flags and a PartitionIndicator that the entity does not have.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class AI_RMSalaryPartitionDTO
    {
        public string BranchFinSalCode { get; set; }
        public string BranchCode { get; set; }
        public string FinancialCode { get; set; }
        public string SalaryCode { get; set; }
        public string SalaryDescription { get; set; }
        public int? From { get; set; }
        public int? To { get; set; }
        public int? Value { get; set; }
        public string Expression { get; set; }
        public bool isArithmeticExpression { get; set; }
        public bool isTheoreticalBasic { get; set; }
        public string PartitionIndicator { get; set; }
    }
}
