/*
 * A branch-department link with the branch's and department's descriptions for display.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMBranchDepartmentDTO
    {
        public string BranchCode { get; set; }
        public string BranchDescription { get; set; }
        public string DepartmentCode { get; set; }
        public string Description { get; set; }
    }
}
