using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A role held by an employee.
    /// </summary>
    public class EmployeeRole
    {
        public string EmployeeId { get; set; }
        public string RoleId { get; set; }
        public string ObsInd { get; set; }
    }
}
