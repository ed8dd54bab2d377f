/*
 * Holds one department row: its code, description and ObsInd flag.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Department master.
    /// </summary>
    public class AI_MDepartments
    {
        public string DepartmentCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
    }
}
