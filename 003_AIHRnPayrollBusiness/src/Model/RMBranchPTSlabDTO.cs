/*
 * Inherits every AI_RMBranchPTSlab field and adds the branch and slab descriptions.
 */
using System;

namespace AI_HrnPayrollModel
{
    public class RMBranchPTSlabDTO : AI_RMBranchPTSlab
    {
        public string BranchDescription { get; set; }
        public string Description { get; set; }
    }
}
