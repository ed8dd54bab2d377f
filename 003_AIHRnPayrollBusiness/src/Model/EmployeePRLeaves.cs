/*
 * A leave request paired with one approval step, naming both the requesting and the receiving
 * employee and the leave dates.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class EmployeePRLeaves
    {
        public string LeaveId { get; set; }
        public string LeaveProcessId { get; set; }
        public string FromEmployeeId { get; set; }
        public string ToEmployeeId { get; set; }
        public string Description { get; set; }
        public DateTime? LFrom { get; set; }
        public DateTime? LTo { get; set; }
    }
}
