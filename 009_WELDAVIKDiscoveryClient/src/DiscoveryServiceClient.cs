/*
 * Adds overloads that need no environment id. Each call reads the current environment id from the
 * injected environment storage, then gets a token for the discovery app id from the inherited
 * token provider. It then passes both to the inherited overload that takes an environment and a
 * token. The three constructors match the base ones one-for-one, and the storage they add is
 * mandatory.
 */
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WELDAVIK.Discovery.Client
{
    public class DiscoveryServiceClient : DiscoveryServiceClientBasic, IDiscoveryServiceClient, IDiscoveryServiceClientBasic
    {
        /// <summary>
        /// Source of the current environment id. Every constructor rejects null here, so the
        /// overloads below never dereference a null storage.
        /// </summary>
        private readonly IEnvironmentStorage _environmentStorage;

        public DiscoveryServiceClient(string discoveryServiceUri, string discoverServiceAdAppId, IDelegateTokenProvider tokenProvider,
            IEnvironmentStorage environmentStorage, ICacheProvider cacheProvider, IRestClient restClient) :
            base(discoveryServiceUri, discoverServiceAdAppId, tokenProvider, cacheProvider, restClient)
        {
            _environmentStorage = environmentStorage ?? throw new ArgumentNullException(nameof(environmentStorage));
        }

        public DiscoveryServiceClient(IDiscoveryServiceSettings discoveryServiceSettings, IDelegateTokenProvider tokenProvider,
            IEnvironmentStorage environmentStorage, ICacheProvider cacheProvider, IRestClient restClient) :
            base(discoveryServiceSettings, tokenProvider, cacheProvider, restClient)
        {
            _environmentStorage = environmentStorage ?? throw new ArgumentNullException(nameof(environmentStorage));
        }

        public DiscoveryServiceClient(IDiscoveryServiceSettings discoveryServiceSettings, IDelegateTokenProvider tokenProvider,
            IEnvironmentStorage environmentStorage, ICacheProvider cacheProvider) :
            base(discoveryServiceSettings, tokenProvider, cacheProvider)
        {
            _environmentStorage = environmentStorage ?? throw new ArgumentNullException(nameof(environmentStorage));
        }

        public async Task<ICollection<Discovery.Shared.Application>> GetAllApplicationsAsync()
        {
            // The environment is read before the token is requested, so a failure in the storage
            // ends the call without asking for a token.
            string environmentId = await _environmentStorage.GetCurrEnvironment().ConfigureAwait(false);
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
            return await GetAllApplicationsAsync(environmentId, token).ConfigureAwait(false);
        }

        public async Task<Discovery.Shared.Application> GetApplicationAsync(string applicationId)
        {
            // This goes through the base single-application path. When a cache provider is
            // configured, the result is cached under the environment id and application id.
            string environmentId = await _environmentStorage.GetCurrEnvironment().ConfigureAwait(false);
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
            return await GetApplicationAsync(environmentId, applicationId, token).ConfigureAwait(false);
        }
    }
}
