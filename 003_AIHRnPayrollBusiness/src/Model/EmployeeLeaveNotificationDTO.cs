/*
 * A leave request joined to one approval step by LeaveId and LeaveProcessId, with the leave's
 * description; EmployeeLeaveProcessDTO extends it with value, status and response.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class EmployeeLeaveNotificationDTO
    {
        public string LeaveId { get; set; }
        public string LeaveProcessId { get; set; }
        public string FromEmployeeId { get; set; }
        public string LeaveCode { get; set; }
        public string LeaveDescription { get; set; }
        public DateTime? LFrom { get; set; }
        public DateTime? LTo { get; set; }
        public string Remarks { get; set; }
    }
}
