/*
 * Stands in for synchronization: it reports no tables and no pending work, and has nothing to
 * clean or cancel. SyncAllAsync simulates a six-second run by setting IsSynchronizing and
 * publishing started and ended events through the injected aggregator on the main thread, so
 * subscribers react as they would to a real sync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using Prism.Events;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockSyncService : ISyncService
    {
        readonly IEventAggregator _eventAggregator;
        public MockSyncService(IEventAggregator eventAggregator)
        {
            // A null aggregator is rejected here because SyncAllAsync publishes through it.
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        public async Task CleanLocalDataAsync()
        {
           
        }

        public async Task<List<SyncTableInfo>> GetSyncTableInfosAsync()
        {
            return new List<SyncTableInfo>();
        }

        public async Task<bool> HasAnyPendingOperationAsync()
        {
            return false;
        }

        public Task CancelSyncAsync()
        {
            return Task.CompletedTask;
        }

        public bool IsAnyAttachmentSynchronizing { get; } = false;

        public bool IsAppOnSleep { get; set; }

        public async Task SyncAllAsync(bool forceSyncSettings = false)
        {
            IsSynchronizing = true;
            // BeginInvokeOnMainThread queues the publish without waiting, and the flag is already
            // true when subscribers run.
            MainThread.BeginInvokeOnMainThread(() => _eventAggregator.GetEvent<DataSyncStartedEvent>().Publish());
            await Task.Delay(6000);
            IsSynchronizing = false;
            
            // The flag is cleared before this event is queued, so handlers see IsSynchronizing as
            // false.
            MainThread.BeginInvokeOnMainThread(() => _eventAggregator.GetEvent<DataSyncEndedEvent>().Publish());
        }

        public async Task CleanDataBeforeUpgradeSync()
        {
            
        }

        /// <summary>
        /// Only SyncAllAsync changes this value.
        /// </summary>
        public bool IsSynchronizing { get; private set; }
    }
}
