/*
 * Binds the token-taking base calls to a fixed service URI, discovery app id, token provider and
 * optional cache. Each public overload first asks the token provider for a token for the stored
 * app id, then passes it to the base method with the same purpose. A token is therefore requested
 * even when the answer later comes from the cache. The overridden getters return the stored URI
 * and cache provider, which is how the base class reaches them.
 */
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Discovery.Shared;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WELDAVIK.Discovery.Client
{
	public class DiscoveryServiceClientBasic : DiscoveryServiceClientBase, IDiscoveryServiceClientBasic
	{

		/// <summary>
		/// Protected so DiscoveryServiceClient can request tokens and read the app id the same way.
		/// </summary>
		protected readonly IDelegateTokenProvider _tokenProvider;
		/// <summary>
		/// Optional, since no constructor checks it for null.
		/// </summary>
		protected readonly ICacheProvider _cacheProvider;
		protected readonly string _discoveryServiceUri;
        protected readonly string _discoverServiceAdAppId;

		public DiscoveryServiceClientBasic(string discoveryServiceUri, string discoverServiceAdAppId, IDelegateTokenProvider tokenProvider,
			ICacheProvider cacheProvider, IRestClient restClient)
			: base(restClient)
		{
			// Only null is checked: an empty URI passes here and fails later in CreateEndpointUri.
			// restClient goes to the base without a check.
			_discoveryServiceUri = discoveryServiceUri ?? throw new ArgumentNullException(nameof(discoveryServiceUri));
            _discoverServiceAdAppId = discoverServiceAdAppId ?? throw new ArgumentNullException(nameof(discoverServiceAdAppId));
			_tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
			_cacheProvider = cacheProvider;
		}

		public DiscoveryServiceClientBasic(IDiscoveryServiceSettings discoveryServiceSettings, IDelegateTokenProvider tokenProvider,
			ICacheProvider cacheProvider, IRestClient restClient)
			: base(restClient)
		{
			// The null-conditional makes a null settings object and a null DiscoveryServiceUri
			// both throw ArgumentNullException naming discoveryServiceSettings. The same holds for
			// DiscoverServiceAdAppId on the next line.
			_discoveryServiceUri = discoveryServiceSettings?.DiscoveryServiceUri ?? throw new ArgumentNullException(nameof(discoveryServiceSettings));
            _discoverServiceAdAppId = discoveryServiceSettings?.DiscoverServiceAdAppId ?? throw new ArgumentNullException(nameof(discoveryServiceSettings));
			_tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
			_cacheProvider = cacheProvider;
		}

		//simplier to use
		public DiscoveryServiceClientBasic(IDiscoveryServiceSettings discoveryServiceSettings, IDelegateTokenProvider tokenProvider,
			ICacheProvider cacheProvider)
			: base(new RestClient())
		{
			// This constructor builds its own RestClient for the base class instead of taking one.
			_discoveryServiceUri = discoveryServiceSettings?.DiscoveryServiceUri ?? throw new ArgumentNullException(nameof(discoveryServiceSettings));
            _discoverServiceAdAppId = discoveryServiceSettings?.DiscoverServiceAdAppId ?? throw new ArgumentNullException(nameof(discoveryServiceSettings));
			_tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
			_cacheProvider = cacheProvider;
		}

		public async Task<ICollection<Discovery.Shared.Environment>> GetEnvironmentsAsync()
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await GetEnvironmentsAsync(token).ConfigureAwait(false);
		}

		public async Task<ICollection<Discovery.Shared.Application>> GetAllApplicationsAsync(string environmentId)
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await GetAllApplicationsAsync(environmentId, token).ConfigureAwait(false);
		}

        /// <summary>
        /// The token is fetched before the base method checks the cache, so even a fully cached
        /// batch still calls the token provider.
        /// </summary>
        public async Task<ICollection<Discovery.Shared.Application>> GetApplicationsAsync(string environmentId, ICollection<string> applicationsIds)
        {
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
            return await GetApplicationsAsync(environmentId, applicationsIds, token).ConfigureAwait(false);
        }

		public async Task<Discovery.Shared.Application> GetApplicationAsync(string environmentId, string applicationId)
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await GetApplicationAsync(environmentId, applicationId, token).ConfigureAwait(false);
		}

		public async Task<TenantCustomer> ResolveCustomerAsync(string tenantId)
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await ResolveCustomerAsync(tenantId, token).ConfigureAwait(false);
		}

		public async Task<TenantCustomer> ResolveCustomerForUserAsync(string userName)
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await ResolveCustomerForUserAsync(userName, token).ConfigureAwait(false);
		}

		/// <summary>
		/// The public name differs from the base method it forwards to,
		/// ResolveCustomerClientIdAsync. Arguments pass through in the same order.
		/// </summary>
		public async Task<string> ResolveCustomerClientAsync(string customerId, string scopeId, string clientId)
		{
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
			return await ResolveCustomerClientIdAsync(customerId, scopeId, clientId, token).ConfigureAwait(false);
		}

        public async Task<CustomerClient> ResolveCustomerScopeClientIdAsync(string customerScopeClientId)
        {
            string token = await _tokenProvider.GetAuthToken(_discoverServiceAdAppId).ConfigureAwait(false);
            return await ResolveCustomerScopeClientIdAsync(customerScopeClientId, token).ConfigureAwait(false);
        }

		/// <summary>
		/// Returns the value stored at construction, which the base reads before each request.
		/// </summary>
		protected override string GetDiscoveryServiceUri()
		{
			return _discoveryServiceUri;
		}

		/// <summary>
		/// A null return here is what disables caching in the base class.
		/// </summary>
		protected override ICacheProvider GetCacheProvider()
		{
			return _cacheProvider;
		}
	}
}
