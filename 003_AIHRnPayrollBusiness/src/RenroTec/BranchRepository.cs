using System.Linq;
using AI_HrnPayrollModel;
using Microsoft.EntityFrameworkCore;

namespace RenroTec.Repositories
{
    /// <summary>
    /// Branches come with their leave, financial year and salary partition rows.
    /// </summary>
    public class BranchRepository : RepositoryBase<AI_MBranches>
    {
        public BranchRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        public override IQueryable<AI_MBranches> GetAll()
        {
            return dbSet.Include(A => A.AI_RMBranchLeaves).Include(A => A.AI_RMFinancialYear).Include(A => A.AI_RMSalaryPartition);
        }
    }
}
