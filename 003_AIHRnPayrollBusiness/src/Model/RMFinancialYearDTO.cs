/*
 * An AI_RMFinancialYear for display, with the branch description added and without ObsInd and
 * modification fields.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMFinancialYearDTO
    {
        public string FinancialCode { get; set; }
        public string BranchCode { get; set; }
        public string BranchDescription { get; set; }
        public int? StartMonth { get; set; }
        public int? StartYear { get; set; }
        public int? EndMonth { get; set; }
        public int? EndYear { get; set; }
        public string isPresentYear { get; set; }
    }
}
