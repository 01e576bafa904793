/*
 * Sends the discovery service's REST calls and can put a cache in front of the lookups. Subclasses
 * supply the service URI and the cache provider through the two abstract getters. Every request
 * builds its URL with CreateEndpointUri and sends it with the given token through the IRestClient.
 * An unsuccessful response becomes a DiscoveryServiceClientException that wraps an
 * HttpResponseException. Single-item lookups go through CallCacheLogic, which skips caching when
 * the provider is null, and the batch application lookup handles the cache by hand. Environment
 * and all-application listings are never cached.
 */
using WELDAVIK.Cloud.Extention.Client.Cache;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.Helpers;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Discovery.Client.Exceptions;
using WELDAVIK.Discovery.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WELDAVIK.Discovery.Client
{
    public abstract class DiscoveryServiceClientBase
    {
        /// <summary>
        /// Relative paths that CreateEndpointUri joins to the service URI. Placeholders are filled
        /// with string.Format, so for environment "e1" and application "a2", GetApplicationTemplate
        /// becomes application/e1/a2.
        /// </summary>
        internal const string GetEnvironmentsTemplate = @"environments";
        internal const string GetAllApplicationsTemplate = @"applications/{0}";
        internal const string GetApplicationsTemplate = @"applications/{0}";
        internal const string GetApplicationTemplate = @"application/{0}/{1}";
        internal const string ResolveCustomerTemplate = @"tenant/{0}";
        internal const string ResolveCustomerByUserTemplate = @"tenantForUser";
        internal const string ResolveCustomerScopeClientIdTemplate = @"customerClients/{0}";
        internal const string ResolveCustomerClientTemplate = @"customerClients/{0}/{1}/{2}";

        private readonly IRestClient _restClient;

        protected DiscoveryServiceClientBase(IRestClient restClient)
        {
            _restClient = restClient;
        }

        /// <summary>
        /// Read on every request rather than stored here, so when a subclass returns a changed
        /// value, later calls use it.
        /// </summary>
        protected abstract string GetDiscoveryServiceUri();

        /// <summary>
        /// May return null, which every caching path treats as caching turned off.
        /// </summary>
        protected abstract ICacheProvider GetCacheProvider();

        /// <summary>
        /// No cache lookup here. Each call sends a GET to environments and returns the deserialized
        /// list, or throws when the response reports failure.
        /// </summary>
        public async Task<ICollection<Discovery.Shared.Environment>> GetEnvironmentsAsync(string token)
        {
            string endpointUri = CreateEndpointUri(GetEnvironmentsTemplate);

            var applications = await _restClient.HttpGetAsync<List<Discovery.Shared.Environment>>(endpointUri, token).ConfigureAwait(false);

            if (!applications.IsSuccess)
            {
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(GetEnvironmentsAsync)} has failed.", new HttpResponseException(applications));
            }

            return applications.Value;
        }

        /// <summary>
        /// Always asks the service for the environment's whole list. The results are not written to
        /// the cache that the single and batch application lookups use.
        /// </summary>
        public async Task<ICollection<Discovery.Shared.Application>> GetAllApplicationsAsync(string environmentId, string token)
        {
            string endpointUri = CreateEndpointUri(string.Format(GetAllApplicationsTemplate, environmentId));

            var applications = await _restClient.HttpGetAsync<List<Discovery.Shared.Application>>(endpointUri, token).ConfigureAwait(false);

            if (!applications.IsSuccess)
            {
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(GetAllApplicationsAsync)} has failed.", new HttpResponseException(applications));
            }

            return applications.Value;
        }

        public async Task<ICollection<Discovery.Shared.Application>> GetApplicationsAsync(string environmentId, ICollection<string> applicationsIds, string token)
        {
            // With a cache provider, the cache is tried first. The service is used only if every
            // requested id can be served from the cache, and partial hits are discarded.
            var cacheProvider = GetCacheProvider();
            if (cacheProvider != null)
            {
                bool allCached = true;
                ICollection<Discovery.Shared.Application> applications = new List<Discovery.Shared.Application>();
                // applicationsIds is enumerated here, so it must be non-null when a provider is
                // set. An empty collection leaves allCached true and returns an empty list without
                // any request.
                foreach (var appId in applicationsIds)
                {
                    var cacheKey = GetApplicationCacheKey(environmentId, appId);
                    // The factory runs only when the provider asks it for a value. It clears
                    // allCached and returns a null value with false, so the loop stops at the
                    // first id the provider can't supply on its own. Example: for ids a, b and c
                    // with only a supplied, the miss at b sends a request to the service for all
                    // three.
                    var app = await cacheProvider.GetItem(cacheKey, () =>
                    {
                        allCached = false;
                        return Task.FromResult(new ValueFactoryResult<Discovery.Shared.Application>(null, false));
                    }).ConfigureAwait(false);
                    if (!allCached)
                        break;
                    applications.Add(app);
                }
                if (allCached)
                    return applications;
            }

            // The batch request posts the ids as a JSON array body to
            // applications/{environmentId}. For ids a and b the body is ["a","b"].
            string endpointUri = CreateEndpointUri(string.Format(GetAllApplicationsTemplate, environmentId));
            var appIds = JsonConvert.SerializeObject(applicationsIds);
            var response = await _restClient.HttpPostAsync<List<Discovery.Shared.Application>>(endpointUri, appIds, token).ConfigureAwait(false);
            if (!response.IsSuccess)
            {
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(GetApplicationsAsync)} has failed.", new HttpResponseException(response));
            }
            if (cacheProvider != null)
            {
                // Keys come from each returned application's ApplicationId, not from the requested
                // ids, paired with the environment id.
                foreach (var application in response.Value)
                {
                    var cacheKey = GetApplicationCacheKey(environmentId, application.ApplicationId);
                    // Removing the key first leaves GetItem no existing entry to return. The fresh
                    // application from this response therefore reaches the provider through the
                    // factory, with true.
                    cacheProvider.Remove(cacheKey);
                    await cacheProvider.GetItem(cacheKey, () =>
                    {
                        return Task.FromResult(new ValueFactoryResult<Discovery.Shared.Application>(application, true));
                    }).ConfigureAwait(false);
                }
            }

            return response.Value;
        }

        public async Task<Discovery.Shared.Application> GetApplicationAsync(string environmentId, string applicationId, string token)
        {
            // Key format matches the batch lookup, e.g. e1_a2 for environment e1 and application
            // a2.
            var cacheKey = GetApplicationCacheKey(environmentId, applicationId);
            // On a cache miss the factory does the GET. A failed response throws inside the
            // factory, before any ValueFactoryResult is built.
            var res = await CallCacheLogic(cacheKey, async () =>
            {
                string endpointUri = CreateEndpointUri(string.Format(GetApplicationTemplate, environmentId, applicationId));
                var applications = await _restClient.HttpGetAsync<Discovery.Shared.Application>(endpointUri, token).ConfigureAwait(false);
                if (!applications.IsSuccess)
                {
                    throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(GetApplicationAsync)} has failed.", new HttpResponseException(applications));
                }
                return applications.Value;
            }).ConfigureAwait(false);

            return res;
        }

        public async Task<TenantCustomer> ResolveCustomerAsync(string tenantId, string token)
        {
            // The tenant id must parse as a Guid, checked before any cache or network access. For
            // example, "tenant-1" throws here, while a valid Guid string passes on unchanged and
            // also becomes the cache key.
            if (string.IsNullOrWhiteSpace(tenantId) || !Guid.TryParse(tenantId, out var tenantIdGuid))
            {
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerAsync)} has failed. Parameter 'tenantId' must be provided and should be in a format of Guid!");
            }

            var cacheKey = GetTenantCacheKey(tenantId);
            // Here the factory returns the whole REST response, not its value. The cache therefore
            // holds the response object keyed by the raw tenant id, and .Value is read from it
            // afterwards.
            var customer = await CallCacheLogic(cacheKey, async () =>
            {
                var endpointUri = CreateEndpointUri(string.Format(ResolveCustomerTemplate, tenantId));
                var response = await _restClient.HttpGetAsync<TenantCustomer>(endpointUri, token).ConfigureAwait(false);

                if (!response.IsSuccess)
                {
                    throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerAsync)} has failed.", new HttpResponseException(response));
                }
                return response;
            }).ConfigureAwait(false);
            return customer.Value;
        }

        public async Task<TenantCustomer> ResolveCustomerForUserAsync(string userName, string token)
        {
            // userName only forms the cache key. The request itself is a GET to tenantForUser that
            // carries nothing but the token.
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerForUserAsync)} has failed. Cache key is not provided");
            }
            var cacheKey = GetUserNameCacheKey(userName);
            var customer = await CallCacheLogic(cacheKey, async () =>
            {
                var endpointUri = CreateEndpointUri(ResolveCustomerByUserTemplate);
                var response = await _restClient.HttpGetAsync<TenantCustomer>(endpointUri, token).ConfigureAwait(false);
                if (!response.IsSuccess)
                {
                    throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerForUserAsync)} has failed.", new HttpResponseException(response));
                }
                return response;
            }).ConfigureAwait(false);
            return customer.Value;
        }

        public async Task<string> ResolveCustomerClientIdAsync(string customerId, string scopeId, string clientId, string token)
        {
            // All three parts are checked before the lookup: customerId must be a Guid, and
            // scopeId and clientId must be non-blank.
            if (string.IsNullOrWhiteSpace(customerId) || !Guid.TryParse(customerId, out var customerIdGuid))
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerClientIdAsync)} has failed. Parameter 'customerId' must be provided and should be in a format of Guid!");
            if (string.IsNullOrWhiteSpace(scopeId))
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerClientIdAsync)} has failed. Parameter 'scopeId' must be provided and should not be empty!");
            if (string.IsNullOrWhiteSpace(clientId))
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerClientIdAsync)} has failed. Parameter 'clientId' must be provided and should not be empty!");

            // The key joins the three parts with underscores, e.g. c_s_k for customer c, scope s
            // and client k. The same parts fill customerClients/{0}/{1}/{2} in the same order.
            var cacheKey = GetCustomerClientCacheKey(customerId, scopeId, clientId);
            var customer = await CallCacheLogic(cacheKey, async () =>
            {
                var endpointUri = CreateEndpointUri(string.Format(ResolveCustomerClientTemplate, customerId, scopeId, clientId));
                var response = await _restClient.HttpGetAsync<string>(endpointUri, token).ConfigureAwait(false);
                if (!response.IsSuccess)
                {
                    throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerClientIdAsync)} has failed.", new HttpResponseException(response));
                }
                return response;
            }).ConfigureAwait(false);
            return customer.Value;
        }

        public async Task<CustomerClient> ResolveCustomerScopeClientIdAsync(string customerScopeClientId, string token)
        {
            // Same Guid check as the tenant lookup. The raw id string is both the cache key and
            // the single path segment after customerClients.
            if (string.IsNullOrWhiteSpace(customerScopeClientId) || !Guid.TryParse(customerScopeClientId, out var customerScopeClientIdGuid))
                throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerScopeClientIdAsync)} has failed. Parameter 'customerScopeClientId' must be provided and should be in a format of Guid!");

            var cacheKey = GetCustomerScopeClientCacheKey(customerScopeClientId);
            var customer = await CallCacheLogic(cacheKey, async () =>
            {
                var endpointUri = CreateEndpointUri(string.Format(ResolveCustomerScopeClientIdTemplate, customerScopeClientId));
                var response = await _restClient.HttpGetAsync<CustomerClient>(endpointUri, token).ConfigureAwait(false);
                if (!response.IsSuccess)
                {
                    throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClient)} method {nameof(ResolveCustomerScopeClientIdAsync)} has failed.", new HttpResponseException(response));
                }
                return response;
            }).ConfigureAwait(false);
            return customer.Value;
        }

        /// <summary>
        /// Throws when the subclass returns a null or empty URI, so a missing base address surfaces
        /// at the first request rather than at construction. Otherwise it joins the parts with one
        /// slash: base B and part environments give B/environments.
        /// </summary>
        protected string CreateEndpointUri(string endpointPart)
        {
            var discoveryServiceUri = GetDiscoveryServiceUri();
            if (string.IsNullOrEmpty(discoveryServiceUri)) { throw new DiscoveryServiceClientException("Discovery service URI is not set."); }

            return $"{discoveryServiceUri}/{endpointPart}";
        }

        /// <summary>
        /// Cache keys are plain strings in one provider. Application keys are
        /// environmentId_applicationId and customer client keys are customerId_scopeId_clientId.
        /// Tenant, user and scope client keys are the raw input.
        /// </summary>
        private string GetApplicationCacheKey(string environmentId, string applicationId)
        {
            return $"{environmentId}_{applicationId}";
        }

        public string GetTenantCacheKey(string tenantId)
        {
            return tenantId;
        }

        public string GetUserNameCacheKey(string userName)
        {
            return userName;
        }

        private string GetCustomerClientCacheKey(string customerId, string scopeId, string clientId)
        {
            return $"{customerId}_{scopeId}_{clientId}";
        }

        private string GetCustomerScopeClientCacheKey(string customerScopeClientId)
        {
            return customerScopeClientId;
        }

        /// <summary>
        /// Wraps a fetch in the cache when a provider exists, passing true along with the fetched
        /// value. Without a provider, the fetch runs directly on every call.
        /// </summary>
        private async Task<T> CallCacheLogic<T>(string key, Func<Task<T>> fnc)
        {
            var cacheProvider = GetCacheProvider();
            if (cacheProvider != null)
            {
                return await cacheProvider.GetItem(key, async () =>
                {
                    return new ValueFactoryResult<T>(await fnc(), true);
                }).ConfigureAwait(false);
            }

            return await fnc().ConfigureAwait(false);
        }
    }
}
