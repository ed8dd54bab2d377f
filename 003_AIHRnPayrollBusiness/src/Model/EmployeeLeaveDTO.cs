/*
 * Leave balance of one employee for one leave code, with the total, taken and left counts as
 * non-nullable doubles.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class EmployeeLeaveDTO
    {
        public string EmployeeId { get; set; }
        public string LeaveCode { get; set; }
        public string LeaveDescription { get; set; }
        public double TotalLeaves { get; set; }
        public double LeaveTaken { get; set; }
        public double Leaveleft { get; set; }
    }
}
