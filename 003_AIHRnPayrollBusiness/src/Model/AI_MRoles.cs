using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A role (SuperAdmin, Admin, Manager, Employee).
    /// </summary>
    public class AI_MRoles
    {
        public string RoleId { get; set; }
        public string RoleName { get; set; }
        public string ObsInd { get; set; }
    }
}
