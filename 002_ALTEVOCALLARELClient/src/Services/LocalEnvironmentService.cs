/*
 * Keeps the signed-in user's current local environment (a user, scope and client with its sync,
 * license, version, upgrade and settings state) and a list of offline environments, all stored in
 * preferences. Each change goes through the CurrentEnvironment setter, which writes it back and
 * also stores a copy under the environment's Id. Login first loads scopes and clients from the
 * licensing service, falling back to the stored offline environments, and then builds the current
 * environment. The data context is initialized, exported, disposed and upgraded through a
 * resumable series of UpgradeState steps. Expiration notices, backend database info and licenses
 * are fetched when online and cached for offline use.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Services
{
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.Authentication;
    using ALTEVO.CALLAREL.Client.DataAccess;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
    using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
    using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
    using ALTEVO.CALLAREL.Client.Licensing;
    using ALTEVO.CALLAREL.Client.Logging;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.Infrastructure;
    using ALTEVO.CALLAREL.Client.Resources;
    using ALTEVO.CALLAREL.Client.Services.Infrastructure;
    using ALTEVO.CALLAREL.Client.Upgrade;
    using WELDAVIK.Licensing.Client;
    using FluentResults;
    using PCLExt.FileStorage.Files;
    using Prism.Events;
    using Xamarin.Essentials;
    using Xamarin.Essentials.Interfaces;

    /// <summary>
    /// Most dependencies are held as Lazy, so a service is only resolved when a member first uses
    /// its Value.
    /// </summary>
    public class LocalEnvironmentService : ILocalEnvironmentService
    {
        #region Constants

        /// <summary>
        /// Preferences key under which the current environment is stored as a serialized object.
        /// </summary>
        private const string _currentLocalEnvironmentKey = "CurrentLocalEnvironment_key";

        /// <summary>
        /// Written into the device string in place of any device name, model or manufacturer that
        /// is null or empty.
        /// </summary>
        private const string UnkownDeviceInfoValue = "Unknown";

        /// <summary>
        /// Name of the backend API that CheckBackendDbInfo calls, not a preferences key.
        /// </summary>
        private const string DbInfo = "DbInfo";

        /// <summary>
        /// Preferences key for the last expiration notification received from the backend.
        /// </summary>
        private const string ExpirationInfoKey = "ExpirationInfoKey";

        #endregion Constants

        #region Fields

        private readonly Lazy<IAppDataContext> _dataService;

        private readonly Lazy<ICloseApp> _closeAppService;

        private readonly Lazy<Licensing.ILicenseService> _licenseService;
        /// <summary>
        /// Maps each online scope Id to the client Ids returned for it. GetAllScopesAsync sets it
        /// with empty lists, GetClientsAsync fills the entry for one scope, and
        /// GetDeprecatedOfflineEnvironments compares offline environments against it. It stays null
        /// until a successful online scope load.
        /// </summary>
        private Dictionary<string, List<string>> _onlineScopes = null;// Dictionary<ScopeId, List<ClientIds>>

        private readonly Lazy<ILicenseServiceClient> _licenseServiceClient;

        private readonly Lazy<ISettingsService> _settingsService;

        private readonly Lazy<IAnalyticLogger> _logger;

        private readonly IEventAggregator _eventAggregator;

        private readonly Lazy<ILoginProvider<AADAccount>> _tokenProvider;

        private readonly Lazy<INotificationService> _notificationService;

        private readonly Lazy<IConnectivity> _connectivity;

        private readonly Lazy<IDeviceInfo> _deviceInfo;

        private readonly Lazy<IPreferencesExtended> _preferences;

        private readonly IUserService _userService;

        private readonly Lazy<IUpgradeService> _updateService;

        private readonly Lazy<IAppSettingsProvider> _appSettingsProvider;

        private readonly Lazy<ISyncService> _syncService;

        private readonly Lazy<ILocalizer> _localizer;

        private readonly IClearCacheAndTemp _clearCacheAndTempService;

        private readonly IMobileServiceClientFactory _clientFactory;
        /// <summary>
        /// Cached copy of the stored expiration notification, used by IsAppExpired.
        /// ReceiveExpirationNotification sets it back to null so that the next check reads the new
        /// value from preferences.
        /// </summary>
        private WELDAVIK.DataModel.Dto.ExpirationNotificationDto _expirationNotificationDto;

        #endregion Fields

        #region constructor

        /// <summary>
        /// Every dependency is checked for null, and the constructor throws ArgumentNullException
        /// for a missing one, except clientFactory, which goes through the NotNull extension.
        /// </summary>
        public LocalEnvironmentService(
            Lazy<IAppDataContext> dataService,
            Lazy<Licensing.ILicenseService> licenseService,
            Lazy<ISettingsService> settingsService,
            Lazy<ICloseApp> closeAppService,
            Lazy<IAnalyticLogger> logger,
            Lazy<ILicenseServiceClient> licenseServiceClient,
            IEventAggregator eventAggregator,
            Lazy<ILoginProvider<AADAccount>> tokenProvider,
            Lazy<IConnectivity> connectivity,
            Lazy<IDeviceInfo> deviceInfo,
            Lazy<INotificationService> notificationService,
            Lazy<IPreferencesExtended> preferences,
            Lazy<IUpgradeService> updateService,
            IUserService userService,
            Lazy<IAppSettingsProvider> appSettingsProvider,
            IMobileServiceClientFactory clientFactory,
            IClearCacheAndTemp clearCacheAndTempService,
            Lazy<ISyncService> syncService,
            Lazy<ILocalizer> localizer)
        {
            this._dataService = dataService ?? throw new ArgumentNullException(nameof(dataService));
            this._closeAppService = closeAppService ?? throw new ArgumentNullException(nameof(closeAppService));
            this._licenseService = licenseService ?? throw new ArgumentNullException(nameof(licenseService));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this._settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            this._licenseServiceClient = licenseServiceClient ?? throw new ArgumentNullException(nameof(licenseServiceClient));
            this._eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            this._tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            this._notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            this._connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            this._deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            this._preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            this._userService = userService ?? throw new ArgumentNullException(nameof(userService));

            // subscribe events
            this._eventAggregator.GetEvent<DataFullySyncedEvent>().Subscribe(this.HandleDataAreSynced);
            // The two sync event handlers read and write CurrentEnvironment through _preferences,
            // which is already assigned above, so they can run as soon as they are subscribed.
            this._eventAggregator.GetEvent<DataSyncFailedEvent>().Subscribe(this.HandleDataSyncFailed);
            this._updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            this._appSettingsProvider = appSettingsProvider ?? throw new ArgumentNullException(nameof(appSettingsProvider));
            this._syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            this._localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            this._clearCacheAndTempService = clearCacheAndTempService ?? throw new ArgumentNullException(nameof(clearCacheAndTempService));
            this._clientFactory = clientFactory.NotNull(nameof(clientFactory));
        }

        #endregion constructor
        #region IEnvironmentService implementation

        #region Properties

        /// <summary>
        /// Taken straight from the user service, so it reflects whatever SetCurrentUserAsync or
        /// ClearCurrentUser last did there.
        /// </summary>
        public UserInfo CurrentUser => this._userService.CurrentUser;

        /// <summary>
        /// In-memory cache for CurrentEnvironment. Null means it has not been loaded yet or that no
        /// environment is stored.
        /// </summary>
        private ILocalEnvironment _currentEnvironment = null;

        public ILocalEnvironment CurrentEnvironment
        {
            get
            {
                if (this._currentEnvironment == null)
                {
                    // Loads from preferences on first access. If nothing is stored, this stays
                    // null and the next access loads again.
                    this._currentEnvironment = this._preferences.Value.GetObject<LocalEnvironment>(_currentLocalEnvironmentKey);
                }

                return this._currentEnvironment;
            }

            // Null or a value that is not a LocalEnvironment clears the stored entry. Callers
            // follow a read, change, write-back pattern so that each change is saved.
            private set
            {
                var currentEnv = value as LocalEnvironment;
                if (currentEnv != null)
                {
                    this._preferences.Value.SetObject(_currentLocalEnvironmentKey, currentEnv);
                }
                else
                {
                    this._preferences.Value.SetObject<LocalEnvironment>(_currentLocalEnvironmentKey, null);
                }

                // The cache is refreshed from preferences, so it holds what was actually stored
                // rather than the object passed in.
                this._currentEnvironment = this._preferences.Value.GetObject<LocalEnvironment>(_currentLocalEnvironmentKey);
                // Also writes the same environment under its own Id and adds that Id to the
                // offline list. On logout currentEnv is null and this call does nothing.
                this._AddOrUpdateOfflineEnvironment(currentEnv);
            }
        }

        /// <summary>
        /// Preferences key for the list of Ids of every environment that has been current on this
        /// device.
        /// </summary>
        private readonly string _offlineEnvironmentIdsKey = "OfflineEnvironmentIds";
        private List<string> _offlineEnvironmentsIds = null;

        /// <summary>
        /// The list is loaded once and then reused, so callers that change the returned list change
        /// the cached instance directly.
        /// </summary>
        private List<string> OfflineEnvironmentsIds
        {
            get
            {
                if (this._offlineEnvironmentsIds == null)
                {
                    // When nothing is stored, an empty list is the default, so the getter never
                    // returns null.
                    this._offlineEnvironmentsIds = this._preferences.Value.GetObject<List<string>>(this._offlineEnvironmentIdsKey, new List<string>());
                }

                return this._offlineEnvironmentsIds;
            }

            set
            {
                // A null or empty list is not written, and the stored list stays as it was.
                if (value == null || value.Count == 0)
                {
                    return;
                }

                // Writes the list and then reloads it, so the cache matches the serialized form.
                this._preferences.Value.SetObject(this._offlineEnvironmentIdsKey, value);
                this._offlineEnvironmentsIds = this._preferences.Value.GetObject<List<string>>(this._offlineEnvironmentIdsKey, new List<string>());
            }
        }

        /// <summary>
        /// Builds the environments by reading each Id in the offline list as a preferences key. An
        /// Id whose entry is missing is skipped, so the result may be shorter than the Id list.
        /// </summary>
        public List<ILocalEnvironment> GetOfflineEnvironments()
        {
            var offlineEnvironments = new List<ILocalEnvironment>();
            foreach (var offlineEnvironmentId in this.OfflineEnvironmentsIds)
            {
                var offlineEnvironment = this._preferences.Value.GetObject<LocalEnvironment>(offlineEnvironmentId);
                if (offlineEnvironment != null)
                {
                    offlineEnvironments.Add(offlineEnvironment);
                }
            }

            return offlineEnvironments;
        }

        /// <summary>
        /// Returns null when no environment has been stored under this Id. LoginAsync uses it to
        /// bring back state saved from an earlier session.
        /// </summary>
        private ILocalEnvironment _GetOfflineEnvironment(string environmentId)
        {
            return this._preferences.Value.GetObject<LocalEnvironment>(environmentId);
        }

        #region Private methods - Offline environments

        /// <summary>
        /// Stores the environment under its Id and adds that Id to the list only once, so saving
        /// the same environment again only overwrites its entry.
        /// </summary>
        private void _AddOrUpdateOfflineEnvironment(ILocalEnvironment environment)
        {
            if (environment is LocalEnvironment localEnv)
            {
                this._preferences.Value.SetObject(environment.Id, localEnv);
                var offlineEnvironments = this.OfflineEnvironmentsIds;
                if (!offlineEnvironments.Contains(localEnv.Id))
                {
                    offlineEnvironments.Add(localEnv.Id);
                    this.OfflineEnvironmentsIds = offlineEnvironments;
                }
            }
        }

        /// <summary>
        /// Overwrites the stored entry but leaves the Id list alone, so it only affects
        /// environments that are already tracked.
        /// </summary>
        private void _UpdateOfflineEnvironment(ILocalEnvironment environment)
        {
            if (environment is LocalEnvironment localEnv)
            {
                this._preferences.Value.SetObject(environment.Id, localEnv);
            }
        }

        /// <summary>
        /// Deletes the entry and removes its Id from the cached list before handing the list to the
        /// setter.
        /// </summary>
        private void _RemoveOfflineEnvironment(ILocalEnvironment environment)
        {
            this._preferences.Value.Remove(environment.Id);
            var offlineEnvironments = this.OfflineEnvironmentsIds;
            offlineEnvironments.Remove(environment.Id);
            this.OfflineEnvironmentsIds = offlineEnvironments;
        }

        /// <summary>
        /// Because one environment can be used by multiple users, it is necc. to filter out all environment by current db user
        /// </summary>
        /// <returns></returns>
        private List<ILocalEnvironment> _GetOfflineEnvironmentsForLoggedUser()
        {
            // With no signed-in user there is nothing to filter by, and null is returned the same
            // way as for an empty store.
            if (this.CurrentUser.Equals(this._userService.UnknownUser))
            {
                return null;
            }

            var offlineEnvironments = this.GetOfflineEnvironments();
            if (offlineEnvironments == null || !offlineEnvironments.Any())
            {
                return null;
            }

            // Keeps only the current user's environments that are not deprecated. For example,
            // environments for users A, A (deprecated) and B give just the first one when A is
            // signed in.
            return offlineEnvironments.Cast<ILocalEnvironment>().Where(t => t.UserId == this.CurrentUser.Id && !t.IsDeprecated).ToList();
        }

        #endregion Private methods - Offline environments

        #endregion Properties

        #region Metody

        #region AADAccount login

        /// <summary>
        /// Tries the licensing service first when connected. An error there is remembered rather
        /// than thrown right away. If no scopes came back, the scopes of the current user's offline
        /// environments are used, and the saved error is rethrown only when there are no offline
        /// environments either.
        /// </summary>
        public async Task<List<LocalScope>> GetAllScopesAsync()
        {
            var scopes = new List<LocalScope>();

            Exception exceptionWhenLoading = null;
            try
            {
                // Offline, the online block is skipped, _onlineScopes keeps its previous value,
                // and the offline fallback below decides the result.
                if (this._connectivity.Value.IsConnected())
                {
                    // from cloud licensing service
                    var licensingScopes = await this._licenseServiceClient.Value.GetScopesAsync();
                    // _onlineScopes is only replaced when at least one scope arrives, with an
                    // empty client list per scope. GetClientsAsync fills those lists later.
                    if (!licensingScopes.IsNullOrEmpty())
                    {
                        foreach (var item in licensingScopes)
                        {
                            scopes.Add(new LocalScope
                            {
                                Name = item.Name,
                                Id = item.ScopeId,
                                Description = item.Description
                            });
                        }

                        // fill up all scopes with clients
                        this._onlineScopes = scopes.ToDictionary(x => x.Id, y => new List<string>());
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is only stored, so the offline fallback still gets a chance to
                // supply scopes.
                exceptionWhenLoading = e;
            }

            // if have any scopes - return
            if (scopes.Any())
            {
                // Online scopes take priority, and offline ones are not merged into them.
                return scopes;
            }

            // if none (or error) - try to look into offline
            var offlineEnvironments = this._GetOfflineEnvironmentsForLoggedUser();
            // If there is no error and nothing offline, the empty list below is returned.
            if (offlineEnvironments.IsNullOrEmpty())
            {
                // nothing offline -> raise exception (if any)
                if (exceptionWhenLoading != null)
                {
                    throw exceptionWhenLoading;
                }
            }
            else
            {
                // have any offlines -> fill scopes with all from env
                scopes = offlineEnvironments.Select(x => x.Scope).ToList();
            }

            // The offline branch takes one scope per environment, so two environments that share a
            // scope give that scope twice.
            return scopes;
        }

        /// <summary>
        /// Works like GetAllScopesAsync, but for the clients of one scope. The online result also
        /// records the client Ids in _onlineScopes for that scope, which is what
        /// GetDeprecatedOfflineEnvironments later checks against.
        /// </summary>
        public async Task<List<LocalClient>> GetClientsAsync(LocalScope scope)
        {
            // A null scope is rejected before any network call.
            scope = scope ?? throw new ArgumentNullException(nameof(scope));

            var clients = new List<LocalClient>();
            Exception exceptionWhenClientsLoad = null;
            try
            {
                if (this._connectivity.Value.IsConnected())
                {
                    // from licensing service
                    var licensingClients = await this._licenseServiceClient.Value.GetClientsAsync(scope.Id);
                    // The index assignment below adds or replaces the entry for this scope, but it
                    // relies on _onlineScopes having been created by an earlier GetAllScopesAsync
                    // call.
                    if (!licensingClients.IsNullOrEmpty())
                    {
                        foreach (var item in licensingClients)
                        {
                            clients.Add(new LocalClient
                            {
                                Id = item.ClientId,
                                Name = item.Name,
                                Description = item.Description
                            });
                        }

                        // fill up all scopes with clients
                        this._onlineScopes[scope.Id] = clients.Select(x => x.Id).ToList();
                    }
                }
            }
            catch (Exception e)
            {
                exceptionWhenClientsLoad = e;
            }

            // if have any clients - return
            if (clients.Any())
            {
                return clients;
            }

            // if none (or error) - try to look into offline
            var offlineEnvironments = this._GetOfflineEnvironmentsForLoggedUser();
            // The fallback returns the client of each non-deprecated offline environment for the
            // current user whose scope Id matches the requested scope.
            if (offlineEnvironments.IsNullOrEmpty())
            {
                // nothing offline -> raise exception (if any)
                if (exceptionWhenClientsLoad != null)
                {
                    throw exceptionWhenClientsLoad;
                }
            }
            else
            {
                // have any offlines -> fill clients with all from env with given scope
                clients = offlineEnvironments.Where(x => x.Scope.Id == scope.Id).Select(x => x.Client).ToList();
            }

            return clients;
        }

        #endregion AADAccount login

        /// <summary>
        /// Marks as deprecated every offline environment of the current user and scope whose scope
        /// or client is no longer in _onlineScopes, saves each change, and returns all deprecated
        /// environments of that user in any scope. It returns null when there is no current user or
        /// scope, or when no online scopes have been loaded.
        /// </summary>
        public ICollection<ILocalEnvironment> GetDeprecatedOfflineEnvironments()
        {
            var loggedUserId = this.CurrentEnvironment?.UserId;
            var currentScopeId = this.CurrentEnvironment?.Scope?.Id;
            // This read happens before any environment is marked. The loop below changes these
            // same objects, so the final filter sees the new IsDeprecated values.
            var localEnvironments = this.GetOfflineEnvironments();

            // check the actual offline environments against the online environments, if any change, set the old one to deprecated
            if (string.IsNullOrEmpty(loggedUserId) || currentScopeId.IsNullOrEmpty() || this._onlineScopes == null || !this._onlineScopes.Any())
            {
                return null;
            }

            // Only environments of the current scope are checked, so deprecated flags on other
            // scopes stay as they were.
            foreach (var env in localEnvironments.Where(t => t.UserId == loggedUserId && t.Scope != null && t.Scope.Id == currentScopeId))
            {
                // The client list for the scope comes from GetClientsAsync. If that was not called
                // for this scope, the list is empty and every environment in the scope is marked
                // deprecated.
                if (this._onlineScopes.TryGetValue(env.Scope.Id, out var selectedClient))
                {
                    // The lookup returns null when the client is missing or null. For example,
                    // with online clients C1 and C2, an offline environment on C3 becomes
                    // deprecated.
                    if (string.IsNullOrEmpty(selectedClient.FirstOrDefault(x => env.Client != null && x == env.Client.Id)))
                    {
                        env.IsDeprecated = true;
                        this._UpdateOfflineEnvironment(env);
                    }
                }
                else
                {
                    // The whole scope is gone from the online list, so any environment in it is
                    // deprecated.
                    env.IsDeprecated = true;
                    this._UpdateOfflineEnvironment(env);
                }
            }

            // The filter is applied to the list loaded at the start, which already has the changes
            // made by the loop above.
            var result = localEnvironments.Cast<ILocalEnvironment>().Where(t => t.UserId == loggedUserId && t.IsDeprecated);
            return result == null ? null : result.ToList();
        }

        /// <summary>
        /// Runs on DataFullySyncedEvent. It records the sync time, clears the failure flag and
        /// saves through the setter, which also updates the offline copy. It expects a current
        /// environment to exist.
        /// </summary>
        public void HandleDataAreSynced(DateTimeOffset? whenSynced)
        {
            var environment = this.CurrentEnvironment;
            environment.LastCompleteSync = whenSynced;
            environment.IsLastSyncFailed = false;
            this.CurrentEnvironment = environment;
        }

        /// <summary>
        /// Runs on DataSyncFailedEvent. The reason is not stored, only a failure flag on the
        /// current environment.
        /// </summary>
        public void HandleDataSyncFailed(SyncFailedReason syncFailedReason)
        {
            var environment = this.CurrentEnvironment;
            environment.IsLastSyncFailed = true;
            this.CurrentEnvironment = environment;
        }

        /// <summary>
        /// Returns true only when the folder delete succeeds. In that case the environment's
        /// preferences entry and its Id in the offline list are removed as well. A failed delete
        /// leaves the stored entries alone.
        /// </summary>
        public async Task<bool> DeleteEnvironmentAsync(ILocalEnvironment localEnvironment)
        {
            // Getting the folder happens outside the try block, so an exception there reaches the
            // caller instead of producing false.
            var environmentFolder = await localEnvironment.GetLocalStorageRootFolderAsync();
            try
            {
                await environmentFolder.DeleteAsync();
                this._RemoveOfflineEnvironment(localEnvironment);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Signs in through the data context and returns the account as is when it is null or
        /// invalid, so callers check IsValid. On success it sets the current user, builds a new
        /// environment and copies over stored state from an earlier environment with the same Id.
        /// Then it makes that the current environment and registers notifications.
        /// </summary>
        public async Task<AADAccount> LoginAsync(LocalScope scope, LocalClient client)
        {
            // The data context is cast to the concrete AppDataContext, because the login method is
            // called on that type.
            var aadAccount = await ((AppDataContext)this._dataService.Value).LoginAsync();
            if (aadAccount == null || !aadAccount.IsValid)
            {
                return aadAccount;
            }

            // The user must be set before the environment is built, because the environment takes
            // its UserId from the user returned here.
            var user = await this._userService.SetCurrentUserAsync(aadAccount, scope, client);
            var newCurrentEnvironment = new LocalEnvironment
            {
                Client = client,
                Scope = scope,
                UserId = user.Id,
                TenantId = aadAccount.TenantId
            };

            // offline environment
            var offlineEnvironment = this._GetOfflineEnvironment(newCurrentEnvironment.Id);
            // Restoring these fields keeps the license, version, upgrade stage and sync history of
            // an environment used before, so signing in again does not look like a fresh install.
            if (offlineEnvironment != null)
            {
                newCurrentEnvironment.LastCompleteSync = offlineEnvironment.LastCompleteSync;
                newCurrentEnvironment.License = offlineEnvironment.License;
                newCurrentEnvironment.IsDeprecated = offlineEnvironment.IsDeprecated;
                newCurrentEnvironment.DeviceAppId = offlineEnvironment.DeviceAppId;
                newCurrentEnvironment.AppSettingsInfo = offlineEnvironment.AppSettingsInfo;
                newCurrentEnvironment.Version = offlineEnvironment.Version;
                newCurrentEnvironment.UpgradeState = offlineEnvironment.UpgradeState;
                newCurrentEnvironment.DbInfo = offlineEnvironment.DbInfo;
                newCurrentEnvironment.IsLastSyncFailed = offlineEnvironment.IsLastSyncFailed;
                newCurrentEnvironment.CanDisplayEnvironmentCheckDialog = offlineEnvironment.CanDisplayEnvironmentCheckDialog;
            }

            // An existing DeviceAppId is kept, so the Id stays the same across sign-ins for the
            // same environment, and only a new environment gets a computed one.
            newCurrentEnvironment.DeviceAppId = this._GetDeviceAppId(newCurrentEnvironment);
            // The setter saves the environment and adds it to the offline list.
            this.CurrentEnvironment = newCurrentEnvironment;

            // Notifications are registered only after the current environment is set.
            this._notificationService.Value.RegisterUserNotifications();
            return aadAccount;
        }

        /// <summary>
        /// Signs out of the data context, clears the user and current environment, removes the
        /// stored token and unregisters notifications, in that order.
        /// </summary>
        public async Task LogoutAsync()
        {
            await ((AppDataContext)this._dataService.Value).LogoutAsync();
            this._userService.ClearCurrentUser();
            this.CurrentEnvironment = null;
            await this._tokenProvider.Value.RemoveTokenFromSecureStore();
            this._notificationService.Value.UnregisterNotifications();
        }

        /// <summary>
        /// Always false, so signing out never closes the app from here.
        /// </summary>
        public bool ExitAfterLougout() => false;

        /// <summary>
        /// The data context is disposed before the app is closed. A failed dispose is only logged,
        /// so closing goes ahead anyway.
        /// </summary>
        public async Task CloseApplicationAsync()
        {
            await this._DisposeDataContextAsync();
            this._closeAppService.Value.CloseApplication();
        }

        /// <summary>
        /// Uses the same read, change, save pattern, so the flag is stored on the current
        /// environment and on its offline copy.
        /// </summary>
        public void UpdateCanDisplayEnvironmentCheckDialogValue(bool canDisplayEnvironmentCheckDialog)
        {
            var environment = this.CurrentEnvironment;
            environment.CanDisplayEnvironmentCheckDialog = canDisplayEnvironmentCheckDialog;
            this.CurrentEnvironment = environment;
        }

        #region Environment initialization, configuration

        /// <summary>
        /// Clears cache and temp data on every start. On the first start of the app it also drops
        /// the stored environment, user and token. Any exception from that reset is swallowed.
        /// </summary>
        public async Task Initialize()
        {
            await this._clearCacheAndTempService.Clear();

            if (this._updateService.Value.IsFirstAppStart)
            {
                try
                {
                    this.CurrentEnvironment = null;
                    this._userService.ClearCurrentUser();
                    this._logger.Value.Log("FirstAppRun", "LocalEnvironmentService - First time use - calling _tokenProvider.RemoveTokenFromSecureStore()");
                    await this._tokenProvider.Value.RemoveTokenFromSecureStore();
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Initializes the data store and then the settings. A data context failure, returned or
        /// thrown, gives a failed Result carrying the app's current version. A settings failure is
        /// only logged, and the result is still Ok.
        /// </summary>
        public async Task<Result> InitializeEnvironment()
        {
            #region Data context configuration

            try
            {
                // False from the data context becomes a failed Result without logging. The catch
                // below also logs the exception.
                var success = await ((AppDataContext)this._dataService.Value).InitializeContextAsync();
                if (!success)
                {
                    return Result.Fail(
                        new InitDataContextError(this._updateService.Value.CurrentVersion));
                }
            }
            catch (Exception e)
            {
                return Result.Fail(new InitDataContextError(this._updateService.Value.CurrentVersion).CausedBy(e)).Log(AnalyticsName.Environment, Microsoft.Extensions.Logging.LogLevel.Information);
            }

            #endregion

            // INIT SETTINGS
            try
            {
                // Settings need the environment's license and connectivity. An exception from them
                // does not fail the environment initialization.
                await this._InitSettingsAsync();
            }
            catch (Exception e)
            {
                this._logger.Value.Log(AnalyticsName.Environment, "Init settings failed", e);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Marks the current environment as up to date by recording the running app version as both
        /// the last run version and the environment version, and setting the state to Actual.
        /// </summary>
        public void FinishEnvironmentInitialization()
        {
            this._updateService.Value.LastRunAppVersion = this._updateService.Value.CurrentVersion;
            this._SetEnvironmentVersion(this._updateService.Value.CurrentVersion);
            this._SetEnvironmentUpgradeState(UpgradeState.Actual);
        }

        /// <summary>
        /// Removes local data through the sync service. A failure is returned as a
        /// CleanEnvironmentError that names the current environment's Id.
        /// </summary>
        public async Task<Result> CleanEnvironmentAsync()
        {
            try
            {
                await this._syncService.Value.CleanLocalDataAsync();
                return Result.Ok();
            }
            catch (Exception e)
            {
                return Result.Fail(
                    new CleanEnvironmentError(this.CurrentEnvironment.Id).CausedBy(e)).Log(AnalyticsName.Environment, Microsoft.Extensions.Logging.LogLevel.Information);
            }
        }

        /// <summary>
        /// Zips the current environment's storage folder into a file under the cache directory and
        /// returns its path. It throws while a sync is running. The data context is closed for the
        /// copy and opened again afterwards.
        /// </summary>
        public async Task<string> ExportEnvironmentAsync()
        {
            if (this._syncService.Value.IsSynchronizing)
            {
                throw new SynchronizationOngoingException();
            }

            // The Export folder is deleted first so that older exports do not pile up. A failure
            // to delete it is ignored.
            var cacheDirectory = Path.Combine(FileSystem.CacheDirectory, "Export");
            try
            {
                if (Directory.Exists(cacheDirectory))
                {
                    Directory.Delete(cacheDirectory, true);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // The name joins scope, client, user and the local time in the "u" format, then
            // ToCleanFileName with "_" is applied to it, since that format contains colons and
            // spaces.
            var zipFileName =
                $"{this.CurrentEnvironment.Scope.Id}_{this.CurrentEnvironment.Client.Id}_{this.CurrentEnvironment.UserId}_{DateTime.Now:u}.zip".ToCleanFileName(
                    "_");
            Directory.CreateDirectory(cacheDirectory);
            var exportZipFilePath = Path.Combine(cacheDirectory, zipFileName);

            try
            {
                // A file already at the same path is removed first. An error here is ignored, and
                // then the zip creation below may fail.
                var zipFile = new FileFromPath(exportZipFilePath);
                if (zipFile.Exists)
                {
                    await zipFile.DeleteAsync();
                }
            }
            catch
            {
                // ignored
            }

            var sourceFiles = await this.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            var sourcePath = sourceFiles.Path;

            // The store is disposed so its files are not open while the folder is read for the
            // zip.
            await this._DisposeDataContextAsync();

            try
            {
                // includeBaseDirectory is true, so the archive holds the root folder itself. A zip
                // error is only logged, and the path is still returned.
                ZipFile.CreateFromDirectory(sourcePath, exportZipFilePath, CompressionLevel.Optimal, true);
            }
            catch (Exception e)
            {
                this._logger.Value.Log(AnalyticsName.Error, "Error during creating zip file from directory", e);
            }

            // The context is opened again whether or not zipping worked. Its success flag is not
            // checked.
            await ((AppDataContext)this._dataService.Value).InitializeContextAsync();

            return exportZipFilePath;
        }

        /// <summary>
        /// Disposing the store can fail. The exception is logged and not rethrown, so callers such
        /// as close, export and failed upgrade steps keep going.
        /// </summary>
        private async Task _DisposeDataContextAsync()
        {
            try
            {
                await ((AppDataContext)this._dataService.Value).DisposeContextStore();
            }
            catch (Exception e)
            {
                this._logger.Value.Log(AnalyticsName.Environment, "Dispose datacontext failed", e);
            }
        }

        #endregion Environment initialization, configuration

        #region Environment upgrade

        /// <summary>
        /// Decides whether the current environment needs the upgrade steps. It returns false on the
        /// first app start, and also when the environment's major and minor version match the
        /// app's, so a change only in the build number needs no upgrade. An unfinished upgrade
        /// state returns true. Otherwise an older version is marked ToUpgrade and returns true.
        /// </summary>
        public bool ShouldUpgradeEnvironment()
        {
            if (this._updateService.Value.IsFirstAppStart)
            {
                return false;
            }

            // Offline environments with no version get the last run app version on the objects
            // loaded here.
            if (this._updateService.Value.ShouldUpgrade)
            {
                var envs = this.GetOfflineEnvironments();
                foreach (var offlineEnvironment in envs)
                {
                    if (offlineEnvironment.Version == null || offlineEnvironment.Version == VersionCode.Zero) // Upgrade[0,0,0] - not set - previous version unknown upgrade to current
                    {
                        offlineEnvironment.Version = this._updateService.Value.LastRunAppVersion;
                    }
                }
            }

            // A missing or zero version is taken to be the last run app version. For example, an
            // environment without a version after updating from 2.2 to 2.3 gets 2.2.
            if (this.CurrentEnvironment.Version == null || this.CurrentEnvironment.Version == VersionCode.Zero) // Upgrade[0,0,0] - not set - previous version unknown upgrade to current
            {
                this._SetEnvironmentVersion(this._updateService.Value.LastRunAppVersion);
            }

            // Example: environment 2.3.1 and app 2.3.4 return false here. Environment 2.2.0 goes
            // on to the checks below.
            if (this.CurrentEnvironment.Version?.Major ==
                this._updateService.Value.CurrentVersion.Major
                && this.CurrentEnvironment.Version?.Minor ==
                this._updateService.Value.CurrentVersion.Minor)
            {
                return false;
            }

            // Any state other than Actual means an upgrade was started and not finished, so it is
            // resumed even when the version comparison would say otherwise.
            if (this.CurrentEnvironment.UpgradeState != UpgradeState.Actual)
            {
                return true;
            }

            // Only a lower version is upgraded. An environment newer than the app gets false and
            // keeps the Actual state.
            var upgrade = this.CurrentEnvironment.Version < this._updateService.Value.CurrentVersion;
            if (upgrade)
            {
                this._SetEnvironmentUpgradeState(UpgradeState.ToUpgrade);
            }

            return upgrade;
        }

        /// <summary>
        /// Execute upgrade of the current environment
        /// </summary>
        /// <returns>ok = environment upgraded without error, failed = upgrade failed</returns>
        public async Task<Result> UpgradeEnvironment()
        {
            // Each step runs only when the stored state equals the state that step expects, and
            // the state is saved after each step. This way an upgrade cut off part way resumes
            // from the last finished step. Any failed step returns its failed Result and leaves
            // the state where it was.
            this._logger.Value.LogActivity(AnalyticsName.Command, $"Upgrade of env {this.CurrentEnvironment.Id} started");

            // Pre-upgrade gets the environment's old version, which is only updated by
            // FinishEnvironmentInitialization at the very end.
            if (this.CurrentEnvironment.UpgradeState == UpgradeState.ToUpgrade)
            {
                var preUpgradeResult = await this._updateService.Value.PreUpgradeAsync(this.CurrentEnvironment.Version);
                if (preUpgradeResult.IsFailed)
                {
                    return preUpgradeResult;
                }

                this._SetEnvironmentUpgradeState(UpgradeState.PreUpgradeDone);
            }

            // Pending changes from the old data context are pushed before the new context is
            // initialized.
            if (this.CurrentEnvironment.UpgradeState == UpgradeState.PreUpgradeDone)
            {
                var pushOldContextChangesResult = await this._updateService.Value.PushOldDataContextAsync(this.CurrentEnvironment.Version);
                if (pushOldContextChangesResult.IsFailed)
                {
                    return pushOldContextChangesResult;
                }

                this._SetEnvironmentUpgradeState(UpgradeState.OldDataContextChangesPushed);
            }

            // This runs on every call, whatever the stored state, so a resumed upgrade always
            // opens the data context again.
            var initResult = await this.InitializeEnvironment();
            if (initResult.IsFailed)
            {
                return initResult;
            }

            // The state is set here on every call. From this point a resumed upgrade always cleans
            // data and runs the full sync again, even if the state had already gone further.
            this._SetEnvironmentUpgradeState(UpgradeState.DataContextInitialized);

            // Old local data is cleaned before the full sync, so the new context is filled from
            // the backend.
            if (this.CurrentEnvironment.UpgradeState == UpgradeState.DataContextInitialized)
            {
                await this._syncService.Value.CleanDataBeforeUpgradeSync();

                try
                {
                    await this._syncService.Value.SyncAllAsync(true);
                }
                catch (Exception e)
                {
                    // A sync exception closes the data context and returns a SyncError. The state
                    // stays DataContextInitialized, so the next call runs the sync again.
                    await this._DisposeDataContextAsync();
                    return Result.Fail(new SyncError().CausedBy(e)).Log(AnalyticsName.Sync, Microsoft.Extensions.Logging.LogLevel.Information);
                }

                this._SetEnvironmentUpgradeState(UpgradeState.DataContextSynced);
            }

            // Post-upgrade also gets the old version, since the version has not been updated yet
            // at this point.
            if (this.CurrentEnvironment.UpgradeState == UpgradeState.DataContextSynced)
            {
                var postUpgradeResult = await this._updateService.Value.PostUpgradeAsync(this.CurrentEnvironment.Version);
                if (postUpgradeResult.IsFailed)
                {
                    await this._DisposeDataContextAsync();
                    return postUpgradeResult;
                }

                this._SetEnvironmentUpgradeState(UpgradeState.PostUpgradeDone);
            }

            // Completing sets the state to Actual and the version to the current one, so
            // ShouldUpgradeEnvironment reports no upgrade after this.
            if (this.CurrentEnvironment.UpgradeState == UpgradeState.PostUpgradeDone)
            {
                this.FinishEnvironmentInitialization();
                this._logger.Value.LogActivity(AnalyticsName.Command, $"Upgrade of env {this.CurrentEnvironment.Id} finished");
                return Result.Ok();
            }

            // Also Ok when the state is not PostUpgradeDone here, so callers cannot tell from the
            // Result whether the final step ran.
            return Result.Ok();
        }

        /// <summary>
        /// This and the next two setters use the read, change, write-back pattern, so each change
        /// is saved at once and also copied to the offline entry.
        /// </summary>
        private void _SetEnvironmentUpgradeState(UpgradeState upgradeState)
        {
            var environment = this.CurrentEnvironment;
            environment.UpgradeState = upgradeState;
            this.CurrentEnvironment = environment;
        }

        private void _SetEnvironmentVersion(VersionCode version)
        {
            var environment = this.CurrentEnvironment;
            environment.Version = version;
            this.CurrentEnvironment = environment;
        }

        /// <summary>
        /// Null clears the stored backend database info, so the next CheckBackendDbInfo takes
        /// whatever the backend returns as the new baseline.
        /// </summary>
        private void _SetEnvironmentDbInfo(WELDAVIK.DataModel.Domain.Data.DbInfo dbInfo)
        {
            var environment = this.CurrentEnvironment;
            environment.DbInfo = dbInfo;
            this.CurrentEnvironment = environment;
        }

        #endregion Environment upgrade

        /// <summary>
        /// When online, the license comes from the license service using the device Id and is saved
        /// on the environment. Offline, the last saved license is returned, which is null when
        /// there is none.
        /// </summary>
        public async Task<LicenseInfo> LicenseAsync()
        {
            if (this._connectivity.Value.IsConnected())
            {
                var licenseInfo = await this._licenseService.Value.LicenseAsync(this.CurrentEnvironment?.DeviceAppId);
                this._SaveLicense(licenseInfo);
                return licenseInfo;
            }

            // Also null when there is no current environment.
            return this.CurrentEnvironment?.License;
        }

        /// <summary>
        /// Detaches the license the same way, and saves and returns what the service gives back.
        /// Offline nothing is detached and the stored license is returned.
        /// </summary>
        public async Task<LicenseInfo> FreeLicenseAsync()
        {
            if (this._connectivity.Value.IsConnected())
            {
                var licenseInfo = await this._licenseService.Value.DetachLicenseAsync(this.CurrentEnvironment?.DeviceAppId);
                this._SaveLicense(licenseInfo);
                return licenseInfo;
            }

            return this.CurrentEnvironment?.License;
        }

        /// <summary>
        /// Whatever the service returned, even null, replaces the stored license.
        /// </summary>
        private void _SaveLicense(LicenseInfo licenseInfo)
        {
            var environment = this.CurrentEnvironment;
            environment.License = licenseInfo;
            this.CurrentEnvironment = environment;
        }

        /// <summary>
        /// Returns the stored DeviceAppId, or builds one from the user Id and device details. The
        /// device details are joined with commas and Base64-encoded as UTF-8. For example, user
        /// "u1", an empty name, model "M", maker "X", Android and Phone give the Base64 form of
        /// "u1,Unknown,M,X,Android,Phone".
        /// </summary>
        private string _GetDeviceAppId(ILocalEnvironment currentEnvironment)
        {
            if (currentEnvironment == null)
            {
                return null;
            }

            // Because the value comes only from the user and the device, the same user on the same
            // device always gets the same Id.
            if (currentEnvironment.DeviceAppId.IsNullOrEmpty())
            {
                var valueToConvert = string.Join(",",
                    currentEnvironment.UserId,
                    string.IsNullOrEmpty(this._deviceInfo.Value.Name) ? UnkownDeviceInfoValue : this._deviceInfo.Value.Name,
                    string.IsNullOrEmpty(this._deviceInfo.Value.Model) ? UnkownDeviceInfoValue : this._deviceInfo.Value.Model,
                    string.IsNullOrEmpty(this._deviceInfo.Value.Manufacturer) ? UnkownDeviceInfoValue : this._deviceInfo.Value.Manufacturer,
                    this._deviceInfo.Value.Platform.ToString(),
                    this._deviceInfo.Value.Idiom.ToString());
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(valueToConvert), Base64FormattingOptions.None);
            }

            return currentEnvironment.DeviceAppId;
        }

        #region Comfort methods

        /// <summary>
        /// Checks wheter this environment can use given feature name
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        public bool IsAllowedFeature(Feature feature)
        {
            // False when there is no current environment. Otherwise it checks the feature Id
            // against the license's allowed features.
            return this.CurrentEnvironment != null && this.CurrentEnvironment.License.AllowedFeatures.Contains(feature.Id);
        }

        #endregion Comfort methods

        #region App Settings

        /// <summary>
        /// Init settings versions (check local, check backend)
        /// </summary>
        private async Task _InitSettingsAsync()
        {
            // Order matters: the settings info gets the remote timestamp from the license first,
            // then the provider initializes, then the remote update runs without a forced reset,
            // and finally every settings service initializes.
            this._InitAppSettingsInfo();
            await this._appSettingsProvider.Value.InitializeAppSettings(this.CurrentEnvironment);
            await this.ResetSettingsAsync(false);
            await this._settingsService.Value.InitializeAllSettingsServicesAsync();
        }

        /// <summary>
        /// Creates the settings info on first use. The remote timestamp always comes from the
        /// current license, so the environment needs a license before this runs.
        /// </summary>
        private void _InitAppSettingsInfo()
        {
            var environment = this.CurrentEnvironment;
            if (environment.AppSettingsInfo == null)
            {
                environment.AppSettingsInfo = new AppSettingsInfo();
            }

            environment.AppSettingsInfo.LastRemoteTimeStamp = environment.License.AppSettingsCreatedAt;
            this.CurrentEnvironment = environment;
        }

        /// <summary>
        /// With forceReset, every settings service is reset first. This happens even offline, where
        /// no remote update follows.
        /// </summary>
        public async Task ResetSettingsAsync(bool forceReset = true)
        {
            if (forceReset)
            {
                await this._settingsService.Value.ResetAllSettingsServicesAsync();
            }

            // The remote update only runs when connected. Offline, the local timestamp stays as it
            // was.
            if (this._connectivity.Value.IsConnected())
            {
                var success = await this._appSettingsProvider.Value.UpdateAppSettings(this.CurrentEnvironment, forceReset);
                // The local timestamp is moved to the remote one only when the call succeeded and
                // reported true. A failed call or false leaves it behind, so the difference is
                // still visible.
                if (success.IsSuccess && success.Value)
                {
                    var environment = this.CurrentEnvironment;
                    environment.AppSettingsInfo.LastLocalTimeStamp = environment.AppSettingsInfo.LastRemoteTimeStamp;
                    this.CurrentEnvironment = environment;
                }
            }
        }

        #endregion App Settings

        #region Db info

        /// <summary>
        /// Compares the backend database's creation time with the one stored on the environment. It
        /// returns DatabaseResetError when they differ. Being offline, an error in the call or a
        /// null response all give Ok. The first successful response is stored as the baseline.
        /// </summary>
        public async Task<Result> CheckBackendDbInfo()
        {
            if (!this._connectivity.Value.IsConnected())
            {
                return Result.Ok();
            }

            try
            {
                var client = await this._clientFactory.GetInstanceAsync();
                // Calls the DbInfo API with GET and no parameters.
                var dbInfo = await client.InvokeApiAsync<WELDAVIK.DataModel.Domain.Data.DbInfo>(LocalEnvironmentService.DbInfo, System.Net.Http.HttpMethod.Get, null);
                if (dbInfo != null)
                {
                    if (this.CurrentEnvironment.DbInfo == null)
                    {
                        this._SetEnvironmentDbInfo(dbInfo);
                        return Result.Ok();
                    }

                    // Example: stored creation time T1 and backend T2 give a failure, meaning the
                    // backend database was recreated since this environment last saw it.
                    if (dbInfo.CreatedAt != this.CurrentEnvironment.DbInfo.CreatedAt)
                    {
                        return Result.Fail(new DatabaseResetError());
                    }
                }
            }
            catch (Exception)
            {
                // ignore exceptions - db info is not so important
            }

            return Result.Ok();
        }

        /// <summary>
        /// After clearing, the next check stores a new baseline instead of reporting a reset.
        /// </summary>
        public void ClearBackendDbInfo()
        {
            this._SetEnvironmentDbInfo(null);
        }


        #endregion Db info

        #region Expiration info

        /// <summary>
        /// Fetches the expiration notification and stores it in preferences. A failure is only
        /// logged, and the value stored before is kept.
        /// </summary>
        public async Task ReceiveExpirationNotification()
        {
            try
            {
                var client = await this._clientFactory.GetInstanceAsync();
                var notification = await client.InvokeApiAsync<WELDAVIK.DataModel.Dto.ExpirationNotificationDto>("ExpirationInfo", System.Net.Http.HttpMethod.Get, new Dictionary<string, string>());
                // A null response is stored as well, replacing the earlier notification.
                this._preferences.Value.SetObject(LocalEnvironmentService.ExpirationInfoKey, notification);
            }
            catch (Exception e)
            {
                this._logger.Value.Log(AnalyticsName.Environment, "Failed to get expiration info data.", e);
            }
            // The cache is cleared even when the fetch failed, so IsAppExpired reads preferences
            // again on its next call.
            this._expirationNotificationDto = null;
        }

        /// <summary>
        /// Compares dates only, not times. From the activation date until the day before expiry it
        /// returns the English and the German messages separated by a blank line. From the expiry
        /// date on, it returns the localized expired text. Otherwise, or when nothing is stored, it
        /// returns null.
        /// </summary>
        public string GetExpirationInfoMessage()
        {
            var expirationInfo = this._preferences.Value.GetObject<WELDAVIK.DataModel.Dto.ExpirationNotificationDto>(ExpirationInfoKey);

            if (expirationInfo == null)
            {
                return null;
            }

            var now = DateTimeOffset.Now;
            var showedInfoMessage = new StringBuilder();
            // Example: activation three days ago and expiry in five days gives the bilingual
            // notice. On the expiry day this block is skipped and the expired check below applies.
            if (expirationInfo.MobileClientExpirationActivationDt.Date <= now.Date)
            {
                // The message is only shown while expiry is still in the future. On or after that
                // day the expired text takes over.
                if (expirationInfo.MobileClientExpirationDt.Date > now.Date)
                {
                    showedInfoMessage = new StringBuilder();
                    showedInfoMessage.AppendLine(expirationInfo.MessageEn);
                    showedInfoMessage.AppendLine();
                    showedInfoMessage.AppendLine(expirationInfo.MessageGe);
                    return showedInfoMessage.ToString();
                }
            }

            // This check uses the cached copy, which may have been loaded before the read above.
            if (this.IsAppExpired())
            {
                showedInfoMessage.AppendLine(this._localizer.Value.GetText("Msg_AppExpired"));
                return showedInfoMessage.ToString();
            }

            return null;
        }

        /// <summary>
        /// True from the expiry date onward, compared by date only. False when no notification has
        /// ever been stored.
        /// </summary>
        public bool IsAppExpired()
        {
            // The value from preferences is loaded once and kept until
            // ReceiveExpirationNotification clears it.
            if (this._expirationNotificationDto is null)
            {
                this._expirationNotificationDto = this._preferences.Value.GetObject<WELDAVIK.DataModel.Dto.ExpirationNotificationDto>(ExpirationInfoKey);
                if (this._expirationNotificationDto is null)
                {
                    return false;
                }
            }

            var now = DateTimeOffset.Now;
            // "Equal to today" counts as expired, so on the expiry date itself the app is already
            // treated as expired.
            if (this._expirationNotificationDto.MobileClientExpirationDt.Date <=
                now.Date)
            {
                return true;
            }

            return false;
        }

        #endregion
        #endregion Metody
        #endregion IEnvironmentService implementation
    }
}
