/*
 * Builds the snapshot service's REST calls once a token is available. Each public method formats a
 * relative path, joins it to the address a subclass returns from GetSnapshotServiceUri, and sends
 * it through the injected IRestClient with the token. The four listing calls are single GETs, and
 * backend snapshot and restore info are JSON POSTs. Mobile upload takes two steps: a GET for a SAS
 * URI, then a PUT of the zip stream straight to that URI. Subclasses decide where the address and
 * token come from.
 */
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using ALTEVO.SnapshotService.Client.Models;
using Newtonsoft.Json;
using ALTEVO.SnapshotService.Client.Infrastructure;

namespace ALTEVO.SnapshotService.Client {

    public abstract class SnapshotServiceClientBase {
        private const string MobileClientLocalDbNameTemplate = "mobileClientData-snapshot-{0:yyyyMMdd-HHmmss}.zip";

        private const string GetUploadUriTemplate = "v1.0/files/{0}/{1}/{2:o}/{3}/url";
        private const string CreateBackendDataSnapshotTempalte = "v1.0/snapshots/backend";

        private const string GetSnapshotsTemplate = "v1.0/snapshots/{0}";
        private const string GetCompletedSnapshotsTemplate = "v1.0/snapshots/completed/{0}";
        private const string GetSystemSnapshotsTemplate = "v1.0/snapshots/{0}/{1}";
        private const string GetCompletedSystemSnapshotsTemplate = "v1.0/snapshots/completed/{0}/{1}";

        private const string GetRestoreInfoTemplate = "v1.0/snapshots/{0}/restoreInfo";

        private const string ZipFileContentType = "application/zip";

        private readonly IRestClient _restClient;

        /// <summary>
        /// Subclasses return their base address including /api; CreateEndpointUri throws if the
        /// value is null or empty.
        /// </summary>
        internal abstract string GetSnapshotServiceUri();

        internal SnapshotServiceClientBase(IRestClient restClient) {
            _restClient = restClient;
        }

        public async Task<HttpResponseResult<string>> UploadMobileClientDataAsync(DateTime snapshotDt, Stream zipFile, string scopeId, string clientId, string token) {

            // The snapshot time appears twice in the request: to the second in the file name, and
            // in full round-trip (o) form as the third path segment.
            string fileName = string.Format(MobileClientLocalDbNameTemplate, snapshotDt);
            // The file name is sent as Base64 of its UTF-8 bytes rather than as plain text.
            string fileNameEncoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(fileName));

            string sasUriEndpoint = CreateEndpointUri(string.Format(GetUploadUriTemplate, scopeId, clientId, snapshotDt, fileNameEncoded));
     
            // Retrieve SAS Uri from server
            HttpResponseResult<string> sasUriResponse = await _restClient.HttpGetAsync<string>(sasUriEndpoint, token);

            // A missing or failed SAS lookup is returned unchanged, so the caller sees the
            // server's response and no upload is attempted.
            if(sasUriResponse == null || !sasUriResponse.IsSuccess) {
                return sasUriResponse;
            }

            // Upload mobile client data file to Azure blob storage
            HttpResponse fileUploadResponse = await _restClient.HttpPutAzureBlobStorageStreamAsync(sasUriResponse.Value, zipFile, ZipFileContentType);

            // A null upload response makes this method return null rather than a result object, so
            // callers must check for null as well as IsSuccess.
            if(fileUploadResponse == null) {
                return null;
            }

            // Return error if file upload fails
            if (!fileUploadResponse.IsSuccess) {
                // Repackages the upload failure in the method's result type, copying URL, error
                // text, success flag and headers, plus the server error message set through the
                // initializer.
                return new HttpResponseResult<string>(fileUploadResponse.Url, fileUploadResponse.ErrorMessage, fileUploadResponse.IsSuccess, fileUploadResponse.Headers) {
                    ServerErrorMessage = fileUploadResponse.ServerErrorMessage
                };
            }

            // Extract path from Sas Uri
            sasUriResponse.Value = ExtractSasUriPath(sasUriResponse.Value);

            // On success, Value holds the blob path without its container rather than the SAS URI
            // the server returned.
            return sasUriResponse;
        }

        public async Task<HttpResponse> CreateBackendDataSnapshotAsync(Models.CreateBackendSnapshotDto createBackendSnapshotDto, string token) {
            string backendEndpoint = CreateEndpointUri(CreateBackendDataSnapshotTempalte);

            // Serializes the DTO with Newtonsoft defaults and hands back the POST response typed
            // as HttpResponse.
            return await _restClient.HttpPostAsync<object>(backendEndpoint, JsonConvert.SerializeObject(createBackendSnapshotDto), token);
        }

        public async Task<HttpResponseResult<List<SnapshotInfo>>> GetSnapshotsAsync(string tenantId, string token) {
            string endpoint = CreateEndpointUri(string.Format(GetSnapshotsTemplate, tenantId));

            return await _restClient.HttpGetAsync<List<SnapshotInfo>>(endpoint, token);
        }

        public async Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSnapshotsAsync(string tenantId, string token) {
            string endpoint = CreateEndpointUri(string.Format(GetCompletedSnapshotsTemplate, tenantId));

            return await _restClient.HttpGetAsync<List<SnapshotInfo>>(endpoint, token);
        }

        public async Task<HttpResponseResult<List<SnapshotInfo>>> GetSystemSnapshotsAsync(string tenantId, string scopeId, string token) {
            string endpoint = CreateEndpointUri(string.Format(GetSystemSnapshotsTemplate, tenantId, scopeId));

            return await _restClient.HttpGetAsync<List<SnapshotInfo>>(endpoint, token);
        }

        public async Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSystemSnapshotsAsync(string tenantId, string scopeId, string token) {
            string endpoint = CreateEndpointUri(string.Format(GetCompletedSystemSnapshotsTemplate, tenantId, scopeId));

            return await _restClient.HttpGetAsync<List<SnapshotInfo>>(endpoint, token);
        }

        public async Task<HttpResponseResult<RestoreInfo>> GetRestoreInfoAsync(string tenantId, string metadataPath, string token) {
            string endpoint = CreateEndpointUri(string.Format(GetRestoreInfoTemplate, tenantId));

            // The metadata path goes in the JSON body of a POST, while the tenant id goes into the
            // URL path.
            string content = JsonConvert.SerializeObject(new RestoreInfoDto(metadataPath));

            return await _restClient.HttpPostAsync<RestoreInfo>(endpoint, content, token);
        }

        /// <summary>
        /// Splits the URI path on slashes, drops empty pieces, removes the first segment and
        /// rejoins the rest, so /container/dir/file.zip becomes dir/file.zip. The query string that
        /// carries the SAS is not part of Path, so it is discarded. A URI with no path segments
        /// makes RemoveAt throw.
        /// </summary>
        private string ExtractSasUriPath(string sasUri) {
            UriBuilder sasUriBuilder = new UriBuilder(new Uri(sasUri));

            List<string> pathList = sasUriBuilder.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            pathList.RemoveAt(0);

            return string.Join("/", pathList);
        }

        /// <summary>
        /// Joins the base and relative part with one slash, for example X/api and v1.0/snapshots/t1
        /// give X/api/v1.0/snapshots/t1.
        /// </summary>
        private string CreateEndpointUri(string endpointPart) {
            string snapshotServiceUri = GetSnapshotServiceUri();

            if (string.IsNullOrEmpty(snapshotServiceUri)) {
                throw new SnapshotServiceClientException("Snapshot service URI is not set.");
            }

            return $"{snapshotServiceUri}/{endpointPart}";
        }
    }
}
