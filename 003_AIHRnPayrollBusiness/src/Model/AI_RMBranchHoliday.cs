using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A holiday of a branch on a date.
    /// </summary>
    public class AI_RMBranchHoliday
    {
        public string BranchHolCode { get; set; }
        public string BranchCode { get; set; }
        public string HolidayCode { get; set; }
        public DateTime? HolidayDate { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
