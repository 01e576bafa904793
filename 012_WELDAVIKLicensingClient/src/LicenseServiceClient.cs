/*
 * Finds, on each call, where the licensing service lives and how to authenticate, then hands the
 * request to the base class. Every public method first awaits GetInitializeData, which looks up
 * the licensing application through discovery, fetches a delegated token for its AD id and stores
 * its URL in _licenseServiceUri. The base class reads that field back through GetLicenseServiceUri
 * to build request URLs, so the lookup has to finish before the base call. Branding upload and
 * download ask the service for a SAS URI and then move the bytes directly with an Azure
 * BlobClient.
 */
using System;
using ALTEVO.Cloud.Configuration.Shared;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Discovery.Shared;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using WELDAVIK.Licensing.Client.Exceptions;
using WELDAVIK.Licensing.Shared;
using WELDAVIK.Licensing.Shared.SyncData;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Azure.Storage.Blobs;


namespace WELDAVIK.Licensing.Client
{
    public class LicenseServiceClient : LicenseServiceClientBase, ILicenseServiceClient, IServiceClient
    {
        private readonly IDiscoveryServiceClient _discoveryServiceClient;
        private readonly IDelegateTokenProvider _delegateTokenProvider;
        private readonly ICacheProvider _cacheProvider;
        private string _licenseServiceUri;


        public LicenseServiceClient(IDiscoveryServiceClient discoveryServiceClient,
            IDelegateTokenProvider delegateTokenProvider, ICacheProvider cacheProvider, IRestClient restClient)
            : base(restClient)
        {
            _discoveryServiceClient = discoveryServiceClient ?? throw new ArgumentNullException(nameof(discoveryServiceClient));
            _delegateTokenProvider = delegateTokenProvider ?? throw new ArgumentNullException(nameof(delegateTokenProvider));
            // Unlike the other dependencies, a null cache provider is accepted; it turns caching
            // off in the base class.
            _cacheProvider = cacheProvider;
        }

        public async Task<IList<ClientResponse>> GetClientsAsync(string scopeId)
        {
            // The environment id from discovery fills the environment segment of the scopes and
            // clients routes.
            var (token, environmentId) = await GetInitializeData();
            return await GetClientsAsync(environmentId, scopeId, token);
        }

        public async Task<IList<ScopeResponse>> GetScopesAsync()
        {
            var (token, environmentId) = await GetInitializeData();
            return await GetScopesAsync(environmentId, token);
        }

        public async Task<AppSettingsSyncDataDTO> GetAppSettingsAsync()
        {
            var (token, _) = await GetInitializeData();
            return await GetAppSettingsAsync(token);
        }

        public async Task<LicensingResponse> GetDeviceLicenseAsync(DeviceLicenseRequest device)
        {
            var (token, _) = await GetInitializeData();
            return await GetDeviceLicenseAsync(device, token);
        }

        public async Task<LicensingResponse> GetLicenseAsync(string applicationId)
        {
            var (token, _) = await GetInitializeData();
            return await GetLicenseAsync(applicationId, token);
        }

        public async Task<LicensingResponse> UnregisterDeviceAsync(DeviceLicenseRequest device)
        {
            var (token, _) = await GetInitializeData();
            return await UnregisterDeviceAsync(device, token);
        }

        public async Task UploadBrandingAsync(string fileName, Stream fileStream)
        {
            var (token, _) = await GetInitializeData();
            string branding=   await GetUploadBrandingSasUriAsync(fileName, token);
            try
            {
                // A SAS URI carries its own authorization, so the BlobClient needs no token. Any
                // failure here, including a null or malformed URI, is rethrown as a plain
                // Exception, while discovery, token and SAS lookup failures above arrive as
                // LicenseServiceClientException.
                BlobClient blobClient = new BlobClient(new Uri(branding));
                await blobClient.UploadAsync(fileStream);
            }
            catch(Exception Ex)
            {
                throw new Exception("Execption while uploading file "+ fileName, Ex);
            }
        }

        public async Task<Stream> DownloadBrandingAsync(string fileName)
        {
            var (token, _) = await GetInitializeData();
            string branding = await GetDownloadBrandingSasUriAsync(fileName, token);
            // A null, empty or whitespace SAS URI makes the method return null instead of
            // throwing, so callers must check the result.
            if (!string.IsNullOrWhiteSpace(branding))
            {
                try
                {
                    BlobClient blobClient = new BlobClient(new Uri(branding));
                    var response = await blobClient.DownloadAsync();
                    // The returned content stream belongs to the caller, who has to dispose it.
                    return response.Value.Content;
                }
                catch (Exception Ex)
                {
                    throw new Exception("Execption while downloading file " + fileName, Ex);
                }
            }
            else
            {
                return null;
            }
           
        }
        public async Task DeleteBrandingAsync(string fileName)
        {
            var (token, _) = await GetInitializeData();
            await DeleteBrandingAsync(fileName, token);
        }

        public string GetApplicationId()
        {
            return ALTEVOCloudApplicationNames.ALTEVOLicensingAccessService;
        }

        protected override string GetLicenseServiceUri()
        {
            // The discovered URL gets an /api suffix: a URL of base becomes base/api, which the
            // base class route templates then extend.
            return _licenseServiceUri + "/api";
        }

        protected override ICacheProvider GetCacheProvider()
        {
            return _cacheProvider;
        }

        /// <summary>
        /// The steps run in order: discovery, then token, then URL. If the application is missing
        /// or the token is null or empty, a LicenseServiceClientException is thrown and
        /// _licenseServiceUri keeps its previous value.
        /// </summary>
        private async Task<(string token, string environmentId)> GetInitializeData()
        {
            var application = await _discoveryServiceClient.GetApplicationAsync(GetApplicationId());
            if (application == null)
            {
                throw new LicenseServiceClientException("Failed to obtain application from discovery service.");
            }

            var token = await _delegateTokenProvider.GetAuthToken(application.ApplicationADId);
            if (string.IsNullOrEmpty(token))
            {
                throw new LicenseServiceClientException("Failed to obtain authorization token.");
            }

            // Each call rewrites this shared field, so a request uses the URL from the most recent
            // lookup on this instance.
            _licenseServiceUri = application.URL;
            return (token, application.EnvironmentId);
        }
    }
}
