/*
 * Wraps an Azure Mobile Apps offline sync table for items of type T and adds push and pull rules
 * taken from per-type sync settings. Every operation gets the client from the factory and reuses
 * one cached table, so the table stays bound to the client returned on first use. Writes go to the
 * local store first. Inserts then push the whole sync context when CanSyncAsync allows, and most
 * writes stamp the sync log with the current time. SyncAsync pushes, pulls and records timings in
 * the sync log, while PurgeAsync removes local rows and then clears that log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.DataModel.Domain.Interfaces;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Query;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials.Interfaces;
using IAsyncResult = System.IAsyncResult;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public class AzureSyncTable<T> : ISyncRepository<T>
        where T : IData
    {
        private readonly IMobileServiceClientFactory _clientFactory;
        private readonly ISyncSettings _syncSettings;
        private readonly ISyncLogService _syncLogService;
        private readonly IConnectivity _connectivity;
        /// <summary>
        /// Resolved only when a push fails, so building the logger is deferred until there is
        /// something to report.
        /// </summary>
        private readonly Lazy<IAnalyticLogger> _logger;

        /// <summary>
        /// Filled on the first call to _GetTableAsync and reused afterwards; it is never reset.
        /// </summary>
        private IMobileServiceSyncTable<T> _mobileServiceTable;

        /// <summary>
        /// Set to true only while SyncAsync is pushing, and back to false after a failed push or
        /// once the sync finishes.
        /// </summary>
        public bool IsSynchronizing { get; private set; }

        /// <summary>
        /// Set to true by a successful PurgeAsync and reset to false by the next completed
        /// SyncAsync.
        /// </summary>
        public bool IsPurged { get; private set; }

        public bool IsPurging { get; private set; }

        public AzureSyncTable(IMobileServiceClientFactory clientFactory, ISyncSettings syncSettings, ISyncLogService syncLogService, IConnectivity connectivity, Lazy<IAnalyticLogger> logger)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _syncSettings = syncSettings ?? throw new ArgumentNullException(nameof(syncSettings));
            _syncLogService = syncLogService ?? throw new ArgumentNullException(nameof(syncLogService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _connectivity = connectivity.NotNull(nameof(connectivity));
        }

        public async Task<long> GetPendingOperationsCountAsync()
        {
            var client = await _GetClientAsync();

            // This counter comes from the shared sync context, so it covers queued operations of
            // every table, not only this one.
            return client.SyncContext.PendingOperations;
        }

        /// <summary>
        /// Only queues the delete locally and does not push; the row reaches the server on a later
        /// push.
        /// </summary>
        public virtual async Task DeleteAsync(T item)
        {
            var mobileServiceTable = await _GetTableAsync();
            await mobileServiceTable.DeleteAsync(item);
            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);
        }

        public virtual async Task DeleteAllAsync(Expression<Func<T, bool>> predicate)
        {
            // The matching rows are read first and then deleted one by one, so each delete becomes
            // its own queued operation.
            var collection = await GetAllAsync(predicate);
            var mobileServiceTable = await _GetTableAsync();
            foreach (var item in collection)
            {
                await mobileServiceTable.DeleteAsync(item);
            }
            // The log is stamped even when the predicate matched no rows.
            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);
        }

        public virtual async Task DeleteAllAsync()
        {
            var mst = await _GetTableAsync();
            var query = new MobileServiceTableQueryDescription(mst.TableName);
            var client = await _GetClientAsync();
            // Deletes every local row of this table straight from the store, bypassing the
            // operation queue, so no deletes are sent to the server.
            await client.SyncContext.Store.DeleteAsync(query);
            // A forced purge runs even while operations are pending, and it drops whatever remains
            // queued for this table.
            await mst.PurgeAsync(true);
        }

        public virtual async Task<T> GetAsync(string id)
        {
            var mobileServiceTable = await _GetTableAsync();
            return await mobileServiceTable.LookupAsync(id);
        }

        public virtual async Task<T> GetAsync(Expression<Func<T, bool>> predicate)
        {
            var mobileServiceTable = await _GetTableAsync();
            // Take(1) stops the local query after the first match; the result is null when nothing
            // matches.
            var asyncList = await mobileServiceTable.Where(predicate).Take(1).ToListAsync();
            return asyncList.FirstOrDefault();
        }

        public virtual async Task<ICollection<T>> GetAllAsync()
        {
            var mobileServiceTable = await _GetTableAsync();
            return await mobileServiceTable.ToListAsync();
        }

        public virtual async Task<ICollection<T>> GetAllAsync(Expression<Func<T, bool>> predicate)
        {
            var mobileServiceTable = await _GetTableAsync();
            return await mobileServiceTable.Where(predicate).ToListAsync();
        }

        public virtual async Task<T> InsertAsync(T item)
        {
            var mobileServiceTable = await _GetTableAsync();
            await mobileServiceTable.InsertAsync(item);

            var client = await _GetClientAsync();
            // PushAsync works on the whole sync context, so a single insert can also send pending
            // changes from other tables. It is skipped when nothing is queued or the sync rules
            // refuse.
            if (client.SyncContext.PendingOperations > 0 && await CanSyncAsync())
            {
                await client.SyncContext.PushAsync();
            }

            // The log is stamped whether or not the push ran.
            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);

            return item;
        }

        public virtual async Task<T> InsertOrUpdateAsync(T item)
        {
            var mobileServiceTable = await _GetTableAsync();
            // The existence check looks only in the local store, so a row that exists only on the
            // server still takes the insert path.
            var dbItem = await mobileServiceTable.LookupAsync(item.Id);
            
            if (dbItem != null)
            {
                // On the update path the method returns the copy that was stored before the
                // update. It neither pushes nor stamps the sync log.
                await mobileServiceTable.UpdateAsync(item);

                return dbItem;
            }

            await mobileServiceTable.InsertAsync(item);

            var client = await _GetClientAsync();
            if (client.SyncContext.PendingOperations > 0 && await CanSyncAsync())
            {
                await client.SyncContext.PushAsync();
            }

            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);

            return item;
        }

        public virtual async Task<ICollection<T>> InsertAllAsync(ICollection<T> items)
        {
            var mobileServiceTable = await _GetTableAsync();
            // All inserts are queued before one push, so the pending count can be large but is
            // sent in a single PushAsync.
            foreach (var item in items)
            {
                await mobileServiceTable.InsertAsync(item);
            }

            var client = await _GetClientAsync();
            if (client.SyncContext.PendingOperations > 0 && await CanSyncAsync())
            {
                await client.SyncContext.PushAsync();
            }

            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);

            return items;
        }

        public virtual async Task<ICollection<T>> InsertOrUpdateAllAsync(ICollection<T> items)
        {
            var mobileServiceTable = await _GetTableAsync();
            foreach (var item in items)
            {
                // Each item costs one local lookup to choose between update and insert. Any
                // existing row, even one already in this batch, leads to an update.
                var dbItem = await mobileServiceTable.LookupAsync(item.Id);
                if (dbItem != null)
                {
                    await mobileServiceTable.UpdateAsync(item);
                }
                else
                {
                    await mobileServiceTable.InsertAsync(item);
                }
            }

            var client = await _GetClientAsync();
            if (client.SyncContext.PendingOperations > 0 && await CanSyncAsync())
            {
                await client.SyncContext.PushAsync();
            }

            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);

            return items;
        }

        public virtual async Task<T> UpdateAsync(T item)
        {
            var mobileServiceTable = await _GetTableAsync();
            // Like DeleteAsync, this queues the change without pushing it.
            await mobileServiceTable.UpdateAsync(item);
            await _syncLogService.SetMaxUpdatedAtAsync(mobileServiceTable, DateTimeOffset.Now);

            return item;
        }

        public virtual async Task PullAsync()
        {
            var mobileServiceTable = await _GetTableAsync();
            // A null ID, returned in Full mode, makes the pull fetch all rows. A non-null ID lets
            // the library resume from its saved delta point for this user and type.
            var queryId = await _GetQueryIdAsync(SyncOperation.Pull);

            var selectAll = (await _GetTableAsync()).CreateQuery();
            await mobileServiceTable.PullAsync(
                queryId,
                selectAll,
                _syncSettings.GetSettings<T>().PullOptions);
        }

        public virtual async Task SyncAsync(bool force = false, CancellationToken cancellationToken = default)
        {
            // With force set, only internet access is checked; the period, connection and change
            // rules are skipped.
            if (await CanSyncAsync(force))
            {
                // Taken before the push so that the sync log can derive duration from this start
                // time and the end time passed below.
                var lastSync = DateTimeOffset.UtcNow;
                var pendingOperations = await GetPendingOperationsCountAsync();
                if (pendingOperations > 0)
                {
                    try
                    {
                        IsSynchronizing = true;
                        var client = await _GetClientAsync();
                        await client.SyncContext.PushAsync(cancellationToken);
                    }
                    catch (MobileServicePushFailedException exc)
                    {
                        IsSynchronizing = false;
                        _logger.Value.Log(AnalyticsName.Sync, $"Push failed because of {exc.PushResult.Errors.Count} sync errors.", exc, LogPriority.High);
                        foreach (var error in exc.PushResult.Errors)
                        {
                            _logger.Value.Log(AnalyticsName.Sync, $"Push failed: table <{error.TableName}>: {error.Result}", exc, LogPriority.High);
                        }
                    }
                }

                // Sync changes down from the mobile App backend.
                await PullAsync();

                var mobileServiceTable = await _GetTableAsync();
                // The maximum UpdatedAt is read from local rows after the pull. For an empty table
                // it stays null; for rows updated at 10:00 and 10:05 it is 10:05.
                var all = await GetAllAsync();

                DateTimeOffset? maxUpdatedAt = null;
                if (all.Any())
                {
                    maxUpdatedAt = all.Max(x => x.UpdatedAt);
                }

                IsSynchronizing = false;
                IsPurged = false;
                
                await _syncLogService.SetSyncLogAsync(mobileServiceTable, lastSync, DateTimeOffset.UtcNow, maxUpdatedAt);
            }
        }

        public virtual async Task PurgeAsync(bool force, Expression<Func<T, bool>> predicate, CancellationToken cancellationToken = default)
        {
            // The purge runs when a predicate narrows it, when forced, or when nothing is queued
            // anywhere in the sync context.
            if (predicate != null || force || await GetPendingOperationsCountAsync() <= 0)
            {
                try
                {
                    IsPurging = true;

                    var query = predicate == null ? (await _GetTableAsync()).CreateQuery() : (await _GetTableAsync()).CreateQuery().Where(predicate);
                    var mobileServiceTable = await _GetTableAsync();
                    // The purge uses the same query ID as the pull, so in incremental mode it also
                    // ties into the saved delta point for that ID.
                    await mobileServiceTable.PurgeAsync((await _GetQueryIdAsync(SyncOperation.Purge)), query, force, cancellationToken);

                    IsPurging = false;
                    IsPurged = true;
                }
                catch
                {
                    IsPurging = false;
                    IsPurged = false;
                }

                if (IsPurged)
                {
                    var mobileServiceTable = await _GetTableAsync();
                    await _syncLogService.ClearSyncLogAsync(mobileServiceTable);
                }
            }
        }

        private async Task<bool> _IsAnyChangeInData()
        {
            // Full mode treats data as always changed, so only the connection and period rules can
            // block a sync.
            if (_syncSettings.GetSettings<T>().SyncMode == SyncMode.Full)
            {
                return true;
            }
            return await _syncLogService.IsAnyChangeInData(await _GetTableAsync());
        }

        private async Task<bool> _IsLastSyncOverSyncPeriodAsync()
        {
            var lastSync = await _GetLastSyncAsync();
            if (!lastSync.HasValue)
            {
                // A table with no recorded sync is always due.
                return true;
            }
            // For example, with a 10-minute period and a last sync 12 minutes ago, the 12-minute
            // gap is greater than 10, so a sync is allowed.
            return DateTimeOffset.Now - lastSync.Value > _syncSettings.GetSettings<T>().SyncPeriod;
        }

        public async Task<bool> CanSyncAsync(bool forceSyncSettings = false)
        {
            // Without internet even a forced sync is refused.
            if (!_connectivity.HasInternet())
            {
                return false;
            }
            if (forceSyncSettings)
            { 
                return true;
            }
            // The checks run in order and stop at the first false, so the sync log is read only
            // when the connection rule passes.
            var result = _AllowsConnectionSynchronize();
            if (result)
            {
                result = await _IsLastSyncOverSyncPeriodAsync();
            }
            if (result)
            {
                result = await _IsAnyChangeInData();
            }
            return result;
        }

        private async Task<DateTimeOffset?> _GetLastSyncAsync()
        {
            var syncLogService = _syncLogService;
            var collection = await _GetTableAsync();
            return await syncLogService.GetLastSyncAsync(collection);
        }

        /// <summary>
        /// Get information about synchronization settings and status <see cref="SyncTableInfo"/>.
        /// </summary>
        /// <returns></returns>
        public async Task<SyncTableInfo> GetTableInfoAsync()
        {
            var table = await _GetTableAsync();
            // Fields that cannot be read keep their defaults; in particular, RecordsCount is left
            // unset when enumerating the table throws.
            var result =  new SyncTableInfo();
            
            try
            {
                var all = await table.ToEnumerableAsync();
                result.RecordsCount = all.Count();
            }
            catch
            {
                // ignored
                // eg. table has no Id or other problems
            }

            result.TableName = table.TableName;
            result.LastSync = await _GetLastSyncAsync();
            result.LastSyncDuration = await _syncLogService.GetLastSyncDurationAsync(table);
            result.Operations = await _GetTableOperations();
            result.Errors = await _GetSyncErrors();
            result.SyncConfig = _syncSettings.GetSettings<T>();
            return result;
        }
        
        private async Task<List<TableOperation>> _GetTableOperations()
        {
            var table = await _GetTableAsync();
            // Queries the library's local operation queue table, keeping only entries whose
            // tableName equals this table's name.
            var store = new MobileServiceTableQueryDescription(MobileServiceLocalSystemTables.OperationQueue)
            {
                Filter = new BinaryOperatorNode(
                    BinaryOperatorKind.Equal,
                    new MemberAccessNode(null, "tableName"),
                    new ConstantNode(table.TableName))
            };
            var client = await _GetClientAsync();

            var token = await client.SyncContext.Store.ReadAsync(store);
            return token.ToObject<List<TableOperation>>();
        }

        private async Task<List<MobileServiceTableOperationError>> _GetSyncErrors()
        {
            var table = await _GetTableAsync();
            // Reads the library's local sync error table with the same per-table filter as the
            // operation query.
            var queryDescription = new MobileServiceTableQueryDescription(MobileServiceLocalSystemTables.SyncErrors)
            {
                Filter = new BinaryOperatorNode(
                    BinaryOperatorKind.Equal,
                    new MemberAccessNode(null, "tableName"),
                    new ConstantNode(table.TableName))
            };

            var client = await _GetClientAsync();
            var token = await client.SyncContext.Store.ReadAsync(queryDescription);
            return token.ToObject<List<MobileServiceTableOperationError>>();
        }

        private bool _AllowsConnectionSynchronize()
        {
            // Always allows any connection. ViaWifiOrDesktop needs an active WiFi or Ethernet
            // profile, read directly from the platform rather than through the injected
            // connectivity. Any other setting blocks the sync.
            if (_syncSettings.GetSettings<T>().SyncByConnection == SyncByConnectionType.Always)
            {
                return true;
            }

            if (_syncSettings.GetSettings<T>().SyncByConnection == SyncByConnectionType.ViaWifiOrDesktop)
            {
                if (Xamarin.Essentials.Connectivity.ConnectionProfiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi)
                    ||
                    Xamarin.Essentials.Connectivity.ConnectionProfiles.Contains(Xamarin.Essentials.ConnectionProfile.Ethernet))
                {
                    return true;
                }
            }

            return false;
        }

        private async Task<string> _GetQueryIdAsync(SyncOperation syncOperation)
        {
            if (_syncSettings.GetSettings<T>().SyncMode == SyncMode.Full)
            {
                return null;
            }
            else
            {
                // For example, type Order and user u1 give "incsync_Order_u1". The ID does not
                // depend on the operation, so pull and purge share it, and it needs a signed-in
                // user on the client.
                var tableName = typeof(T).Name;
                var client = await _GetClientAsync();
                var userId = client.CurrentUser.UserId;
                var queryIdExtension = $"_{tableName}_{userId}";
                return $"incsync{queryIdExtension}";
            }
        }

        private enum SyncOperation
        {
            Purge,
            Pull
        }

        private async Task<IMobileServiceSyncTable<T>> _GetTableAsync()
        {
            // The client is fetched only while the cached table is still null.
            return _mobileServiceTable ??= (await _GetClientAsync()).GetSyncTable<T>();
        }

        private async Task<IMobileServiceClient> _GetClientAsync()
        {
            // Not cached here; each call asks the factory again.
            return await _clientFactory.GetInstanceAsync();
        }

    }
}
