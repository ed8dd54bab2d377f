/*
 * Ties a PT slab code to a branch, keyed in the context by TaxBranchCode; RMBranchPTSlabDTO
 * inherits these fields and adds the branch and slab descriptions.
 */
using System;

namespace AI_HrnPayrollModel
{
    /// <summary>
    /// A PT slab of a branch.
    /// </summary>
    public class AI_RMBranchPTSlab
    {
        public string TaxBranchCode { get; set; }
        public string BranchCode { get; set; }
        public string PTSlabCode { get; set; }
        public int? SequenceNo { get; set; }
        public string IsAvailable { get; set; }
        public string ObsInd { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
