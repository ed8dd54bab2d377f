/*
 * Holds one professional tax slab row: its code, description and ObsInd flag, plus who last
 * changed it and when.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// Professional tax (deduction) slab master.
    /// </summary>
    public class AI_MPTSlab
    {
        public string PTSlabCode { get; set; }
        public string Description { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
