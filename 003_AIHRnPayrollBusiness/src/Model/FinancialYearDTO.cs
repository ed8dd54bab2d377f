/*
 * A financial year code with its start and end years as one text.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class FinancialYearDTO
    {
        public string FinancialCode { get; set; }
        public string StartEndYear { get; set; }
    }
}
