/*
 * Holds one leave type row: its code, description and ObsInd flag, plus who last changed it and
 * when.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Leave type master.
    /// </summary>
    public class AI_MLeaveTypes
    {
        public string LeaveCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
