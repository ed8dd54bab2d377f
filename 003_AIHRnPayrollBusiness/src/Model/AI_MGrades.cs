/*
 * Holds one grade row: its code, description and ObsInd flag.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Grade master.
    /// </summary>
    public class AI_MGrades
    {
        public string GradeCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
    }
}
