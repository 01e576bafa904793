/*
 * Snapshot client for callers that do not choose an environment. Each public call asks discovery
 * for the snapshot application, gets a delegated token for its AD id and stores its URL. It then
 * hands the token to the matching SnapshotServiceClientBase method, which builds the endpoint from
 * that stored URL. The URL is one field shared by all calls on the instance and is overwritten on
 * each call. This class keeps no token between calls, so the lookups repeat for every request.
 */
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.SnapshotService.Client.Contracts;
using ALTEVO.SnapshotService.Client.Infrastructure;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using System;
using System.IO;
using System.Threading.Tasks;
using Application = WELDAVIK.Discovery.Shared.Application;

namespace ALTEVO.SnapshotService.Client {

    public class SnapshotServiceClient : SnapshotServiceClientBase,  ISnapshotServiceClient, IServiceClient {
        private readonly IDiscoveryServiceClient _discoveryServiceClient;
        private readonly IDelegateTokenProvider _delegateTokenProvider;
        /// <summary>
        /// Null until GetAuthTokenAndInitialize first succeeds; afterwards it holds the last
        /// discovered URL, which GetSnapshotServiceUri reads.
        /// </summary>
        private string _snapshotServiceUri;

        public SnapshotServiceClient(
            IDiscoveryServiceClient discoveryServiceClient,
            IDelegateTokenProvider delegateTokenProvider,
            IRestClient restClient)
            : base(restClient) {
            _discoveryServiceClient = discoveryServiceClient;
            _delegateTokenProvider = delegateTokenProvider;
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<string>> UploadMobileClientDataAsync(
            DateTime snapshotDt,
            Stream zipFile,
            string scopeId,
            string clientId) {

            // Must come before the base call, because it sets _snapshotServiceUri, which the base
            // needs to build the request URL.
            string token = await GetAuthTokenAndInitialize();

            // Binds to the base overload that takes the token, because no member of this class has
            // this five-argument list.
            return await UploadMobileClientDataAsync(snapshotDt, zipFile, scopeId, clientId, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponse> CreateBackendDataSnapshotAsync(Models.CreateBackendSnapshotDto createBackendSnapshotDto) {
            string token = await GetAuthTokenAndInitialize();

            return await CreateBackendDataSnapshotAsync(createBackendSnapshotDto, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetSnapshotsAsync(string tenantId) {
            string token = await GetAuthTokenAndInitialize();

            return await GetSnapshotsAsync(tenantId, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetCompletedSnapshotsAsync(string tenantId) {
            string token = await GetAuthTokenAndInitialize();

            return await GetCompletedSnapshotsAsync(tenantId, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetSystemSnapshotsAsync(string tenantId, string scopeId) {
            string token = await GetAuthTokenAndInitialize();

            return await GetSystemSnapshotsAsync(tenantId, scopeId, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetCompletedSystemSnapshotsAsync(string tenantId, string scopeId) {
            string token = await GetAuthTokenAndInitialize();

            return await GetCompletedSystemSnapshotsAsync(tenantId, scopeId, token);
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<Models.RestoreInfo>> GetRestoreInfoAsync(string tenantId, string metadataPath) {
            string token = await GetAuthTokenAndInitialize();

            return await GetRestoreInfoAsync(tenantId, metadataPath, token);
        }

        /// <summary>
        /// Fixed name used as the discovery lookup key in GetAuthTokenAndInitialize.
        /// </summary>
        public string GetApplicationId() {
            return ALTEVOCloudApplicationNames.ALTEVOSnapshotService;
        }

        /// <summary>
        /// Appends /api to the discovered URL. Before any successful initialization the field is
        /// null, so the result is just /api.
        /// </summary>
        internal override string GetSnapshotServiceUri() {
            return _snapshotServiceUri + "/api";
        }

        /// <summary>
        /// Throws SnapshotServiceClientException if discovery returns no application or the token
        /// provider yields a null or empty token. The URL is stored only after both checks pass, so
        /// a failed call leaves the previous address in place.
        /// </summary>
        internal async Task<string> GetAuthTokenAndInitialize() {
            Application application = await _discoveryServiceClient.GetApplicationAsync(GetApplicationId());

            if(application == null) {
                throw new SnapshotServiceClientException("Failed to obtain application from discovery service.");
            }

            string token = await _delegateTokenProvider.GetAuthToken(application.ApplicationADId);

            if (string.IsNullOrEmpty(token)) {
                throw new SnapshotServiceClientException("Failed to obtain authorization token.");
            }

            _snapshotServiceUri = application.URL;

            return token;
        }
    }
}
