/*
 * Master row for one salary code; the context keys it by SalaryCode, so each code appears once
 * across all branches.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Salary code (allowance) master.
    /// </summary>
    public class AI_MSalaryCode
    {
        public string SalaryCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
