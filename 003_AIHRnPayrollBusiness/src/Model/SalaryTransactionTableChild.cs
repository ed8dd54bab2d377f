using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// One line of a saved salary statement: an allowance (SalaryCode) or a deduction (PTSlabCode).
    /// </summary>
    public class SalaryTransactionTableChild
    {
        public string SalaryChildId { get; set; }
        public string SalaryId { get; set; }
        public string SalaryCode { get; set; }
        public string PTSlabCode { get; set; }
        public decimal? ArtematicValue { get; set; }
    }
}
