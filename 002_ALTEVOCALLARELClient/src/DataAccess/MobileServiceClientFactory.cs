/*
 * Builds one shared mobile service client on first request and returns that same instance to every
 * caller. The first call looks up the backend URL through the discovery service, attaches the
 * request handler, and applies the optional login prefix and alternate login host from options. A
 * semaphore lets only one caller create the client at a time. If no URL is found, null is returned
 * and the next call tries again.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.Cloud.Configuration.Shared;
using ALTEVO.CALLAREL.Client.Interfaces;
using Microsoft.WindowsAzure.MobileServices;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public class MobileServiceClientFactory : IMobileServiceClientFactory
	{
		private readonly Lazy<BackendRequestHandler> _backendRequestHandler;
		private readonly Lazy<ICloudServiceOptions> _options;
		private readonly Lazy<IDiscoveryEnvironmentService> _environmentService;
		private IMobileServiceClient _mobileServiceClient;

		/// <summary>
		/// A single permit means only one caller at a time can check for and create the client, and
		/// waiting is asynchronous rather than blocking a thread.
		/// </summary>
		private readonly SemaphoreSlim _mobileClientCreationSemaphore = new SemaphoreSlim(1, 1);

		public MobileServiceClientFactory(Lazy<BackendRequestHandler> backendRequestHandler, Lazy<ICloudServiceOptions> options, Lazy<IDiscoveryEnvironmentService> environmentService)
		{
			_backendRequestHandler = backendRequestHandler;

			_options = options;

			_environmentService = environmentService;
		}

		public async Task<IMobileServiceClient> GetInstanceAsync()
		{
			await _mobileClientCreationSemaphore.WaitAsync().ConfigureAwait(false);

			try
			{
				if (_mobileServiceClient == null)
				{
					var applicationUrl = await _environmentService.Value.GetEnvironmentApplicationUrlAsync(ALTEVOCloudApplicationNames.CALLARELPlanningMobileBackend);

					if (applicationUrl != null)
					{
						_mobileServiceClient = new MobileServiceClient(applicationUrl, _backendRequestHandler.Value);

						if (!string.IsNullOrWhiteSpace(_options.Value.LoginUriPrefix))
						{
							_mobileServiceClient.LoginUriPrefix = _options.Value.LoginUriPrefix;
						}

						// An alternate host that does not parse as an absolute URI is ignored
						// without error.
						if (!string.IsNullOrWhiteSpace(_options.Value.AlternateLoginHost) && Uri.TryCreate(_options.Value.AlternateLoginHost, UriKind.Absolute, out var alternateLoginHost))
						{
							_mobileServiceClient.AlternateLoginHost = alternateLoginHost;
						}
					}
				}
			}
			finally
			{
				// Released in finally so that a failing lookup does not leave later callers
				// waiting forever.
				_mobileClientCreationSemaphore.Release();
			}

			return _mobileServiceClient;
		}
	}
}
