/*
 * Declares per-table sync bookkeeping, each call keyed by an IMobileServiceSyncTable: last sync
 * time and duration, a start and end record, and a maximum updatedAt.
 */
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface ISyncLogService
    {
        /// <summary>
        /// The nullable result allows for a table with no recorded sync.
        /// </summary>
        Task<DateTimeOffset?> GetLastSyncAsync(IMobileServiceSyncTable syncTable);

        Task<TimeSpan> GetLastSyncDurationAsync(IMobileServiceSyncTable syncTable);

        Task SetSyncLogAsync(IMobileServiceSyncTable syncTable, DateTimeOffset start, DateTimeOffset end, DateTimeOffset? updatedAt = null);

        Task ClearSyncLogAsync(IMobileServiceSyncTable syncTable);

        Task SetMaxUpdatedAtAsync(IMobileServiceSyncTable syncTable, DateTimeOffset? updatedAt);

        Task<bool> IsAnyChangeInData(IMobileServiceSyncTable syncTable);
    }
}
