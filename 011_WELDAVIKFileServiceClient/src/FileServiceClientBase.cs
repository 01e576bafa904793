using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using WELDAVIK.Cloud.Configuration.Shared.Helpers;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.Models;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Cloud.FileService.Shared.Dto;
using WELDAVIK.FileService.Client.Extensions;
using WELDAVIK.FileService.Client.Services;
using Newtonsoft.Json;

namespace WELDAVIK.FileService.Client
{
    /// <summary>
    /// Represents base class for all file service clients (<see cref="FileServiceClient" />, <see cref="FileServiceClientSingleton" />)
    /// containing methods via the file service.
    /// </summary>
    /// <seealso cref="IFileServiceClient" />
    public abstract class FileServiceClientBase
    {
        // azure properties
        internal const string ContainerSasUriTemplate = "v2.0/containers/sasUri?TenantID={0}&ScopeID={1}&ClientID={2}&ExpirationDT={3}";
        /// <summary>
        /// The same endpoint as the tenant template, keyed by CustomerID. The expiry goes in
        /// already URL encoded.
        /// </summary>
        internal const string ContainerSasUriByCustomerTemplate = "v2.0/containers/sasUri?CustomerID={0}&ScopeID={1}&ClientID={2}&ExpirationDT={3}";

        // azure properties with containers list rights
        internal const string ContainerListSasUriTemplate = "v2.0/containers/listSasUri?TenantID={0}&ScopeID={1}&ClientID={2}&ExpirationDT={3}";
        /// <summary>
        /// The list-rights endpoint, keyed by customer.
        /// </summary>
        internal const string ContainerListSasUriByCustomerTemplate = "v2.0/containers/listSasUri?CustomerID={0}&ScopeID={1}&ClientID={2}&ExpirationDT={3}";

        /// <summary>
        /// {0} is the Base64 encoded path and {1} is the lifetime in minutes.
        /// </summary>
        internal const string DownloadFileUriWithDurationTemplate = "v2.0/files/{0}/downloadUri/{1}";
        /// <summary>
        /// Returns a URL that is then fetched directly to download the file.
        /// </summary>
        internal const string DownloadFileUriTemplate = "v2.0/files/{0}/downloadUri";
        /// <summary>
        /// Returns a URL that the stream is PUT to.
        /// </summary>
        internal const string UploadFileUriTemplate = "v2.0/files/{0}/uploadUri";
        internal const string DeleteFileTemplate = "v2.0/files/{0}";
        internal const string UpdateMetadataTemplate = "v2.0/files/{0}/metadata";
        /// <summary>
        /// The same path as UpdateMetadataTemplate; the HTTP verb tells them apart (GET here, POST
        /// for updates).
        /// </summary>
        internal const string AllMetadataTemplate = "v2.0/files/{0}/metadata";
        /// <summary>
        /// {1} is the raw metadata key.
        /// </summary>
        internal const string MetadataTemplate = "v2.0/files/{0}/metadata/{1}";
        internal const string FilePropertiesTemplate = "v2.0/files/{0}/properties";
        /// <summary>
        /// No path placeholder, because the paths travel in the POST body as JSON.
        /// </summary>
        internal const string FileHashesTemplate = "v2.0/files/hashes";
        internal const string ValidateHashesTemplate = "v2.0/files/validateHashes";

        /// <summary>
        /// Used for every request, including the second-stage GET or PUT against the returned
        /// storage URL.
        /// </summary>
        private readonly IRestClient _restClient;

        /// <summary>
        /// Gets the file service URI.
        /// </summary>
        /// <returns></returns>
        protected abstract string GetFileServiceUri();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileServiceClientBase" /> class.
        /// </summary>
        /// <param name="restClient">The rest client.</param>
        internal FileServiceClientBase(IRestClient restClient)
        {
            // Not checked for null. Callers such as the singleton pass a default instance when
            // none is given.
            _restClient = restClient;

            // The default batch size. It is internal so that tests in the assembly can lower it. A
            // value of 0 or less would break the batching in ChunkBy.
            HashesMaxCount = 50;
        }

        /// <summary>
        /// Max input count for <see cref="GetFileHashesAsync"/>.
        /// If input count is higher, the requests are splitted.
        /// </summary>
        /// <value>
        /// The maximum input count.
        /// </value>
        internal int HashesMaxCount { get; set; }

        /// <summary>
        /// Download file to <see cref="MemoryStream" /> with provided <paramref name="token" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>Stream of downloaded file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<Stream> DownloadFileAsync(string stgPathFileName, string token, FileServiceParameters parameters)
        {
            // The path is Base64 encoded so that its '/' separators fit into a single URL segment.
            return await DownloadFileAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), token, DownloadFileUriTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Download file to <see cref="MemoryStream" /> with provided <paramref name="token" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <returns>Stream of downloaded file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task<Stream> DownloadFileAsyncInt(string stgPathFileName, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            // Stage 1 asks the service for a download URL; the token and headers are sent only
            // here.
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            // The response body is read as a string holding the storage URL.
            var response = await _restClient.HttpGetAsync<string>(serviceUri, token, httpHeaders);
            // Stage 1 failures call ThrowException with the file check on, so a 403 becomes
            // FileNotExistsException.
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(DownloadFileAsync));
            }

            // Stage 2 fetches the storage URL with no token or headers; access comes from the URL
            // itself.
            var downloadResponse = await _restClient.HttpGetStreamAsync(response.Value);
            if (!downloadResponse.IsSuccess)
            {
                ThrowException(downloadResponse, nameof(DownloadFileAsync));
            }

            // The caller owns the returned stream and must dispose it.
            return downloadResponse.Value;
        }

        /// <summary>
        /// Upload <paramref name="file" /> to <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="file">File to upload.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task UploadFileAsync(string stgPathFileName, Stream file, string token, FileServiceParameters parameters)
        {
            // The MIME type comes from the plain path, because an encoded name has lost its
            // extension.
            await UploadFileAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), file, token, UploadFileUriTemplate, RequestHelper.GetMimeType(stgPathFileName), RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Upload <paramref name="file" /> to <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="file">File to upload.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI template.</param>
        /// <param name="mimeType">The MIME type.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task UploadFileAsyncInt(string stgPathFileName, Stream file, string token, string requestUriTemplate, string mimeType, HttpHeaders httpHeaders = null)
        {
            // Stage 1 asks the service for an upload URL.
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            var response = await _restClient.HttpGetAsync<string>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                // Upload passes false, so a 403 is reported as a general
                // FileServiceClientException and not as a missing file.
                ThrowException(response, nameof(UploadFileAsync), false);
            }

            // Stage 2 PUTs the stream straight to the storage URL with the MIME type; no token is
            // sent.
            var uploadResponse = await _restClient.HttpPutAzureBlobStorageStreamAsync(response.Value, file, mimeType);
            if (!uploadResponse.IsSuccess)
            {
                ThrowException(uploadResponse, nameof(UploadFileAsync), false);
            }
        }

        /// <summary>
        /// Delete file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task DeleteFileAsync(string stgPathFileName, string token, FileServiceParameters parameters)
        {
            // Deleting a missing file surfaces as FileNotExistsException whenever the service
            // answers 403.
            await DeleteFileAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), token, DeleteFileTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Delete file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task DeleteFileAsyncInt(string stgPathFileName, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            // The response body is not used; only success or failure matters.
            var response = await _restClient.HttpDeleteAsync<object>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(DeleteFileAsync));
            }
        }

        /// <summary>
        /// Update metadata of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task UpdateFileMetadataAsync(string stgPathFileName, IDictionary<string, string> metadata, string token, FileServiceParameters parameters)
        {
            await UpdateFileMetadataAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), metadata, token, UpdateMetadataTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Update metadata of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task UpdateFileMetadataAsyncInt(string stgPathFileName, IDictionary<string, string> metadata, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            string endpointUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            // A null dictionary serialises to the JSON text "null" and is still sent.
            var metadataJson = JsonConvert.SerializeObject(metadata);
            var response = await _restClient.HttpPostAsync<object>(endpointUri, metadataJson, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(UpdateFileMetadataAsync));
            }
        }

        /// <summary>
        /// Get metadata for file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>Metadata of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<IDictionary<string, string>> GetAllFileMetadataAsync(string stgPathFileName, string token, FileServiceParameters parameters)
        {
            return await GetAllFileMetadataAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), token, AllMetadataTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Get metadata for file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <returns>Metadata of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task<IDictionary<string, string>> GetAllFileMetadataAsyncInt(string stgPathFileName, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            // A successful response with an empty body returns null, not an empty dictionary.
            var response = await _restClient.HttpGetAsync<IDictionary<string, string>>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetAllFileMetadataAsync));
            }

            return response.Value;
        }

        /// <summary>
        /// Get metadata value for file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="metadataKey">The metadata key.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>Metadata value of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<string> GetMetadataValueAsync(string stgPathFileName, string metadataKey, string token, FileServiceParameters parameters)
        {
            // Only the path is encoded. The key goes into the URL unchanged.
            string serviceUri = CreateEndpointUri(string.Format(MetadataTemplate, Base64Encoding.EncodeBase64(stgPathFileName), metadataKey));
            return await GetMetadataValueAsyncInt(token, serviceUri, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Get metadata value from service URI.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <returns>Metadata value of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task<string> GetMetadataValueAsyncInt(string token, string serviceUri, HttpHeaders httpHeaders = null)
        {
            var response = await _restClient.HttpGetAsync<IDictionary<string, string>>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetMetadataValueAsync));
            }

            // The service answers with a dictionary, and only its first entry's value is returned;
            // null if the dictionary is null or empty.
            return response.Value?.FirstOrDefault().Value;
        }

        /// <summary>
        /// Get properties of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>File properties.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<FileProperties> GetFilePropertiesAsync(string stgPathFileName, string token, FileServiceParameters parameters)
        {
            return await GetFilePropertiesAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), token, FilePropertiesTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Get properties of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <returns>File properties.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task<FileProperties> GetFilePropertiesAsyncInt(string stgPathFileName, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName));
            // The JSON body is mapped onto FileProperties; the properties are not checked.
            var response = await _restClient.HttpGetAsync<FileProperties>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetFilePropertiesAsync));
            }

            return response.Value;
        }

        /// <summary>
        /// Get URI to file download.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="uriLifetime">The URI lifetime.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>File download URI.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<string> GetDownloadFileUriAsync(string stgPathFileName, TimeSpan uriLifetime, string token, FileServiceParameters parameters)
        {
            return await GetDownloadFileUriAsyncInt(Base64Encoding.EncodeBase64(stgPathFileName), uriLifetime, token, DownloadFileUriWithDurationTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Get URI to file download.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="uriLifetime">The URI lifetime.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempalte.</param>
        /// <returns>File download URI.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        protected async Task<string> GetDownloadFileUriAsyncInt(string stgPathFileName, TimeSpan uriLifetime, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            // TotalMinutes is a double, so a fractional lifetime is written with a decimal point
            // in the current culture's format.
            string serviceUri = CreateEndpointUri(string.Format(requestUriTemplate, stgPathFileName, uriLifetime.TotalMinutes));
            var response = await _restClient.HttpGetAsync<string>(serviceUri, token, httpHeaders);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetDownloadFileUriAsync));
            }

            return response.Value;
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerSASUri(string tenantId, FileServiceParameters parameters, DateTime expirationDt, string token)
        {
            // Throws NullReferenceException if parameters is null; only its ScopeId and ClientId
            // are used.
            return await GetContainerSASUri(tenantId, parameters.ScopeId, parameters.ClientId, expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for CustomerId.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerSASUriByCustomer(string customerId, FileServiceParameters parameters, DateTime expirationDt, string token)
        {
            return await GetContainerSASUriByCustomer(customerId, parameters.ScopeId, parameters.ClientId, expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="scopeId">The scope identifier.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerSASUri(string tenantId, string scopeId, string clientId, DateTime expirationDt, string token)
        {
            // The "o" round-trip format keeps the DateTime Kind, e.g.
            // "2030-01-01T00:00:00.0000000Z" for UTC. The '+' in local offsets and the ':' are URL
            // encoded. The other ids are inserted as they stand. No extra headers are sent, only
            // the token.
            string serviceUri = CreateEndpointUri(string.Format(ContainerSasUriTemplate, tenantId, scopeId, clientId, WebUtility.UrlEncode(expirationDt.ToString("o"))));

            var response = await _restClient.HttpGetAsync<string>(serviceUri, token);
            if (!response.IsSuccess)
            {
                // A 403 is not mapped to FileNotExistsException here, because no single file is
                // involved.
                ThrowException(response, nameof(GetContainerSASUri), false);
            }

            return response.Value;
        }

        /// <summary>
        /// Gets the container SAS URI for COmpanyId.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="scopeId">The scope identifier.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerSASUriByCustomer(string customerId, string scopeId, string clientId, DateTime expirationDt, string token)
        {
            // Same as the tenant form; customerId is not encoded.
            string serviceUri = CreateEndpointUri(string.Format(ContainerSasUriByCustomerTemplate, customerId, scopeId, clientId, WebUtility.UrlEncode(expirationDt.ToString("o"))));

            var response = await _restClient.HttpGetAsync<string>(serviceUri, token);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetContainerSASUriByCustomer), false);
            }

            return response.Value;
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerListSASUri(string tenantId, FileServiceParameters parameters, DateTime expirationDt, string token)
        {
            return await GetContainerListSASUri(tenantId, parameters.ScopeId, parameters.ClientId, expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for CustomerId.
        /// </summary>
        /// <param name="customerId">The customer ydentifier.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerListSASUriByCustomer(string customerId, FileServiceParameters parameters, DateTime expirationDt, string token)
        {
            return await GetContainerListSASUriByCustomer(customerId, parameters.ScopeId, parameters.ClientId, expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="scopeId">The scope identifier.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerListSASUri(string tenantId, string scopeId, string clientId, DateTime expirationDt, string token)
        {
            // Same query shape as ContainerSasUriTemplate, against the list-rights endpoint.
            string serviceUri = CreateEndpointUri(string.Format(ContainerListSasUriTemplate, tenantId, scopeId, clientId, WebUtility.UrlEncode(expirationDt.ToString("o"))));

            var response = await _restClient.HttpGetAsync<string>(serviceUri, token);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetContainerListSASUri), false);
            }

            return response.Value;
        }

        /// <summary>
        /// Gets the container SAS URI for CustomerId.
        /// </summary>
        /// <param name="customerId">The customer ydentifier.</param>
        /// <param name="scopeId">The scope identifier.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <param name="token">The token.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        public async Task<string> GetContainerListSASUriByCustomer(string customerId, string scopeId, string clientId, DateTime expirationDt, string token)
        {
            // Customer-keyed list SAS; the expiry encoding matches the other SAS methods.
            string serviceUri = CreateEndpointUri(string.Format(ContainerListSasUriByCustomerTemplate, customerId, scopeId, clientId, WebUtility.UrlEncode(expirationDt.ToString("o"))));

            var response = await _restClient.HttpGetAsync<string>(serviceUri, token);
            if (!response.IsSuccess)
            {
                ThrowException(response, nameof(GetContainerListSASUriByCustomer), false);
            }

            return response.Value;
        }

        /// <summary>
        /// Gets the hashes of the file service file located in <paramref name="stgPathFileNames"/> list.
        /// </summary>
        /// <param name="stgPathFileNames">The list of File Service specific file paths + names consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>List with hashes of the files.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters</exception>
        public async Task<IList<FileHashDto>> GetFileHashesAsync(IList<string> stgPathFileNames, string token, FileServiceParameters parameters)
        {
            return await GetFileHashesAsyncInt(stgPathFileNames, token, FileHashesTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Gets the hash of the file service file located in <paramref name="stgPathFileNames"/> list.
        /// </summary>
        /// <param name="stgPathFileNames">The list of File Service specific file paths + names consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">>The request URI tempalte.</param>
        /// <returns><see cref="FileHashDto" /> for the provided <paramref name="stgPathFileNames"/>.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        protected async Task<IList<FileHashDto>> GetFileHashesAsyncInt(IList<string> stgPathFileNames, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            // Null or empty input returns an empty list without any request, so no token or URI is
            // needed.
            if (stgPathFileNames == null || stgPathFileNames.Count == 0)
            {
                return new List<FileHashDto>();
            }

            // The URI is built once, before the loop, so a missing service URI throws before any
            // batch is sent.
            string serviceUri = CreateEndpointUri(requestUriTemplate);

            List<FileHashDto> returnHashes = new List<FileHashDto>();

            // With HashesMaxCount 50, an input of 120 gives chunks of 50, 50 and 20.
            List<List<string>> fileNamesLists = stgPathFileNames.ChunkBy(HashesMaxCount);
            foreach (var fileNamesList in fileNamesLists)
            {
                // Plain paths are sent in the body. Unlike the path-based calls, they are not
                // Base64 encoded.
                string fileNamesJson = JsonConvert.SerializeObject(fileNamesList);

                var response = await _restClient.HttpPostAsync<IList<FileHashDto>>(serviceUri, fileNamesJson, token, httpHeaders);
                // The first failing batch throws, and the hashes already collected are dropped.
                if (!response.IsSuccess)
                {
                    ThrowException(response, nameof(GetFileHashesAsync), false);
                }

                // A null body from a successful batch is skipped, so the result can be shorter
                // than the input.
                if (response.Value != null)
                {
                    returnHashes.AddRange(response.Value);
                }
            }

            // Results are in batch order and within each batch in whatever order the service
            // returns them.
            return returnHashes;
        }

        /// <summary>
        /// Calculates the hash of the list of <paramref name="fileHashes" />.
        /// </summary>
        /// <param name="fileHashes">The list of files with hashes to calculate FileHashInDto.hash must FIRST be BASE64 encoded to escape `/`.</param>
        /// <param name="token">The token.</param>
        /// <param name="parameters">FIle service specific parameters (<see cref="FileServiceParameters"/>)</param>
        /// <returns>List with the hashes calculated by the file hash microservice.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters</exception>
        public async Task<IList<FileHashDto>> ValidateFileHashesAsync(IList<FileHashInDto> fileHashes, string token, FileServiceParameters parameters)
        {
            return await ValidateFileHashesAsyncInt(fileHashes, token, ValidateHashesTemplate, RequestHelper.GetHeaders(parameters));
        }

        /// <summary>
        /// Calculates the hash of the list of <paramref name="fileHashes" />.
        /// </summary>
        /// <param name="fileHashes">The list of files with hashes to calculate FileHashInDto.hash must FIRST be BASE64 encoded to escape `/`.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestUriTemplate">The request URI tempaltek.</param>
        /// <returns>List with the hashes calculated by the file hash microservice.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        protected async Task<IList<FileHashDto>> ValidateFileHashesAsyncInt(IList<FileHashInDto> fileHashes, string token, string requestUriTemplate, HttpHeaders httpHeaders = null)
        {
            // Empty input short-cuts with no request, as in GetFileHashesAsyncInt.
            if (fileHashes == null || fileHashes.Count == 0)
            {
                return new List<FileHashDto>();
            }

            string serviceUri = CreateEndpointUri(requestUriTemplate);

            List<FileHashDto> returnHashes = new List<FileHashDto>();

            // Batched the same way as the hash lookup, by HashesMaxCount.
            List<List<FileHashInDto>> fileHashesLists = fileHashes.ChunkBy(HashesMaxCount);
            foreach (var fileHashesList in fileHashesLists)
            {
                string fileHashesJson = JsonConvert.SerializeObject(fileHashesList);

                var response = await _restClient.HttpPostAsync<IList<FileHashDto>>(serviceUri, fileHashesJson, token, httpHeaders);
                if (!response.IsSuccess)
                {
                    // Errors here are reported under the GetFileHashesAsync method name.
                    ThrowException(response, nameof(GetFileHashesAsync), false);
                }

                if (response.Value != null)
                {
                    returnHashes.AddRange(response.Value);
                }
            }

            return returnHashes;
        }

        private string CreateEndpointUri(string endpointPart)
        {
            var fileServiceUri = GetFileServiceUri();
            // Only an empty or null result is rejected. Subclasses that append "/api" never return
            // empty, so this check does not trigger for them.
            if (string.IsNullOrEmpty(fileServiceUri))
            {
                throw new FileServiceClientException("File service URI is not set.");
            }

            return $"{fileServiceUri}/{endpointPart}";
        }

        private void ThrowException(HttpResponse response, string methodName, bool checkNonExistingFile = true)
        {
            // The service is treated as answering 403 for a file that is not there, so with the
            // check on a 403 means "not found". Other statuses, and calls with the check off,
            // always throw FileServiceClientException.
            if (checkNonExistingFile && response.StatusCode == HttpStatusCode.Forbidden)
            {
                // The server's message becomes the exception message, and the full response is
                // kept in the inner exception.
                throw new FileNotExistsException(response.ServerErrorMessage, new HttpResponseException(response));
            }

            throw new FileServiceClientException($"FileServiceClient method {methodName} has failed.", new HttpResponseException(response));
        }
    }
}
