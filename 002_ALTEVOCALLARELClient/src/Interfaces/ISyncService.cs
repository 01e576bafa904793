/*
 * Declares the global sync, covering running and cancelling it, cleaning local data, and reading
 * sync table infos and pending operations. It also has flags for progress and app sleep.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ISyncService
    {
        bool IsSynchronizing { get; }
        bool IsAnyAttachmentSynchronizing { get; }
        bool IsAppOnSleep { get; set; }

        Task SyncAllAsync(bool forceSyncSettings = false);
        Task CleanDataBeforeUpgradeSync();
        Task CleanLocalDataAsync();
        Task<List<SyncTableInfo>> GetSyncTableInfosAsync();
        Task<bool> HasAnyPendingOperationAsync();
        Task CancelSyncAsync();
    }
}
