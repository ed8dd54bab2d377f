/*
 * Binds each model type to its own repository class, and every class here only passes the unit of
 * work to RepositoryBase, which takes the unit's context and that type's set. Repositories built
 * on one unit therefore share its change tracking, so tables changed through several of them are
 * written together by that unit's one Save, and a unit disposed too early leaves them on a
 * disposed context. The unit passed must be the UnitOfWork class, because the base casts it to
 * reach its context; any other IUnitOfWork throws InvalidCastException at construction.
 */
using AI_HrnPayrollModel;

namespace RenroTec.Repositories
{
    public class EmployeeInfoRepository : RepositoryBase<EmployeeInfo>
    {
        /// <summary>
        /// Construction runs no query: the base only keeps the context and the EmployeeInfo set, so
        /// a repository can be made for each call on an existing unit.
        /// </summary>
        public EmployeeInfoRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class EmployeeDetailsRepository : RepositoryBase<EmployeeDetail>
    {
        public EmployeeDetailsRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class RoleRepository : RepositoryBase<AI_MRoles>
    {
        public RoleRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class EmployeeRoleRepository : RepositoryBase<EmployeeRole>
    {
        public EmployeeRoleRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    /// <summary>
    /// Leave rows, their process rows and their attachments each have a repository here; when all
    /// three are made on one unit, a leave and its children are written by that unit's single Save.
    /// </summary>
    public class EmployeeLeaveRepository : RepositoryBase<EmployeeLeaf>
    {
        public EmployeeLeaveRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class EmployeeLeaveProcessRepository : RepositoryBase<EmployeeLeaveProcess>
    {
        public EmployeeLeaveProcessRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    /// <summary>
    /// EmployeeTests reads attachments straight through this repository, on a unit of its own, to
    /// check what EmployeeBusiness saved.
    /// </summary>
    public class EmployeeLeaveAttachmentRepository : RepositoryBase<EmployeeLeaveAttachment>
    {
        public EmployeeLeaveAttachmentRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class EmployeeATTENDANCERepository : RepositoryBase<EmployeeATTENDANCE>
    {
        public EmployeeATTENDANCERepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    /// <summary>
    /// A salary statement and its child rows are linked by SalaryId; in SalaryTests a child with an
    /// empty SalaryCode and a PTSlabCode holds the amount of one deduction.
    /// </summary>
    public class SalaryTransactionRepository : RepositoryBase<SalaryTransactionTable>
    {
        public SalaryTransactionRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class SalaryTransactionChildRepository : RepositoryBase<SalaryTransactionTableChild>
    {
        public SalaryTransactionChildRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class MailBoxRepository : RepositoryBase<MailBox>
    {
        public MailBoxRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class DesignationRepository : RepositoryBase<AI_MDesignations>
    {
        public DesignationRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class GradeRepository : RepositoryBase<AI_MGrades>
    {
        public GradeRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class DepartMentRepository : RepositoryBase<AI_MDepartments>
    {
        public DepartMentRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class LeaveTypesRepository : RepositoryBase<AI_MLeaveTypes>
    {
        public LeaveTypesRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class HolidayRepository : RepositoryBase<AI_MHolidays>
    {
        public HolidayRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class PTSlabRepository : RepositoryBase<AI_MPTSlab>
    {
        public PTSlabRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class SalaryCodeRepositor : RepositoryBase<AI_MSalaryCode>
    {
        public SalaryCodeRepositor(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class BranchDepartMentRepository : RepositoryBase<AI_RMBranchDepartment>
    {
        public BranchDepartMentRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class BranchHolidayRepository : RepositoryBase<AI_RMBranchHoliday>
    {
        public BranchHolidayRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class BranchLeavesRepository : RepositoryBase<AI_RMBranchLeaves>
    {
        public BranchLeavesRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class BranchWeeklyHolidayRepository : RepositoryBase<AI_RMBranchWeeklyHoliday>
    {
        public BranchWeeklyHolidayRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class SalaryBranchCodeRepository : RepositoryBase<AI_RMBranchSalary>
    {
        public SalaryBranchCodeRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class PTSlabBranchRepository : RepositoryBase<AI_RMBranchPTSlab>
    {
        public PTSlabBranchRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class FinancialYearRepository : RepositoryBase<AI_RMFinancialYear>
    {
        public FinancialYearRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class RMSalaryPartitionMapperRepository : RepositoryBase<AI_RMSalaryPartitionMapper>
    {
        public RMSalaryPartitionMapperRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class TaxPatitionMapperRepository : RepositoryBase<AI_RMTaxPartitionMapper>
    {
        public TaxPatitionMapperRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class SalaryPatitionRepository : RepositoryBase<AI_RMSalaryPartition>
    {
        public SalaryPatitionRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class TaxPartitionRepository : RepositoryBase<AI_RMTaxPartition>
    {
        public TaxPartitionRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }

    public class NotificationRepository : RepositoryBase<AI_RMBranchNotification>
    {
        public NotificationRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}
