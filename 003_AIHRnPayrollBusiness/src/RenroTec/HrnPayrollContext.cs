/*
 * Entity Framework Core context that maps each model class to a PostgreSQL table through Npgsql.
 * OnConfiguring reads the connection string named Bellanor from the application configuration each
 * time a context is configured. OnModelCreating declares each entity's key and the three
 * branch-owned collections that BranchRepository loads with Include. It then names every table
 * after its class.
 */
using System.Configuration;
using AI_HrnPayrollModel;
using Microsoft.EntityFrameworkCore;

namespace RenroTec
{
    /// <summary>
    /// The business tables on PostgreSQL, through the connection string named "Bellanor". Tables
    /// and columns are named as the entities and their properties.
    /// </summary>
    public class HrnPayrollContext : DbContext
    {
        /// <summary>
        /// One set per table. A new entity class needs a set here or an Entity call below, plus a
        /// key, or EF Core will not map it.
        /// </summary>
        public DbSet<EmployeeInfo> EmployeeInfo { get; set; }
        public DbSet<EmployeeDetail> EmployeeDetail { get; set; }
        public DbSet<AI_MRoles> AI_MRoles { get; set; }
        public DbSet<EmployeeRole> EmployeeRole { get; set; }
        public DbSet<EmployeeLeaf> EmployeeLeaf { get; set; }
        public DbSet<EmployeeLeaveProcess> EmployeeLeaveProcess { get; set; }
        public DbSet<EmployeeLeaveAttachment> EmployeeLeaveAttachment { get; set; }
        public DbSet<EmployeeATTENDANCE> EmployeeATTENDANCE { get; set; }
        public DbSet<SalaryTransactionTable> SalaryTransactionTable { get; set; }
        public DbSet<SalaryTransactionTableChild> SalaryTransactionTableChild { get; set; }
        public DbSet<MailBox> MailBox { get; set; }
        public DbSet<AI_MDesignations> AI_MDesignations { get; set; }
        public DbSet<AI_MGrades> AI_MGrades { get; set; }
        public DbSet<AI_MBranches> AI_MBranches { get; set; }
        public DbSet<AI_MDepartments> AI_MDepartments { get; set; }
        public DbSet<AI_MLeaveTypes> AI_MLeaveTypes { get; set; }
        public DbSet<AI_MHolidays> AI_MHolidays { get; set; }
        public DbSet<AI_MPTSlab> AI_MPTSlab { get; set; }
        public DbSet<AI_MSalaryCode> AI_MSalaryCode { get; set; }
        public DbSet<AI_RMBranchDepartment> AI_RMBranchDepartment { get; set; }
        public DbSet<AI_RMBranchHoliday> AI_RMBranchHoliday { get; set; }
        public DbSet<AI_RMBranchLeaves> AI_RMBranchLeaves { get; set; }
        public DbSet<AI_RMBranchWeeklyHoliday> AI_RMBranchWeeklyHoliday { get; set; }
        public DbSet<AI_RMBranchSalary> AI_RMBranchSalary { get; set; }
        public DbSet<AI_RMBranchPTSlab> AI_RMBranchPTSlab { get; set; }
        public DbSet<AI_RMFinancialYear> AI_RMFinancialYear { get; set; }
        public DbSet<AI_RMSalaryPartitionMapper> AI_RMSalaryPartitionMapper { get; set; }
        public DbSet<AI_RMTaxPartitionMapper> AI_RMTaxPartitionMapper { get; set; }
        public DbSet<AI_RMSalaryPartition> AI_RMSalaryPartition { get; set; }
        public DbSet<AI_RMTaxPartition> AI_RMTaxPartition { get; set; }
        public DbSet<AI_RMBranchNotification> AI_RMBranchNotification { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing Bellanor entry makes the indexer return null, and this line then throws a
            // NullReferenceException when the context is first used.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["Bellanor"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Most key properties do not follow EF Core's Id or <Type>Id naming, so each key is
            // declared here; an entity left without a key makes model building fail.
            modelBuilder.Entity<EmployeeInfo>().HasKey(A => A.EmployeeId);
            modelBuilder.Entity<EmployeeDetail>().HasKey(A => A.EmployeeId);
            modelBuilder.Entity<AI_MRoles>().HasKey(A => A.RoleId);
            // Composite key: an employee holds each role once, and a second tracked row for the
            // same pair conflicts.
            modelBuilder.Entity<EmployeeRole>().HasKey(A => new { A.EmployeeId, A.RoleId });
            modelBuilder.Entity<EmployeeLeaf>().HasKey(A => A.LeaveId);
            modelBuilder.Entity<EmployeeLeaveProcess>().HasKey(A => A.LeaveProcessId);
            modelBuilder.Entity<EmployeeLeaveAttachment>().HasKey(A => A.LeaveAttachmentId);
            modelBuilder.Entity<EmployeeATTENDANCE>().HasKey(A => A.EmployeeATTENDANCEId);
            modelBuilder.Entity<SalaryTransactionTable>().HasKey(A => A.SalaryId);
            modelBuilder.Entity<SalaryTransactionTableChild>().HasKey(A => A.SalaryChildId);
            modelBuilder.Entity<MailBox>().HasKey(A => A.MailId);
            modelBuilder.Entity<AI_MDesignations>().HasKey(A => A.DesignationCode);
            modelBuilder.Entity<AI_MGrades>().HasKey(A => A.GradeCode);
            modelBuilder.Entity<AI_MBranches>().HasKey(A => A.BranchCode);
            modelBuilder.Entity<AI_MDepartments>().HasKey(A => A.DepartmentCode);
            modelBuilder.Entity<AI_MLeaveTypes>().HasKey(A => A.LeaveCode);
            modelBuilder.Entity<AI_MHolidays>().HasKey(A => A.HolidayCode);
            modelBuilder.Entity<AI_MPTSlab>().HasKey(A => A.PTSlabCode);
            modelBuilder.Entity<AI_MSalaryCode>().HasKey(A => A.SalaryCode);
            modelBuilder.Entity<AI_RMBranchDepartment>().HasKey(A => A.DepBranchCode);
            modelBuilder.Entity<AI_RMBranchHoliday>().HasKey(A => A.BranchHolCode);
            modelBuilder.Entity<AI_RMBranchLeaves>().HasKey(A => A.BranchLeaveCode);
            modelBuilder.Entity<AI_RMBranchWeeklyHoliday>().HasKey(A => A.WeeklyHoliday);
            modelBuilder.Entity<AI_RMBranchSalary>().HasKey(A => A.SalaryBranchCode);
            modelBuilder.Entity<AI_RMBranchPTSlab>().HasKey(A => A.TaxBranchCode);
            // Composite key: the same FinancialCode may recur in different branches, and
            // BranchCode is also the foreign key to the branch set up below.
            modelBuilder.Entity<AI_RMFinancialYear>().HasKey(A => new { A.FinancialCode, A.BranchCode });
            modelBuilder.Entity<AI_RMSalaryPartitionMapper>().HasKey(A => A.BranchFinSalCodeChild);
            modelBuilder.Entity<AI_RMTaxPartitionMapper>().HasKey(A => A.BranchPTCodeChild);
            modelBuilder.Entity<AI_RMSalaryPartition>().HasKey(A => A.BranchFinSalCode);
            modelBuilder.Entity<AI_RMTaxPartition>().HasKey(A => A.BranchPTCode);
            modelBuilder.Entity<AI_RMBranchNotification>().HasKey(A => A.NotifyId);
            // WithOne() with no argument leaves the child without a navigation back to the branch.
            // BranchCode on the child is the foreign key, and these collections are what
            // BranchRepository.GetAll includes.
            modelBuilder.Entity<AI_MBranches>().HasMany(A => A.AI_RMBranchLeaves).WithOne().HasForeignKey(A => A.BranchCode);
            modelBuilder.Entity<AI_MBranches>().HasMany(A => A.AI_RMFinancialYear).WithOne().HasForeignKey(A => A.BranchCode);
            modelBuilder.Entity<AI_MBranches>().HasMany(A => A.AI_RMSalaryPartition).WithOne().HasForeignKey(A => A.BranchCode);
            // Runs after all entities are registered, so it covers each one, and each table takes
            // its class name. Since Npgsql quotes identifiers, these mixed-case names must match
            // the database exactly.
            foreach (var entityType in modelBuilder.Model.GetEntityTypes())
                entityType.SetTableName(entityType.ClrType.Name);
        }
    }
}
