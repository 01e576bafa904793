/*
 * Extends the repository with pull, sync and purge operations, plus flags that expose sync and
 * purge state.
 */
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface ISyncRepository<T> : IRepository<T> where T : IData
    {
        bool IsSynchronizing { get; }
        bool IsPurged { get; }
        bool IsPurging { get; }

        Task<bool> CanSyncAsync(bool forceSyncSettings = false);
        Task<SyncTableInfo> GetTableInfoAsync();

        Task PullAsync();
        Task SyncAsync(bool force = false, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Purge takes an optional filter expression, a force flag and a cancellation token, each
        /// with a default when omitted.
        /// </summary>
        Task PurgeAsync(bool force = false, Expression<Func<T, bool>> predicate = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
