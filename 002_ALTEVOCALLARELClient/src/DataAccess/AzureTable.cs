/*
 * Implements the repository contract over a remote mobile-service table for any IData type. Every
 * operation first awaits GetTable, which asks the factory for the client on first use and caches
 * the typed table in a field, so later calls reuse it. Single reads and predicate reads become
 * server queries. Bulk inserts and bulk deletes run one request per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Domain.Interfaces;
using Microsoft.WindowsAzure.MobileServices;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public class AzureTable<T> : IRepository<T> where T : IData
    {
        private readonly IMobileServiceClientFactory _clientFactory;
        /// <summary>
        /// Null until the first operation; after that it holds the table for the rest of this
        /// repository instance's life.
        /// </summary>
        private IMobileServiceTable<T> _mobileServiceTable;

        public AzureTable(IMobileServiceClientFactory clientFactory)
        {
            // A null factory fails at construction rather than at the first table call.
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        public async Task<T> InsertAsync(T item)
        {
            var table = await GetTable();
            await table.InsertAsync(item);

            return item;
        }

        public Task<T> InsertOrUpdateAsync(T item)
        {
            // Always throws, so callers must pick InsertAsync or UpdateAsync themselves.
            throw new NotSupportedException();
        }

        public virtual async Task<ICollection<T>> InsertAllAsync(ICollection<T> items)
        {
            // Inserts run one request at a time in enumeration order; if one throws, earlier items
            // stay inserted and later ones are not attempted.
            foreach (T item in items)
            {
                var table = await GetTable();
                await table.InsertAsync(item);
            }
            
            return items;
        }

        public Task<ICollection<T>> InsertOrUpdateAllAsync(ICollection<T> items)
        {
            throw new NotSupportedException();
        }

        public virtual async Task<T> GetAsync(string id)
        {
            var table = await GetTable();
            return await table.LookupAsync(id);
        }

        public virtual async Task<T> GetAsync(Expression<Func<T, bool>> predicate)
        {
            var table = await GetTable();
            // Take(1) limits the query to one row, and FirstOrDefault yields default(T) when
            // nothing matches.
            var list = await table.Where(predicate).Take(1).ToListAsync();
            return list.FirstOrDefault();
        }

        public async Task<ICollection<T>> GetAllAsync()
        {
            var table = await GetTable();
            // Returns every row the unfiltered query yields, as a list.
            var list = await table.ToListAsync();
            return list;
        }

        public virtual async Task<ICollection<T>> GetAllAsync(Expression<Func<T, bool>> predicate)
        {
            var table = await GetTable();
            var list = await table.Where(predicate).ToListAsync();
            return list;
        }

        public async Task DeleteAsync(T item)
        {
            var table = await GetTable();
            await table.DeleteAsync(item);
        }

        public async Task DeleteAllAsync()
        {
            var table = await GetTable();
            // Rows are read first and then deleted one call each. For example, 100 rows cost one
            // query plus 100 deletes, and a failure partway leaves the rest in place.
            var list = await table.ToListAsync();
            foreach (var t in list)
            {
                await table.DeleteAsync(t);
            }
        }

        public async Task DeleteAllAsync(Expression<Func<T, bool>> predicate)
        {
            var table = await GetTable();
            // Same read-then-delete pattern as the unfiltered overload, limited to rows matching
            // the predicate.
            var list = await table.Where(predicate).ToListAsync();
            foreach (var t in list)
            {
                await table.DeleteAsync(t);
            }
        }

        public virtual async Task<T> UpdateAsync(T item)
        {
            var table = await GetTable();
            await table.UpdateAsync(item);

            return item;
        }

        private async Task<IMobileServiceTable<T>> GetTable()
        {
            // Only the first call reaches the factory; every later call returns the cached table.
            if (_mobileServiceTable == null)
            {
                IMobileServiceClient mobileServiceClient = await _clientFactory.GetInstanceAsync();
                _mobileServiceTable = mobileServiceClient.GetTable<T>();
            }

            return _mobileServiceTable;
        }
    }
}
