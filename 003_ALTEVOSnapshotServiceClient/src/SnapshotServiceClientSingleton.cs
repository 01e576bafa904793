/*
 * Process-wide snapshot client with a fixed address and no token lookup. Initialize records the
 * URL and an optional rest client in static fields. The first read of Current builds the single
 * instance from them, using a new RestClient if none was given. Reading Current before a non-empty
 * URL is set throws, and callers pass tokens to the base methods themselves.
 */
using ALTEVO.SnapshotService.Client.Infrastructure;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;

namespace ALTEVO.SnapshotService.Client {
    public class SnapshotServiceClientSingleton : SnapshotServiceClientBase {
        private static string _snapshotServiceUri = null;
        private static SnapshotServiceClientSingleton _instance = null;

        private static IRestClient _restClient = null;

        internal SnapshotServiceClientSingleton(
            IRestClient restClient,
            string snapshotServiceUri)
            : base(restClient) {
            _snapshotServiceUri = snapshotServiceUri;
        }

        /// <summary>
        /// Calling this after Current exists changes the URL the instance uses, because
        /// GetSnapshotServiceUri reads the static field. It does not change the instance's rest
        /// client.
        /// </summary>
        public static void Initialize(string snapshotServiceUri, IRestClient restClient = null) {
            _snapshotServiceUri = snapshotServiceUri;
            _restClient = restClient;
        }

        public static SnapshotServiceClientSingleton Current {
            get {
                if (_instance == null) {
                    if (string.IsNullOrEmpty(_snapshotServiceUri)) {
                        throw new SnapshotServiceClientException($"{nameof(SnapshotServiceClientSingleton)} must be initialized first. Please call {nameof(SnapshotServiceClientSingleton)}.Initialize method first.");
                    }

                    _instance = new SnapshotServiceClientSingleton(_restClient ?? new RestClient(), _snapshotServiceUri);
                }

                return _instance;
            }
        }

        internal override string GetSnapshotServiceUri() {
            return _snapshotServiceUri + "/api";
        }
    }
}
