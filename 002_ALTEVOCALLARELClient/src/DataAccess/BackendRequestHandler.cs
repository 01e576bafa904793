/*
 * Delegating HTTP handler that stamps each request with app, device, session, scope and client
 * identifiers and sends it through a Polly retry policy. On a 401 it refreshes the login and
 * resends a copy carrying the new token. The copy is made before the first send, so the resend has
 * its own message. Body logging is switched off in the constructor.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Polly;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.DataAccess {
    public class BackendRequestHandler : DelegatingHandler {
        /// <summary>
        /// With 5 retries and a base of 2, the waits are 2^attempt milliseconds: 2, 4, 8, 16 and 32
        /// ms, about 62 ms in all across up to six attempts.
        /// </summary>
        static int _retryCount = 5;
        static double firstRetryDelaySeconds = 2;
        private IAsyncPolicy _retryPolicy = null;
		private readonly IAppDataContext _dataContext;
		private readonly IRequestHandlerDataProvider _requestHandlerDataProvider;
        private readonly IAnalyticLogger _logger;

        private bool _log = false;

        public BackendRequestHandler(IAppDataContext dataContext, IRequestHandlerDataProvider requestHandlerDataProvider, IAnalyticLogger logger) : base(new HttpClientHandler()) {
            _dataContext = dataContext;
            _requestHandlerDataProvider = requestHandlerDataProvider;
            _logger = logger;
            _log = false;
		}

        public IAsyncPolicy RetryPolicy => _retryPolicy ?? (_retryPolicy = CreateRetryPolicy());

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
            request.Headers.Add("AppId", _requestHandlerDataProvider.ApplicationId);
            request.Headers.Add("DeviceId", _requestHandlerDataProvider.DeviceId);
            request.Headers.Add("SessionId", _requestHandlerDataProvider.SessionId);
            request.Headers.Add("ScopeId", _requestHandlerDataProvider.ScopeId);
            request.Headers.Add("ClientId", _requestHandlerDataProvider.ClientId);

            // The header values added above are copied into the clone, so the resend after a token
            // refresh carries them too.
            var clonedRequest = await _CloneRequest(request);

            if (_log && request.Content != null)
                _ = await request.Content.ReadAsStringAsync();

            // using Polly to handle retries
            var response = await RetryPolicy.ExecuteAsync<HttpResponseMessage>(ct => base.SendAsync(request, ct), cancellationToken);

            // Only a 401 triggers the refresh. The cast means the refresh needs the concrete
            // AppDataContext, and any failure in it or in the resend returns the original 401
            // response.
            if (response.StatusCode == HttpStatusCode.Unauthorized) {
                try {
                    var account = await ((AppDataContext)_dataContext).RefreshLoginAsync();
                    // Remove comes before Add, since Add would append a second value instead of
                    // replacing the old token.
                    clonedRequest.Headers.Remove("X-ZUMO-AUTH");
                    clonedRequest.Headers.Add("X-ZUMO-AUTH", account.MobileServiceClientToken);

                    response = await RetryPolicy.ExecuteAsync<HttpResponseMessage>(ct => base.SendAsync(clonedRequest, ct), cancellationToken);
                } catch {
                    return response;
                }
            }

            if (_log) {
                _ = await response.Content.ReadAsStringAsync();
            }

            return response;
        }

        /// <summary>
        /// Content without a Content-Type header is not copied, and copied content is re-read as
        /// text and re-encoded as UTF-8. Content-Type is skipped in the header loop because
        /// StringContent already set it.
        /// </summary>
        private async Task<HttpRequestMessage> _CloneRequest(HttpRequestMessage request) {
            var result = new HttpRequestMessage(request.Method, request.RequestUri);
            foreach (var header in request.Headers) {
                result.Headers.Add(header.Key, header.Value);
            }
            if (request.Content?.Headers.ContentType != null) {
                var content = await request.Content.ReadAsStringAsync();
                var contentType = request.Content.Headers.ContentType.MediaType;
                result.Content = new StringContent(content, Encoding.UTF8, contentType);
                foreach (var header in request.Content.Headers) {
                    if (!header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) {
                        result.Content.Headers.Add(header.Key, header.Value);
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Retries only on thrown exceptions, such as a failed connection; a returned error status,
		/// including 401, ends the policy and is handled by the caller.
		/// </summary>
		internal static IAsyncPolicy CreateRetryPolicy() {
			return Policy
			  .Handle<Exception>()
			  .WaitAndRetryAsync(_retryCount, retryAttempt =>
				TimeSpan.FromMilliseconds(Math.Pow(firstRetryDelaySeconds, retryAttempt))
			  );
		}
    }
}
