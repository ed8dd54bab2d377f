/*
 * Adds the step's status, response and leave value to the notification view.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class EmployeeLeaveProcessDTO : EmployeeLeaveNotificationDTO
    {
        public double LeaveValue { get; set; }
        public string Status { get; set; }
        public string Response { get; set; }
    }
}
