/*
 * A branch holiday with the branch's and holiday's descriptions and the holiday date for display.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMBranchHolidayDTO
    {
        public string BranchCode { get; set; }
        public string BranchDescription { get; set; }
        public string HolidayCode { get; set; }
        public string Description { get; set; }
        public DateTime? HolidayDate { get; set; }
    }
}
