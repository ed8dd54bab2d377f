using System;

namespace RenroTec
{
    /// <summary>
    /// One unit of work: the repositories made on it share its change tracking, and Save writes
    /// every change made through them.
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        void Save();
    }
}
