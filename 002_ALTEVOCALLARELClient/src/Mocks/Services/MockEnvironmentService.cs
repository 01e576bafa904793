/*
 * Stands in for the local environment service, using an in-memory list of three seeded
 * environments that is built in the constructor, so the app can run without a backend. LoginAsync
 * chooses the current environment from that list by scope, client and user. InitializeEnvironment
 * then cleans that environment's storage, stamps a sync time, runs the app settings provider and
 * the settings service in a fixed order, and copies the resulting state back into the list entry.
 * License, feature, upgrade, expiration and backend checks answer with fixed values, and logout
 * clears the preference flag for mocked services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using FluentResults;
using Xamarin.Essentials;


namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockEnvironmentService : ILocalEnvironmentService
    {
        /// <summary>
        /// Static, so every instance shares it, and it stays empty. _validLicenseInfo therefore
        /// reports a valid license that lists no allowed features, while IsAllowedFeature grants
        /// every feature anyway.
        /// </summary>
        private static List<string> _licensedFeatures = new List<string>();
        private static LicenseInfo _validLicenseInfo = new LicenseInfo { IsLicensed = true, LicenceStatus = WELDAVIK.Licensing.Shared.LicenseStatus.Valid, AllowedFeatures = _licensedFeatures };
        
        private readonly ICloseApp _closeAppService;
        private readonly ISettingsService _settingsService;
        private List<ILocalEnvironment> _environments;
        
        
        private readonly IUserService _userService;
        /// <summary>
        /// Resolved lazily; its Value is first read during environment initialization or a settings
        /// reset.
        /// </summary>
        private readonly System.Lazy<IAppSettingsProvider> _appSettingsProvider;

        private ILocalEnvironment _currentEnvironment;


        public ILocalEnvironment CurrentEnvironment
        {
            get => _currentEnvironment;
            private set
            {
                _currentEnvironment = value;                
            }

        }

        public UserInfo CurrentUser { get; }


        public MockEnvironmentService
        (
            ICloseApp closeAppService,
            ISettingsService settingsService,
            IUserService userService,
            System.Lazy<IAppSettingsProvider> appSettingsProvider
        )
        {
            _closeAppService = closeAppService ?? throw new ArgumentNullException(nameof(closeAppService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _userService = userService ?? throw new ArgumentNullException(nameof(userService));
            _appSettingsProvider = appSettingsProvider ?? throw new ArgumentNullException(nameof(appSettingsProvider));

            // _userService must already be assigned here, because each seeded environment takes
            // its UserId from the current user.
            _CreateData();
            CurrentUser = _userService.CurrentUser;
        }



        public Task CloseApplicationAsync()
        {
            
            _closeAppService.CloseApplication();
            return Task.CompletedTask;
        }

        public void UpdateCanDisplayEnvironmentCheckDialogValue(bool canDisplayEnvironmentCheckDialog)
        {
            var currentEnvironment = CurrentEnvironment;
            // Changes the current environment and assigns it back through the private setter,
            // which only stores the reference. Throws if no environment has been selected.
            currentEnvironment.CanDisplayEnvironmentCheckDialog = canDisplayEnvironmentCheckDialog;
            CurrentEnvironment = currentEnvironment;
        }

        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        private void _CreateData()
        {
            _environments = new List<ILocalEnvironment>();

            // This one LicenseInfo, listing the Id of every feature, is assigned to all three
            // environments. Its IsLicensed is left at its default.
            var licenseInfo = new LicenseInfo
            {
                AllowedFeatures = Features.AllFeatures.Select(x => x.Id).ToList()
            };


            var env = new LocalEnvironment
            {
                Scope = new LocalScope { Id = "scopeId1", Name = "Development demo", Description = "Demo Development scope" },
                Client = new LocalClient { Id = "clientId1", Name = "Development client", Description = "Demo development client" },
                IsDeprecated = false,
                LastCompleteSync = null,
                UserId = _userService.CurrentUser.Id,
                DeviceAppId = "DeviceAppId1",
                License = licenseInfo
            };



            var env2 = new LocalEnvironment
            {


                Scope = new LocalScope { Id = "scopeId2", Name = "Production demo", Description = "Demo Production scope" },
                Client = new LocalClient { Id = "clientId2", Name = "Production client demo", Description = "Demo Production client" },
                IsDeprecated = false,
                LastCompleteSync = null,
                UserId = _userService.CurrentUser.Id,
                DeviceAppId = "DeviceAppId2",
                License = licenseInfo
            };

            // env3 reuses scope Id scopeId2 and device app Id DeviceAppId2 from env2, so that
            // scope has two clients. Its LocalScope is still a separate object.
            var env3 = new LocalEnvironment
            {


                Scope = new LocalScope { Id = "scopeId2", Name = "Production demo", Description = "Demo Production environment" },
                Client = new LocalClient { Id = "clientId3", Name = "Production client demo 2", Description = "Demo Production client 2" },
                IsDeprecated = false,
                LastCompleteSync = null,
                UserId = _userService.CurrentUser.Id,
                DeviceAppId = "DeviceAppId2",
                License = licenseInfo
            };

            _environments.Add(env);
            _environments.Add(env2);
            _environments.Add(env3);

        }




        public Task<bool> DeleteEnvironmentAsync(ILocalEnvironment localEnvironment)
        {
            // List.Remove returns false when the environment is not in the list, so the task
            // reports whether anything was deleted.
            return Task.FromResult(_environments.Remove(localEnvironment));
        }

        public Task<LicenseInfo> FreeLicenseAsync()
        {
            // Requires a selected environment. It sets IsLicensed to false on that environment's
            // license and returns the same license.
            CurrentEnvironment.License.IsLicensed = false;
            return Task.FromResult(CurrentEnvironment.License);
        }

        public Task<List<LocalScope>> GetAllScopesAsync()
        {
            // Distinct uses LocalScope's own equality. env2 and env3 hold separate scope objects
            // that both have Id scopeId2, so whether that scope is listed once depends on how
            // LocalScope compares.
            return Task.FromResult(_environments.Where(t => !t.IsDeprecated).Select(i => i.Scope).Distinct().ToList());
        }

        public Task<List<LocalClient>> GetClientsAsync(LocalScope scope)
        {
            // Scopes are matched by Id, not by reference. For scopeId2 this returns the clients
            // clientId2 and clientId3.
            return Task.FromResult(_environments.Where(t => !t.IsDeprecated && t.Scope.Id == scope.Id).Select(i => i.Client).ToList());
        }

        public ICollection<ILocalEnvironment> GetDeprecatedOfflineEnvironments()
        {
            // None of the seeded environments is deprecated, so this stays empty until some
            // entry's IsDeprecated is set.
            return _environments.Where(t => t.IsDeprecated).Select(i => i).ToArray();
        }

        public Task<string> ExportEnvironmentAsync()
        {
            // Export produces no data; callers receive a null string.
            return Task.FromResult((string)null);
        }

        public Task<LicenseInfo> LicenseAsync()
        {
            return Task.FromResult(_validLicenseInfo);
        }

        public Task<AADAccount> LoginAsync(LocalScope scope, LocalClient client)
        {
            var user = _userService.CurrentUser;
            // Matches on scope Id, client Id and the current user's Id. With no match, env is
            // null, CurrentEnvironment becomes null, and InitializeEnvironment would then throw.
            var env = _environments.FirstOrDefault(t => t.Scope.Id == scope.Id && t.Client.Id == client.Id && t.UserId == _userService.CurrentUser.Id);
            _SetCurrentEnvironment(env);
            // Sets the access token expiry to the largest value DateTimeOffset can hold.
            return Task.FromResult(new AADAccount { AccessTokenExpiresUTC = DateTimeOffset.MaxValue });
        }

        public async Task LogoutAsync()
        {
            if (CurrentEnvironment != null)
            {
                await CurrentEnvironment.CleanLocalStorageAsync();
            }
            // Sets the Xamarin.Essentials preference stored under UseMockedServicesPreferencesKey
            // to false. This happens whether or not an environment was selected.
            Preferences.Set(AppConstants.UseMockedServicesPreferencesKey, false);
        }

        public void HandleDataAreSynced(DateTimeOffset? whenSynced)
        {
            // Writes to the backing field directly and requires a selected environment.
            _currentEnvironment.LastCompleteSync = whenSynced;
        }

        private void _SetIsInitialized()
        {
            // Finds the list entry with the current environment's Id and UserId and copies into it
            // the scope name and description, the deprecation flag, the sync time and the license.
            // When CurrentEnvironment came from LoginAsync, that entry is the same object.
            var env = GetOfflineEnvironments().Find(t => t.Id == CurrentEnvironment.Id && t.UserId == CurrentEnvironment.UserId);
            if (env != null)
            {
                env.Scope.Name = CurrentEnvironment.Scope.Name;
                env.Scope.Description = CurrentEnvironment.Scope.Description;
                env.IsDeprecated = CurrentEnvironment.IsDeprecated;
                env.LastCompleteSync = CurrentEnvironment.LastCompleteSync;
                env.License = CurrentEnvironment.License;
            }
        }

        public async Task<Result> InitializeEnvironment()
        {
            // Needs LoginAsync to have selected an environment. The order is fixed: storage is
            // cleaned before the sync time is stamped, settings are initialized for the
            // environment, and only then is the state copied back into the list.
            await CurrentEnvironment.CleanLocalStorageAsync();
            CurrentEnvironment.LastCompleteSync = DateTimeOffset.UtcNow;
            _SetCurrentEnvironment(CurrentEnvironment);
            await _InitSettingsAsync();
            _SetIsInitialized();
            return Result.Ok();
        }

        /// <summary>
        /// Always asks the caller to exit after logout.
        /// </summary>
        public bool ExitAfterLougout() => true;
        

        /// <summary>
        /// Grants every feature, whatever the license says.
        /// </summary>
        public bool IsAllowedFeature(Feature feature)
        {
            return true;
        }

        private void _SetCurrentEnvironment(ILocalEnvironment environment)
        {            
            _currentEnvironment = environment;
        }

        public List<ILocalEnvironment> GetOfflineEnvironments() => _environments;

        /// <summary>
        /// The upgrade, cleanup and backend database members below are fixed stubs: no upgrade is
        /// ever needed, and each operation reports success or does nothing.
        /// </summary>
        public bool ShouldUpgradeEnvironment()
        {
            return false;
        }

        public Task<Result> UpgradeEnvironment()
        {
            return Task.FromResult(Result.Ok());
        }

        public Task<Result> CleanEnvironmentAsync()
        {
            return Task.FromResult(Result.Ok());
        }

        public void FinishEnvironmentInitialization()
        {
            
        }

        public async Task<Result> CheckBackendDbInfo()
        {
            return Result.Ok();
        }

        public void ClearBackendDbInfo()
        {
            
        }

        private async Task _InitSettingsAsync()
        {
            _InitAppSettingsInfo();
            // AppSettingsInfo is made non-null before the provider sees the environment.
            // ResetSettingsAsync(false) then updates the settings without resetting any services,
            // and the settings services are initialized last.
            await _appSettingsProvider.Value.InitializeAppSettings(CurrentEnvironment);
            await ResetSettingsAsync(false);
            await _settingsService.InitializeAllSettingsServicesAsync();
        }

        private void _InitAppSettingsInfo()
        {
            var env = CurrentEnvironment;
            if (env.AppSettingsInfo == null)
            {
                env.AppSettingsInfo = new AppSettingsInfo();
            }
            CurrentEnvironment = env;
        }

        public async Task ResetSettingsAsync(bool forceReset = true)
        {
            var result = await  _appSettingsProvider.Value.UpdateAppSettings(CurrentEnvironment, forceReset);
            // Only a successful update that returns true marks the local settings as current, by
            // copying LastRemoteTimeStamp into LastLocalTimeStamp. A failed or false result leaves
            // both timestamps unchanged.
            if(result.IsSuccess && result.Value)
            {
                var env = CurrentEnvironment;
                env.AppSettingsInfo.LastLocalTimeStamp = env.AppSettingsInfo.LastRemoteTimeStamp;
                CurrentEnvironment = env;
            }
            // forceReset defaults to true, so outside callers also reset every settings service.
            // Initialization passes false to skip this.
            if (forceReset)
            {
                await _settingsService.ResetAllSettingsServicesAsync();
            }
        }

        /// <summary>
        /// The expiration members are stubs: notifications are ignored, no message is given, and
        /// the app never counts as expired.
        /// </summary>
        public Task ReceiveExpirationNotification()
        {
            return Task.CompletedTask;
        }

        public string GetExpirationInfoMessage()
        {
            return null;
        }

        public bool IsAppExpired()
        {
            return false;
        }

    }
}
