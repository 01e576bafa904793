/*
 * Builds on the cloud service by owning the offline SQLite store. InitializeContextAsync opens a
 * store at the platform path and lets LocalStoreBuilder define tables from the concrete context
 * type. It then initialises the client's sync context with that store. Subclasses supply the three
 * repository accessors.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public abstract class AzureCloudServiceContext<TAccount> : AzureCloudService<TAccount>, IAzureAppContext
    where TAccount : IAccount
    {
        // Provides platform specific file path to SQLite database
        ILocalStoreDbProvider _localStorageDbProvider;
        protected ISyncHandler MobileServiceSyncHandler;

        public abstract ISyncRepository<T> SyncTable<T>() where T : IData;
        public abstract IRepository<T> Table<T>() where T : IData;
        public abstract ILocalRepository<T> LocalTable<T>() where T : IData;

        public AzureCloudServiceContext(ICloudServiceOptions options, ILoginProvider<TAccount> loginProvider, ISyncHandler mobileServiceSyncHandler, Lazy<IMobileServiceClientFactory> clientFactory, ILocalStoreDbProvider localStorageDbProvider) : base(options, loginProvider, clientFactory) {
            // Both dependencies are required; a null throws at construction rather than during
            // initialisation.
            _localStorageDbProvider = localStorageDbProvider ?? throw new ArgumentNullException("localStorageDbProvider");
            MobileServiceSyncHandler = mobileServiceSyncHandler ??
                throw new ArgumentNullException("mobileServiceSyncHandler");
        }

        /// <summary>
        /// Records what DefineTables returned on the last initialisation.
        /// </summary>
        protected bool HasSyncTables { get; private set; }

        public async Task<bool> InitializeContextAsync() {
            var dbPath = await _localStorageDbProvider.GetFullDbPathAsync();
            var store = new MobileServiceSQLiteStore(dbPath);
            var client = await ClientFactory.GetInstanceAsync();
            // An already initialised sync context has its old store disposed before the new one is
            // installed, so repeated initialisation does not leave two stores open.
            if (client.SyncContext.IsInitialized) {
                client.SyncContext.Store.Dispose();
            }

            // The sync context is only initialised when table definition succeeds; otherwise the
            // result reflects whatever state the sync context already had.
            if (HasSyncTables = LocalStoreBuilder.DefineTables(store, this.GetType(), MobileServiceSyncHandler))
                await client.SyncContext.InitializeAsync(store, MobileServiceSyncHandler);

            return client.SyncContext.IsInitialized;
        }

        public async Task DisposeContextStore() {
            var client = await ClientFactory.GetInstanceAsync();
            if (client.SyncContext.IsInitialized) {
                client.SyncContext.Store.Dispose();
            }
        }
    }
}
