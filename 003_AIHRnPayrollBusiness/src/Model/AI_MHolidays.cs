/*
 * Holds one holiday row: its code, description and ObsInd flag, plus who last changed it and when.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Holiday master.
    /// </summary>
    public class AI_MHolidays
    {
        public string HolidayCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
