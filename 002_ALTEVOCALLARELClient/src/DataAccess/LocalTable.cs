/*
 * Implements the local repository over the mobile client's offline sync table for EntityData
 * types. Reads query only the local store. After every write, _CleanOperationsTable deletes this
 * table's entries from the operation queue, so the local changes are not left queued for a later
 * push. The sync table is fetched lazily from the factory and cached in a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTEVO.CALLAREL.Client.Interfaces;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Query;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public class LocalTable<T> : ILocalRepository<T> where T : EntityData
    {
        private readonly IMobileServiceClientFactory _clientFactory;

        public LocalTable(IMobileServiceClientFactory clientFactory)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        private IMobileServiceSyncTable<T> _mobileServiceSyncTable;

        public virtual async Task DeleteAsync(T item)
        {
            var table = await _GetTableAsync();
            await table.DeleteAsync(item);
            // Runs after the delete, so the queue entry the delete produced is removed along with
            // any other pending entries for this table.
            await _CleanOperationsTable();
        }

        public virtual async Task DeleteAllAsync()
        {
            // Purges all local rows of this table, then clears its queued operations.
            await (await _GetTableAsync()).PurgeAsync(true);

            await _CleanOperationsTable();
        }

        public virtual async Task DeleteAllAsync(Expression<Func<T, bool>> predicate)
        {
            // Matching rows are read first so that only their Ids are passed to the store.
            var list = await GetAllAsync(predicate);
            //delete items locally
            var store = (await _clientFactory.GetInstanceAsync()).SyncContext.Store;
            var table = await _GetTableAsync();
            // Deletes straight through the store by table name and Ids, bypassing the sync table's
            // own delete.
            await store.DeleteAsync(table.TableName, list.Select(t => t.Id));
            
            //clean tables
            store = null;
            await _CleanOperationsTable();
        }

        public Task<ICollection<T>> InsertOrUpdateAllAsync(ICollection<T> items)
        {
            throw new NotSupportedException();
        }

        public virtual async Task<T> GetAsync(string id)
        {
            var table = await _GetTableAsync();
            return await table.LookupAsync(id);
        }

        public virtual async Task<T> GetAsync(Expression<Func<T, bool>> predicate)
        {
            var table = await _GetTableAsync();
            // Take(1) keeps the local query to one row; FirstOrDefault returns null when none
            // match.
            var list = await table.Where(predicate).Take(1).ToListAsync();
            return list.FirstOrDefault();
        }

        public virtual async Task<ICollection<T>> GetAllAsync()
        {
            var table = await _GetTableAsync();
            var list = await table.ToListAsync();
            return list;
        }

        public virtual async Task<ICollection<T>> GetAllAsync(Expression<Func<T, bool>> predicate)
        {
            var table = await _GetTableAsync();
            var list = await table.Where(predicate).ToListAsync();
            return list;
        }

        public virtual async Task<T> InsertAsync(T item)
        {
            var table = await _GetTableAsync();
            await table.InsertAsync(item);

            await _CleanOperationsTable();

            return item;
        }

        public Task<T> InsertOrUpdateAsync(T item)
        {
            throw new NotSupportedException();
        }

        public virtual async Task<ICollection<T>> InsertAllAsync(ICollection<T> items)
        {
            foreach (var item in items)
                await (await _GetTableAsync()).InsertAsync(item);

            // The queue is cleared once after all inserts. If an insert throws, this step is not
            // reached and earlier inserts keep their queued operations.
            await _CleanOperationsTable();

            return items;
        }

        public virtual async Task<T> UpdateAsync(T item)
        {
            var table = await _GetTableAsync();
            await table.UpdateAsync(item);

            await _CleanOperationsTable();

            return item;
        }

        private async Task<IMobileServiceSyncTable<T>> _GetTableAsync()
            => _mobileServiceSyncTable = _mobileServiceSyncTable ?? (await this._clientFactory.GetInstanceAsync()).GetSyncTable<T>();

        private async Task _CleanOperationsTable()
        {
            var table = await _GetTableAsync();
            // Targets the SDK's system operation-queue table, not a data table.
            var query = new MobileServiceTableQueryDescription(MobileServiceLocalSystemTables.OperationQueue);

            // The filter is tableName == this table's name, so entries for other tables survive.
            // For a table named "Note", only queue rows whose tableName is "Note" are removed.
            query.Filter = new BinaryOperatorNode(BinaryOperatorKind.Equal
                , new MemberAccessNode(null, "tableName")
                , new ConstantNode(table.TableName)
            );
            // A single query-based delete removes all matching queue rows at once.
            await (await this._clientFactory.GetInstanceAsync()).SyncContext.Store.DeleteAsync(query);
        }      
    }
}
