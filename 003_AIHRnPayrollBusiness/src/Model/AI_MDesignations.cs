/*
 * Holds one designation row: its code, description and ObsInd flag.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Designation master.
    /// </summary>
    public class AI_MDesignations
    {
        public string DesignationCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
    }
}
