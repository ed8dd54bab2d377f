using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A weekly day off of a branch (DayOfWeek as System.DayOfWeek number).
    /// </summary>
    public class AI_RMBranchWeeklyHoliday
    {
        public string WeeklyHoliday { get; set; }
        public string BranchCode { get; set; }
        public int? DayOfWeek { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
