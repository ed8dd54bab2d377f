using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// One approver's step of a leave request: Status "P" pending, "A" approved, "R" rejected.
    /// </summary>
    public class EmployeeLeaveProcess
    {
        public string LeaveProcessId { get; set; }
        public string LeaveId { get; set; }
        public string ToEmployeeId { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string Response { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
