/*
 * Owns one HrnPayrollContext until Dispose; repositories built on it read the internal Context,
 * and Save writes all their changes.
 */
namespace RenroTec
{
    public class UnitOfWork : IUnitOfWork
    {
        internal HrnPayrollContext Context { get; private set; }

        public UnitOfWork()
        {
            Context = new HrnPayrollContext();
        }

        public void Save()
        {
            Context.SaveChanges();
        }

        public void Dispose()
        {
            Context.Dispose();
        }
    }
}
