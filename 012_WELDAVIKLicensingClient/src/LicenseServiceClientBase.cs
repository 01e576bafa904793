/*
 * Turns licensing operations into REST calls against a base URI that subclasses supply. Public
 * overloads take the bearer token explicitly, pick a route template and pass it to CallGetRequest,
 * CallPostRequest or CallDeleteRequest. These build the full URL through CreateEndpointUri, call
 * the injected IRestClient and replace an unsuccessful response with a
 * LicenseServiceClientException wrapping an HttpResponseException. When a subclass returns a cache
 * provider, device and application license lookups go through it under keys built from a SHA-256
 * hash of the token, and unregistering a device drops the matching entry.
 */
using WELDAVIK.Cloud.Extention.Client.Cache;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.Helpers;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Licensing.Client.Exceptions;
using WELDAVIK.Licensing.Client.Helpers;
using WELDAVIK.Licensing.Shared;
using WELDAVIK.Licensing.Shared.SyncData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace WELDAVIK.Licensing.Client
{
    public abstract class LicenseServiceClientBase 
    {
        /// <summary>
        /// Routes are relative to the subclass base URI, and their placeholders are filled by
        /// string.Format. The device license route is shared with unregistering; only the HTTP
        /// verb, POST or DELETE, tells them apart.
        /// </summary>
        internal const string GetAppSettingsUriTemplate = "v1.0/appsettings";
        internal const string GetDeviceLicenseUriTemplate = "v1.0/devicelicenses";
        internal const string GetLicenseUriTemplate = "v1.0/applications/{0}/licenses";
        internal const string UnregisterDeviceUriTemplate = "v1.0/devicelicenses";
        /// <summary>
        /// For example, environment e1 and scope s1 give
        /// {base}/v1.0/environments/e1/scopes/s1/clients.
        /// </summary>
        internal const string ClientsUriTemplate = "v1.0/environments/{0}/scopes/{1}/clients";
        internal const string ScopesUriTemplate = "v1.0/environments/{0}/scopes";
        internal const string BrandingUriTemplate = "v1.0/branding/{0}/{1}";
        internal const string BrandingDeleteUriTemplate = "v1.0/branding/{0}";

        private readonly IRestClient _restClient;

        protected LicenseServiceClientBase(IRestClient restClient)
        {
            // This is not null-checked, so a null client fails only when the first request is
            // made.
            _restClient = restClient;
        }

        public async Task<IList<ClientResponse>> GetClientsAsync(string environmentId, string scopeId, string token)
        {
            return await CallGetRequest<IList<ClientResponse>>(ClientsUriTemplate, token, nameof(GetClientsAsync), environmentId, scopeId);
        }

        public async Task<IList<ScopeResponse>> GetScopesAsync(string environmentId, string token)
        {
            return await CallGetRequest<IList<ScopeResponse>>(ScopesUriTemplate, token, nameof(GetScopesAsync), environmentId);
        }

        public async Task<AppSettingsSyncDataDTO> GetAppSettingsAsync(string token)
        {
            return await CallGetRequest<AppSettingsSyncDataDTO>(GetAppSettingsUriTemplate, token, nameof(GetAppSettingsAsync));
        }

        public async Task<LicensingResponse> GetDeviceLicenseAsync(DeviceLicenseRequest device, string token)
        {
            // The local function lets the cached and uncached paths issue the same POST.
            async Task<DeviceLicenseResponse> CallService()
            {
                return await CallPostRequest<DeviceLicenseResponse>(GetDeviceLicenseUriTemplate, device, token, nameof(GetDeviceLicenseAsync));
            }

            // check for caching configuration
            ICacheProvider cacheProvider = GetCacheProvider();
            // Without a cache provider, every call reaches the service.
            if (cacheProvider != null)
            {
                // Keys are per token and device, e.g. H_app1_dev1 with H the token hash, so
                // callers with different tokens never share an entry. An empty token throws from
                // the hash before any request is sent.
                var cacheKey = GetCacheKey(token, device);
                return await cacheProvider.GetItem(cacheKey, async () =>
                {
                    var response = await CallService();
                    // The factory hands the cache the response plus a flag that is true only for a
                    // non-null response whose status is Valid; the provider decides what to do
                    // with that flag.
                    return new ValueFactoryResult<DeviceLicenseResponse>(response, response != null && response.StatusCode == LicenseStatus.Valid);
                });
            }

            return await CallService();
        }

        public async Task<LicensingResponse> GetLicenseAsync(string applicationId, string token)
        {
            async Task<ServiceLicenseResponse> CallService()
            {
                return await CallGetRequest<ServiceLicenseResponse>(GetLicenseUriTemplate, token, nameof(GetLicenseAsync), applicationId);
            }

            // check for caching configuration
            ICacheProvider cacheProvider = GetCacheProvider();
            if (cacheProvider != null)
            {
                // Application keys have one id segment, e.g. H_app1, whereas device keys have two.
                var cacheKey = GetCacheKey(token, applicationId);
                return await cacheProvider.GetItem(cacheKey, async () =>
                {
                    var response = await CallService();
                    return new ValueFactoryResult<ServiceLicenseResponse>(response, response != null && response.StatusCode == LicenseStatus.Valid);
                });
            }

            return await CallService();
        }

        public async Task<LicensingResponse> UnregisterDeviceAsync(DeviceLicenseRequest device, string token)
        {
            // remove any cached data for requested device
            ICacheProvider cacheProvider = GetCacheProvider();
            if (cacheProvider != null)
            {
                var cacheKey = GetCacheKey(token, device);
                // The entry is removed before the DELETE is sent, so even if the request fails,
                // the next device license lookup goes to the service.
                cacheProvider.Remove(cacheKey);
            }

            // The device request is sent as a JSON body on the DELETE.
            return await CallDeleteRequest<LicensingResponse>(UnregisterDeviceUriTemplate, device, token, nameof(UnregisterDeviceAsync));
        }

        public async Task<string> GetUploadBrandingSasUriAsync(string fileName , string token)
        {
            // The array becomes uriParams as it is, filling the template to
            // v1.0/branding/upload/{fileName}; the response body is read as the SAS URI string.
            return await CallGetRequest<string>(BrandingUriTemplate,token,nameof(GetUploadBrandingSasUriAsync),new object[] { "upload",fileName });
        }

        public async Task<string> GetDownloadBrandingSasUriAsync(string fileName, string token)
        {
            return await CallGetRequest<string>(BrandingUriTemplate, token, nameof(GetDownloadBrandingSasUriAsync), new object[] { "download", fileName});
        }

        public async Task<string> DeleteBrandingAsync(string fileName, string token)
        {
            // The URL is filled here rather than in CreateEndpointUri, and the file name also goes
            // in the body as a JSON string.
            string url = string.Format(BrandingDeleteUriTemplate, fileName);
            return await CallDeleteRequest<string>(url, fileName, token, nameof(DeleteBrandingAsync));
        }

        protected abstract string GetLicenseServiceUri();

        protected abstract ICacheProvider GetCacheProvider();

        /// <summary>
        /// Serialization errors become LicenseServiceClientException before any network call; on
        /// success the deserialized value is returned.
        /// </summary>
        private async Task<T> CallPostRequest<T>(string uriTemplate, object requestContent, string token, string methodName)
        {
            var url = CreateEndpointUri(uriTemplate);
            string body;
            try
            {
                body = JsonConvert.SerializeObject(requestContent);
            }
            catch (Exception e)
            {
                throw new LicenseServiceClientException("Failed to serialize HttpPostAsync body content.", e);
            }

            HttpResponseResult<T> response = await _restClient.HttpPostAsync<T>(url, body, token);
            if (!response.IsSuccess)
            {
                // ThrowException always throws, so the value below is read only for successful
                // responses.
                ThrowException(response, methodName);
            }

            return response.Value;
        }

        private async Task<T> CallDeleteRequest<T>(string uriTemplate, object requestContent, string token, string methodName)
        {
            var url = CreateEndpointUri(uriTemplate);
            string body;
            try
            {
                body = JsonConvert.SerializeObject(requestContent);
            }
            catch (Exception e)
            {
                throw new LicenseServiceClientException("Failed to serialize HttpDeleteAsync body content.", e);
            }

            HttpResponseResult<T> response = await _restClient.HttpDeleteAsync<T>(url, body, token);
            if (!response.IsSuccess)
            {
                ThrowException(response, methodName);
            }

            return response.Value;
        }

        private async Task<T> CallGetRequest<T>(string uriTemplate, string token, string methodName, params object[] uriParams)
        {
            // With no uriParams, as for app settings, the template is used unchanged.
            string url = CreateEndpointUri(uriTemplate, uriParams);
            HttpResponseResult<T> response = await _restClient.HttpGetAsync<T>(url, token);
            if (!response.IsSuccess)
            {
                ThrowException(response, methodName);
            }

            return response.Value;
        }

        /// <summary>
        /// Unlike the other helpers, this one does not pass the token to the rest client but builds
        /// an Authorization header itself.
        /// </summary>
        private async Task<Stream> CallGetStreamRequest( string uriTemplate, string token, string methodName, params object[] uriParams)
        {
            string url = CreateEndpointUri(uriTemplate, uriParams);

            var headers = new HttpHeaders();
            // AuthenticationHeaderValue renders as Bearer followed by a space and the token.
            var encodedToken = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token).ToString();
            headers.Add(new KeyValuePair<string, string>("Authorization", encodedToken)) ;

            HttpResponseResult<Stream> response = await _restClient.HttpGetStreamAsync(url, headers);
            if (!response.IsSuccess)
            {
                ThrowException(response, methodName);
            }

            return response.Value;
        }

        private string CreateEndpointUri(string uriTemplate, params object[] uriParams)
        {
            string baseUri = GetLicenseServiceUri();
            // A null or empty base URI fails here, before any request is built.
            if (string.IsNullOrEmpty(baseUri))
            {
                throw new LicenseServiceClientException("License service URI is not set.");
            }

            // For example, base/api and template v1.0/environments/{0}/scopes with e1 give
            // base/api/v1.0/environments/e1/scopes.
            return $"{baseUri}/{string.Format(uriTemplate, uriParams)}";
        }

        private string GetCacheKey(string token, DeviceLicenseRequest device)
        {
            // Hashing keeps the raw token out of the key while still separating entries per token.
            return $"{CryptoHelper.CalculateSha256Hash(token)}_{device.ApplicationId}_{device.DeviceId}";
        }

        private string GetCacheKey(string token, string applicationId)
        {
            return $"{CryptoHelper.CalculateSha256Hash(token)}_{applicationId}";
        }

        private void ThrowException(HttpResponse response, string methodName)
        {
            // methodName comes from nameof at each call site, so the message names the public
            // operation that failed.
            throw new LicenseServiceClientException($"LicenseServiceClient method {methodName} has failed.", new HttpResponseException(response));
        }
    }
}
