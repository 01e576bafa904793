/*
 * Offers one process-wide licensing client configured through static state. Initialize stores the
 * URI, cache provider and rest client. The first read of Current, which must come after Initialize
 * with a non-empty URI, builds the instance with the stored rest client or a new RestClient.
 * GetLicenseServiceUri and GetCacheProvider read the static fields on every request, so later
 * Initialize calls change the URI and cache of the existing instance, but not its rest client.
 */
using WELDAVIK.Licensing.Client.Exceptions;
using WELDAVIK.Licensing.Shared.SyncData;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;

namespace WELDAVIK.Licensing.Client
{
    public class LicenseServiceClientSingleton : LicenseServiceClientBase
    {
        private static LicenseServiceClientSingleton _instance;
        private static string _licenseServiceUri;
        private static ICacheProvider _cacheProvider;
        private static IRestClient _restClient;

        internal LicenseServiceClientSingleton(IRestClient restClient, string licenseServiceUri)
            : base(restClient)
        {
            // The constructor writes the static URI, so any instance it creates changes the URI
            // that every instance uses.
            _licenseServiceUri = licenseServiceUri;
        }

        public static void Initialize(string licenseServiceUri, ICacheProvider cacheProvider = null, IRestClient restClient = null)
        {
            _licenseServiceUri = licenseServiceUri;
            _cacheProvider = cacheProvider;
            _restClient = restClient;
        }

        public static LicenseServiceClientSingleton Current
        {
            get
            {
                if (_instance == null)
                {
                    if (string.IsNullOrEmpty(_licenseServiceUri))
                    {
                        throw new LicenseServiceClientException($"{nameof(LicenseServiceClientSingleton)} must be initialized first. Please call {nameof(LicenseServiceClientSingleton)}.Initialize method first.");
                    }
                    _instance = new LicenseServiceClientSingleton(_restClient ?? new Cloud.Extention.Client.RestClient.RestClient(), _licenseServiceUri);
                }

                return _instance;
            }
        }

        protected override string GetLicenseServiceUri()
        {
            return _licenseServiceUri + "/api";
        }

        protected override ICacheProvider GetCacheProvider()
        {
            return _cacheProvider;
        }
    }
}
