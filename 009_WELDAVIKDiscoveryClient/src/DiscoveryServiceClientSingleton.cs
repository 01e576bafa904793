/*
 * A process-wide discovery client held in static fields. Initialize stores the URI, the cache
 * provider and an optional REST client. The first read of Current builds the instance from them,
 * using a new RestClient when none was given. Current throws until a non-empty URI has been
 * stored.
 */
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using WELDAVIK.Discovery.Client.Exceptions;

namespace WELDAVIK.Discovery.Client
{
	public class DiscoveryServiceClientSingleton : DiscoveryServiceClientBase
	{
		private static string _discoveryServiceUri;
		private static ICacheProvider _cacheProvider;
		private static DiscoveryServiceClientSingleton _instance;
		private static IRestClient _restClient;

		internal DiscoveryServiceClientSingleton(IRestClient restClient, string discoveryServiceUri) : base(restClient)
		{
			_discoveryServiceUri = discoveryServiceUri;
		}

		/// <summary>
		/// The getters read the static URI and cache provider, so calling Initialize again after
		/// Current changes both for the existing instance. Its REST client stays the one it was
		/// built with.
		/// </summary>
		public static void Initialize(string discoveryServiceUri, ICacheProvider cacheProvider = null, IRestClient restClient = null)
		{
			_discoveryServiceUri = discoveryServiceUri;
			_cacheProvider = cacheProvider;
			_restClient = restClient;
		}

		public static DiscoveryServiceClientSingleton Current
		{
			get
			{
				if (_instance == null)
				{
					if (string.IsNullOrEmpty(_discoveryServiceUri))
					{
						throw new DiscoveryServiceClientException($"{nameof(DiscoveryServiceClientSingleton)} must be initialized first. Please call {nameof(DiscoveryServiceClientSingleton)}.{nameof(Initialize)} method first.");
					}

					var restClient = _restClient ?? new RestClient();
					_instance = new DiscoveryServiceClientSingleton(restClient, _discoveryServiceUri);
				}
				return _instance;
			}
		}

		protected override string GetDiscoveryServiceUri()
		{
			return _discoveryServiceUri;
		}

		protected override ICacheProvider GetCacheProvider()
		{
			return _cacheProvider;
		}
	}
}
