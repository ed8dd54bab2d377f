using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace RenroTec.Repositories
{
    /// <summary>
    /// Reads and changes one table through a unit of work; changes are written by the unit's Save.
    /// </summary>
    public abstract class RepositoryBase<T> where T : class
    {
        protected readonly DbContext context;
        protected readonly DbSet<T> dbSet;

        protected RepositoryBase(IUnitOfWork unitOfWork)
        {
            context = ((UnitOfWork)unitOfWork).Context;
            dbSet = context.Set<T>();
        }

        public virtual IQueryable<T> GetAll()
        {
            return dbSet;
        }

        public IQueryable<T> FindBy(Expression<Func<T, bool>> predicate)
        {
            return GetAll().Where(predicate);
        }

        public void Add(T entity)
        {
            dbSet.Add(entity);
        }

        public void Edit(T entity)
        {
            context.Entry(entity).State = EntityState.Modified;
        }

        public void Delete(T entity)
        {
            dbSet.Remove(entity);
        }

        /// <summary>
        /// One page (pageNum from 1) of source ordered by orderBy; totalCount is the count of the
        /// whole source.
        /// </summary>
        public IEnumerable<T> PagedResult<TKey>(IQueryable<T> source, int pageNum, int pageSize, Expression<Func<T, TKey>> orderBy, bool ascending, out int totalCount)
        {
            totalCount = source.Count();
            IOrderedQueryable<T> ordered = ascending ? source.OrderBy(orderBy) : source.OrderByDescending(orderBy);
            return ordered.Skip((pageNum - 1) * pageSize).Take(pageSize).ToList();
        }
    }
}
