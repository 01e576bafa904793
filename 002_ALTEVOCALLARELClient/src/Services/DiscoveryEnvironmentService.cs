/*
 * Looks up an application's URL for one fixed discovery environment and caches the answer in
 * preferences. When the device is online, the discovery client is asked and the answer is stored
 * in a list of app id and URI pairs kept under one preference key. When offline, the cached URI is
 * returned, or null if none was cached. The whole list is read and written back as one object on
 * each online lookup. The dependencies are Lazy, so each is created on its first Value access.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class DiscoveryEnvironmentService : IDiscoveryEnvironmentService
    {
        private readonly Lazy<IDiscoveryServiceClient> _discoveryServiceClient;
        private readonly Lazy<IConnectivity> _connectivity;
        private readonly Lazy<IPreferencesExtended> _preferences;

        public DiscoveryEnvironmentService(
            Lazy<IDiscoveryServiceClient> discoveryServiceClient,
            Lazy<IConnectivity> connectivity,
            Lazy<IPreferencesExtended> preferences)
        {
            // Only the Lazy wrappers are checked here; a dependency that fails to build surfaces
            // at its first use, not at construction.
            _discoveryServiceClient = discoveryServiceClient ?? throw new ArgumentNullException(nameof(discoveryServiceClient));
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        }

        /// <summary>
        /// Constant id sent with every discovery request and returned to IEnvironmentStorage
        /// callers through DiscoveryEnvironmentStorage.
        /// </summary>
        public string EnvironmentId { get { return "<discovery-environment-id>"; } }

        public async Task<string> GetEnvironmentApplicationUrlAsync(string applicationId)
        {
            string url = null;
            // Held in a local so that the entry found below, or the one added, belongs to the same
            // list that is saved back.
            var localDiscApps = LocalDiscoveryApplications;
            var localApp = localDiscApps.FirstOrDefault(x=>x.AppId == applicationId);
            // Online path: the server URL always overwrites the cached one. An exception from the
            // client propagates before the cache is written, leaving it unchanged.
            if (_connectivity.Value.IsConnected())
            {
                url = (await _discoveryServiceClient.Value.GetApplicationAsync(EnvironmentId, applicationId)).URL;
                if (localApp != null)
                    localApp.URI = url;
                else
                {
                    localDiscApps.Add(new LocalDiscoveryApplication { AppId = applicationId, URI = url });
                }
                // Saved as a whole list; because an existing entry is reused, each app id gets at
                // most one entry through this method.
                LocalDiscoveryApplications = localDiscApps;
            }
            else
            {
                // Offline with no cached entry leaves url null, which callers receive as is.
                if(localApp != null)
                    url = localApp.URI;
            }
           
            return url;
        }

        /// <summary>
        /// Preference-backed cache that passes a new empty list as the default when the key is
        /// absent.
        /// </summary>
        List<LocalDiscoveryApplication> LocalDiscoveryApplications
        {
            get
            {
                return _preferences.Value.GetObject<List<LocalDiscoveryApplication>>(_localEnvironmentApplicationsKey, new List<LocalDiscoveryApplication>());
            }
            set
            {
                _preferences.Value.SetObject<List<LocalDiscoveryApplication>>(_localEnvironmentApplicationsKey, value);
            }
        }

        private readonly string _localEnvironmentApplicationsKey="LocalEnvApplications_key";
    }
}
