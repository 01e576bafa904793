using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.Cloud.Configuration.Shared;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.Models;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Cloud.FileService.Shared.Dto;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using WELDAVIK.FileService.Client.Services;

namespace WELDAVIK.FileService.Client
{
    /// <summary>
    /// Represents ALTEVOCloud File service client implementation.
    /// </summary>
    /// <seealso cref="WELDAVIK.FileService.Client.FileServiceClientBase" />
    /// <seealso cref="WELDAVIK.FileService.Client.IFileServiceClient" />
    /// <seealso cref="WELDAVIK.Cloud.Extention.Client.Contracts.IServiceClient" />
    public class FileServiceClient : FileServiceClientBase, IFileServiceClient
    {
        /// <summary>
        /// Discovery client used on every call to look up the file service application; its URL and
        /// AD id come from here.
        /// </summary>
        private readonly IDiscoveryServiceClient _discoveryServiceClient;
        /// <summary>
        /// Supplies the delegated token for the application AD id returned by discovery.
        /// </summary>
        private readonly IDelegateTokenProvider _delegateTokenProvider;
        /// <summary>
        /// Read on every public call, so changed parameters take effect on the next request without
        /// rebuilding the client.
        /// </summary>
        private readonly IFileServiceParamProvider _fileServiceParamProvider;
        /// <summary>
        /// Set only by GetAuthTokenAndInitialize and null until the first call finishes discovery.
        /// Calls share this one field, so concurrent calls each overwrite it with the URL discovery
        /// returned at that moment.
        /// </summary>
        private string _fileServiceUri;

        /// <summary>
        /// All three collaborators are required and null throws at once; restClient is passed to
        /// the base without a check.
        /// </summary>
        public FileServiceClient(
            IDiscoveryServiceClient discoveryServiceClient,
            IDelegateTokenProvider delegateTokenProvider,
            IRestClient restClient, IFileServiceParamProvider fileServiceParamProvider) 
            : base(restClient)
        {
            _discoveryServiceClient = discoveryServiceClient ?? throw new ArgumentNullException(nameof(discoveryServiceClient));
            _delegateTokenProvider = delegateTokenProvider ?? throw new ArgumentNullException(nameof(delegateTokenProvider));
            _fileServiceParamProvider = fileServiceParamProvider ?? throw new ArgumentNullException(nameof(fileServiceParamProvider));
        }

        /// <summary>
        /// Download file to <see cref="MemoryStream" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <returns>Stream of downloaded file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<Stream> DownloadFileAsync(string stgPathFileName)
        {
            // Discovery and the token lookup come first, because the base builds the endpoint from
            // _fileServiceUri and throws "File service URI is not set." while it is still empty.
            string token = await GetAuthTokenAndInitialize();
            // Headers come from the current parameters, so each call sends the scope and client
            // values present at call time.
            return await DownloadFileAsync(stgPathFileName, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Upload <paramref name="file" /> to <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="file">File to upload.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task UploadFileAsync(string stgPathFileName, Stream file)
        {
            // The token is fetched again for every upload, and the service URI is refreshed at the
            // same time.
            string token = await GetAuthTokenAndInitialize();
            // The MIME type is worked out in the base from the plain path, before that path is
            // Base64 encoded.
            await UploadFileAsync(stgPathFileName, file, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Delete file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task DeleteFileAsync(string stgPathFileName)
        {
            // Discovery and token run before the delete, so a discovery failure throws
            // FileServiceClientException and nothing is sent.
            string token = await GetAuthTokenAndInitialize();
            await DeleteFileAsync(stgPathFileName, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Update metadata of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="metadata">The metadata.</param>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task UpdateFileMetadataAsync(string stgPathFileName, IDictionary<string, string> metadata)
        {
            // An empty or null dictionary is still serialised and posted; this method does not
            // check it.
            string token = await GetAuthTokenAndInitialize();
            await UpdateFileMetadataAsync(stgPathFileName, metadata, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Get metadata for file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <returns>Metadata of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<IDictionary<string, string>> GetAllFileMetadataAsync(string stgPathFileName)
        {
            // The result may be null when the service stores no metadata for the file.
            string token = await GetAuthTokenAndInitialize();
            return await GetAllFileMetadataAsync(stgPathFileName, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Get metadata value for file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="metadataKey">The metadata key.</param>
        /// <returns>Metadata value of given file. May be null if no metadata are stored for the file.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<string> GetMetadataValueAsync(string stgPathFileName, string metadataKey)
        {
            // The metadata key goes into the URL path as it stands, with no encoding, so it must
            // be a valid path segment.
            string token = await GetAuthTokenAndInitialize();
            return await GetMetadataValueAsync(stgPathFileName, metadataKey, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Get properties of file <paramref name="stgPathFileName" />.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <returns>File properties.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<FileProperties> GetFilePropertiesAsync(string stgPathFileName)
        {
            // Properties are read from the service JSON into FileProperties; Length defaults to 0
            // if the service leaves it out.
            string token = await GetAuthTokenAndInitialize();
            return await GetFilePropertiesAsync(stgPathFileName, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Get URI to file download.
        /// </summary>
        /// <param name="stgPathFileName">File Service specific file path + name consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <param name="uriLifetime">The URI lifetime.</param>
        /// <returns>File download URI with SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileNotExistsException">File not found.</exception>
        public async Task<string> GetDownloadFileUriAsync(string stgPathFileName, TimeSpan uriLifetime)
        {
            // The lifetime is sent as a whole number of minutes in the URL path, e.g. 90 seconds
            // becomes 1.5.
            string token = await GetAuthTokenAndInitialize();
            return await GetDownloadFileUriAsync(stgPathFileName, uriLifetime, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<string> GetContainerSASUri(string tenantId, DateTime expirationDt)
        {
            // Scope and client ids are taken from the provider parameters; the headers used by the
            // file calls are not sent here.
            string token = await GetAuthTokenAndInitialize();
            return await GetContainerSASUri(tenantId, _fileServiceParamProvider.GetParameters(), expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for CustomerId.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<string> GetContainerSASUriByCustomer(string customerId, DateTime expirationDt)
        {
            // Same as the tenant variant, but the container is chosen by CustomerID instead of
            // TenantID.
            string token = await GetAuthTokenAndInitialize();
            return await GetContainerSASUriByCustomer(customerId, _fileServiceParamProvider.GetParameters(), expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for TenantId.
        /// </summary>
        /// <param name="tenantId">The tenant identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<string> GetContainerListSASUri(string tenantId, DateTime expirationDt)
        {
            // Asks for a SAS that also carries container list rights (listSasUri endpoint).
            string token = await GetAuthTokenAndInitialize();
            return await GetContainerListSASUri(tenantId, _fileServiceParamProvider.GetParameters(), expirationDt, token);
        }

        /// <summary>
        /// Gets the container SAS URI for CustomerId.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="expirationDt">The absolute expiration DateTime.</param>
        /// <returns>URI with container SAS.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<string> GetContainerListSASUriByCustomer(string customerId, DateTime expirationDt)
        {
            // Customer-keyed form of the list SAS request.
            string token = await GetAuthTokenAndInitialize();
            return await GetContainerListSASUriByCustomer(customerId, _fileServiceParamProvider.GetParameters(), expirationDt, token);
        }

        /// <summary>
        /// Gets the hashes of the file service file located in <paramref name="stgPathFileNames"/> list.
        /// </summary>
        /// <param name="stgPathFileNames">The list of File Service specific file paths + names consisting of <see cref="StorageType" />/cloudId/fileRelativePath/fileName, e.g. LOCAL/737a0f36e2b342de95b0680cb0ad1a78/persons/CloudArch/Models/TestModel.3dsi.</param>
        /// <returns>List with hashes of the files.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<IList<FileHashDto>> GetFileHashesAsync(IList<string> stgPathFileNames)
        {
            // The base splits the paths into batches of HashesMaxCount (50), so 120 paths make 3
            // requests: 50, 50 and 20.
            string token = await GetAuthTokenAndInitialize();
            return await GetFileHashesAsync(stgPathFileNames, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Calculates the hash of the list of <paramref name="fileHashes" />.
        /// </summary>
        /// <param name="fileHashes">The list of files with hashes to calculate FileHashInDto.hash must FIRST be BASE64 encoded to escape `/`.</param>
        /// <returns>List with the hashes calculated by the file hash microservice.</returns>
        /// <exception cref="FileServiceClientException">FileServiceClient method has failed.</exception>
        /// <exception cref="FileServiceParamNotExistingException">Missing file service parameters.</exception>
        public async Task<IList<FileHashDto>> ValidateFileHashesAsync(IList<FileHashInDto> fileHashes)
        {
            // Each FileHashInDto hash must already be Base64 encoded by the caller; this method
            // does not encode it.
            string token = await GetAuthTokenAndInitialize();
            return await ValidateFileHashesAsync(fileHashes, token, _fileServiceParamProvider.GetParameters());
        }

        /// <summary>
        /// Gets the identifier of the application in <see cref="IDiscoveryServiceClient" />.
        /// </summary>
        /// <returns>
        /// The identifier of the application in <see cref="IDiscoveryServiceClient" />.
        /// </returns>
        public string GetApplicationId()
        {
            // Discovery looks the application up by this fixed name; changing it points the client
            // at a different application.
            return ALTEVOCloudApplicationNames.ALTEVOFileService;
        }

        protected override string GetFileServiceUri()
        {
            return $"{_fileServiceUri}/api";
        }

        /// <summary>
        /// Does discovery and token fetch together and stores the URL as a side effect; every
        /// public method must call it before it touches the base.
        /// </summary>
        private async Task<string> GetAuthTokenAndInitialize()
        {
            WELDAVIK.Discovery.Shared.Application application = await _discoveryServiceClient.GetApplicationAsync(GetApplicationId());
            // A null application from discovery throws, so the token provider is never called with
            // a missing id.
            if (application == null)
            {
                throw new FileServiceClientException("Failed to obtain application from discovery service.");
            }

            // The token is requested for the discovered application's AD id, not for this client.
            string token = await _delegateTokenProvider.GetAuthToken(application.ApplicationADId);
            // A null or empty token is treated as a failure, so no request is ever sent without
            // authorization.
            if (string.IsNullOrEmpty(token))
            {
                throw new FileServiceClientException("Failed to obtain authorization token.");
            }

            // The URL is stored only after both checks pass, so a failed call leaves the previous
            // URL in place.
            _fileServiceUri = application.URL;

            return token;
        }
    }
}
