/*
 * Links a department to a branch. The context keys it by DepBranchCode, not by the pair, and
 * ObsInd N marks it active, Y removed.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A department of a branch.
    /// </summary>
    public class AI_RMBranchDepartment
    {
        public string DepBranchCode { get; set; }
        public string BranchCode { get; set; }
        public string DepartmentCode { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
