/*
 * One leave request by one employee for a date range, keyed by LeaveId; EmployeeLeaveProcess and
 * EmployeeLeaveAttachment rows refer to it by the same LeaveId.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A leave request.
    /// </summary>
    public class EmployeeLeaf
    {
        public string LeaveId { get; set; }
        public string FromEmployeeId { get; set; }
        public string LeaveCode { get; set; }
        public DateTime? LFrom { get; set; }
        public DateTime? LTo { get; set; }
        public double? LeaveValue { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
