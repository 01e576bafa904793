/*
 * Snapshot client that works against a caller-chosen environment. Each public call asks the
 * environment-aware discovery client for the snapshot application in that environment, gets a
 * delegated token for it and stores the application URL. It then runs the matching base request
 * with that token. Calls on one instance run one at a time, because each public method holds
 * _callGate from the lookup until its request completes. A call for one environment therefore
 * never sees another environment's address.
 */
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.SnapshotService.Client.Contracts;
using ALTEVO.SnapshotService.Client.Infrastructure;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Application = WELDAVIK.Discovery.Shared.Application;

namespace ALTEVO.SnapshotService.Client {

    public class SnapshotServiceClientBasic : SnapshotServiceClientBase, IServiceClient, ISnapshotServiceClientBasic {
        private readonly IDiscoveryServiceClientBasic _discoveryServiceClientBasic;
        private readonly IDelegateTokenProvider _delegateTokenProvider;
        /// <summary>
        /// Set by each GetAuthTokenAndInitialize call to the URL of the environment just looked up,
        /// and read by GetSnapshotServiceUri.
        /// </summary>
        private string _snapshotServiceUri;
        /// <summary>
        /// Initial and maximum count of one, so there is a single holder at a time. Other callers
        /// wait in WaitAsync, which is given no timeout or cancellation token.
        /// </summary>
        private readonly SemaphoreSlim _callGate = new SemaphoreSlim(1, 1);

        public SnapshotServiceClientBasic(
            IDiscoveryServiceClientBasic discoveryServiceClient,
            IDelegateTokenProvider delegateTokenProvider,
            IRestClient restClient)
            : base(restClient) {
            _discoveryServiceClientBasic = discoveryServiceClient;
            _delegateTokenProvider = delegateTokenProvider;
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<string>> UploadMobileClientDataAsync(
            string environmentId,
            DateTime snapshotDt,
            Stream zipFile,
            string scopeId,
            string clientId) {

            // Taken before the lookup, not only around the request, because the lookup itself
            // rewrites _snapshotServiceUri.
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                // Resolves to the base overload through its parameter types, which differ from
                // this method's own list.
                return await UploadMobileClientDataAsync(snapshotDt, zipFile, scopeId, clientId, token);
            } finally {
                // Released in finally, so an exception from discovery, the token provider or the
                // request cannot leave the gate held and block every later call.
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponse> CreateBackendDataSnapshotAsync(string environmentId, Models.CreateBackendSnapshotDto createBackendSnapshotDto) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                return await CreateBackendDataSnapshotAsync(createBackendSnapshotDto, token);
            } finally {
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetSnapshotsAsync(string environmentId, string tenantId) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                // The base. prefix is required here. The base method takes (tenantId, token), two
                // strings just like this method's (environmentId, tenantId), so an unqualified
                // call would bind to this method and recurse.
                return await base.GetSnapshotsAsync(tenantId, token);
            } finally {
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetCompletedSnapshotsAsync(string environmentId, string tenantId) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                return await base.GetCompletedSnapshotsAsync(tenantId, token);
            } finally {
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetSystemSnapshotsAsync(string environmentId, string tenantId, string scopeId) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                // The base. prefix is needed for the same reason: both methods take three strings,
                // so the plain name would pick this method.
                return await base.GetSystemSnapshotsAsync(tenantId, scopeId, token);
            } finally {
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<System.Collections.Generic.List<Models.SnapshotInfo>>> GetCompletedSystemSnapshotsAsync(string environmentId, string tenantId, string scopeId) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                return await base.GetCompletedSystemSnapshotsAsync(tenantId, scopeId, token);
            } finally {
                _callGate.Release();
            }
        }

        public async Task<WELDAVIK.Cloud.Extention.Client.RestClient.HttpResponseResult<Models.RestoreInfo>> GetRestoreInfoAsync(string environmentId, string tenantId, string metadataPath) {
            await _callGate.WaitAsync();
            try {
                string token = await GetAuthTokenAndInitialize(environmentId);

                // This signature is also all strings and matches the base one, so base. keeps the
                // call from recursing.
                return await base.GetRestoreInfoAsync(tenantId, metadataPath, token);
            } finally {
                _callGate.Release();
            }
        }

        /// <summary>
        /// Name passed to discovery together with environmentId.
        /// </summary>
        public string GetApplicationId() {
            return ALTEVOCloudApplicationNames.ALTEVOSnapshotService;
        }

        /// <summary>
        /// Appends /api to the most recently discovered URL.
        /// </summary>
        internal override string GetSnapshotServiceUri() {
            return _snapshotServiceUri + "/api";
        }

        /// <summary>
        /// Throws SnapshotServiceClientException if the environment has no such application or the
        /// token is null or empty. The URL is stored only after both checks pass, so on failure the
        /// previous environment's address remains.
        /// </summary>
        internal async Task<string> GetAuthTokenAndInitialize(string environmentId) {

            Application application = await _discoveryServiceClientBasic.GetApplicationAsync(environmentId, GetApplicationId());

            if(application == null) {
                throw new SnapshotServiceClientException("Failed to obtain application from discovery service.");
            }

            string token = await _delegateTokenProvider.GetAuthToken(application.ApplicationADId);

            if (string.IsNullOrEmpty(token)) {
                throw new SnapshotServiceClientException("Failed to obtain authorization token.");
            }

            // Shared by all calls on this instance; the public methods hold _callGate until the
            // request that uses it has completed.
            _snapshotServiceUri = application.URL;

            return token;
        }
    }
}
