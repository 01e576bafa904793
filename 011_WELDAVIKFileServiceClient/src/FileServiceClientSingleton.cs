using System.IO;
using ALTEVO.Cloud.Configuration.Shared;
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
    /// Represents ALTEVOCloud File service client singleton.
    /// File service URI is set during initialization by <see cref="Initialize" /> method and is immutable during runtime.
    /// </summary>
    /// <seealso cref="FileServiceClientBase" />
    public class FileServiceClientSingleton : FileServiceClientBase
    {
        /// <summary>
        /// Static and shared by all instances. Initialize can change it later, and the existing
        /// instance will then use the new value.
        /// </summary>
        private static string _fileServiceUri;

        /// <summary>
        /// Created lazily with no lock, so two threads on first access may each build an instance
        /// and one will be lost.
        /// </summary>
        private static FileServiceClientSingleton _instance = null;
        private static IRestClient _restClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileServiceClientSingleton" /> class with provided <paramref name="restClient" />.
        /// </summary>
        /// <param name="restClient">The rest client.</param>
        /// <param name="fileServiceUri">The file service URI.</param>
        internal FileServiceClientSingleton(IRestClient restClient, string fileServiceUri) : base(restClient)
        {
            // The constructor also writes the static URI, so building an instance replaces the URI
            // for all of them.
            _fileServiceUri = fileServiceUri;
        }

        /// <summary>
        /// Initialize a new instance of <see cref="FileServiceClientBase"/> class with <see cref="IRestClient"/> instance and file service INteg URI.
        /// File service uri is immutable during run-time.
        /// </summary>
        /// <param name="fileServiceUri">The file service URI.</param>
        /// <param name="restClient">The rest client.</param>
        public static void Initialize(string fileServiceUri, IRestClient restClient = null)
        {
            // Only the URI and client are stored. An instance already created keeps its original
            // rest client but reads the new URI.
            _fileServiceUri = fileServiceUri;
            _restClient = restClient;
        }

        /// <summary>
        /// Gets the current <see cref="FileServiceClientSingleton"/> instance.
        /// </summary>
        /// <value>
        /// On first call of the <see cref="Current"/> the new instance of <see cref="FileServiceClientSingleton"/> is created and initialized.
        /// </value>
        public static FileServiceClientSingleton Current
        {
            get
            {
                if (_instance == null)
                {
                    // Access without an earlier Initialize, or with an empty URI, throws before
                    // any instance is built.
                    if (string.IsNullOrEmpty(_fileServiceUri))
                    {
                        throw new FileServiceClientException("FileServiceClientSingleton must be initialized first. Please call FileServiceClientSingleton.Initialize method first.");
                    }

                    // A default RestClient is created when Initialize got none.
                    _instance = new FileServiceClientSingleton(_restClient ?? new RestClient(), _fileServiceUri);
                }

                return _instance;
            }
        }

        protected override string GetFileServiceUri()
        {
            return $"{_fileServiceUri}/api";
        }
    }
}
