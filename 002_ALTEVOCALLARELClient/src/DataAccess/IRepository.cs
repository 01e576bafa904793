/*
 * Declares generic asynchronous create, read, update and delete over IData items, with lookups by
 * string id or by a predicate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface IRepository<T>
        where T : IData
    {
        Task<T> InsertAsync(T item);
        Task<T> InsertOrUpdateAsync(T item);        

        /// <summary>
        /// Batch variants take and return whole collections.
        /// </summary>
        Task<ICollection<T>> InsertAllAsync(ICollection<T> items);
        Task<ICollection<T>> InsertOrUpdateAllAsync(ICollection<T> items);        

        Task<T> GetAsync(string id);
        /// <summary>
        /// Predicates are expression trees, not delegates, so an implementation can translate the
        /// filter into a query.
        /// </summary>
        Task<T> GetAsync(Expression<Func<T, bool>> predicate);

        Task<ICollection<T>> GetAllAsync();
        Task<ICollection<T>> GetAllAsync(Expression<Func<T, bool>> predicate);        
        
        Task DeleteAsync(T item);
        Task DeleteAllAsync();
        Task DeleteAllAsync(Expression<Func<T, bool>> predicate);
        Task<T> UpdateAsync(T item);        
    }
}
