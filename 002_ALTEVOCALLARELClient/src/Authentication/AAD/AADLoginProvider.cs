namespace ALTEVO.CALLAREL.Client.Authentication.AAD
{
    using System;
    using System.Collections.Generic;
    using System.IdentityModel.Tokens.Jwt;
    using System.Linq;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using WELDAVIK.Cloud.Extention.Client.Cache;
    using WELDAVIK.Cloud.Extention.Client.Contracts;
    using Microsoft.IdentityModel.Clients.ActiveDirectory;
    using Microsoft.WindowsAzure.MobileServices;
    using Newtonsoft.Json.Linq;
    using Xamarin.Essentials.Interfaces;

    /// <summary>
    /// Azure Active Directory login provider.
    /// </summary>
    public class AADLoginProvider : LoginProviderBase<AADAccount>
    {
        /// <summary>
        /// Dependencies are wrapped in Lazy so none is resolved until a member first uses its
        /// Value.
        /// </summary>
        private readonly Lazy<IAADOptions> _providerOptions;
        private readonly Lazy<IAADPlatformAuthenticator> _platformAuthenticator;
        private readonly Lazy<ICacheProvider> _cacheProvider;
        private readonly Lazy<IAnalyticLogger> _logger;
        /// <summary>
        /// Not readonly: it is replaced on unknown-user login and on token removal, so an Authority
        /// changed since construction takes effect on the next Authenticate call.
        /// </summary>
        private Lazy<AuthenticationContext> _authenticationContext;
        private readonly Lazy<IClearCookies> _clearCookies;

        /// <inheritdoc />
        public override string AccountServiceName => "AzureAccountService";

        /// <summary>
        /// Initializes a new instance of the <see cref="AADLoginProvider"/> class.
        /// </summary>
        /// <param name="providerOptions">Options container for the AAD provider.</param>
        /// <param name="platformAuthenticator">Plaform specific AAD authenticator.</param>
        /// <param name="clearCookies">Cookie cleaner.</param>
        /// <param name="cacheProvider">Cache provider.</param>
        /// <param name="secureStorage">Secure storage device.</param>
        /// <param name="logger">Logger used in this provider.</param>
        public AADLoginProvider(
            Lazy<IAADOptions> providerOptions,
            Lazy<IAADPlatformAuthenticator> platformAuthenticator,
            Lazy<IClearCookies> clearCookies,
            Lazy<ICacheProvider> cacheProvider,
            Lazy<ISecureStorage> secureStorage,
            Lazy<IAnalyticLogger> logger)
            : base(secureStorage)
        {
            _providerOptions = providerOptions;
            _platformAuthenticator = platformAuthenticator;

            // Need to create this as lazy to allow provider options to be set in the constructor
            _authenticationContext =
                new Lazy<AuthenticationContext>(() => new AuthenticationContext(providerOptions.Value.Authority));

            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clearCookies = clearCookies;
            _cacheProvider = cacheProvider;
        }

        /// <inheritdoc />
        public override async Task<AADAccount> LoginAsync(IMobileServiceClient client)
        {
            // A null account means nothing usable is stored, which forces a full new login.
            AADAccount account = await RetrieveAccountFromSecureStore();

            _logger.Value.Log(
                AnalyticsName.LogIn,
                $"LogIn - {nameof(AADLoginProvider)}.{nameof(LoginAsync)} - retrieved account <" + (account?.Name ?? "null") + ">");

            if (account is null)
            {
                return await LoginUnknownUserAsync(client);
            }

            return await LoginFromAccountAsync(account, client);
        }

        /// <inheritdoc />
        public override async Task<AADAccount> RefreshLoginAsync(IMobileServiceClient client)
        {
            // We should force new token generation, so cached one (if any) should be discarded
            _cacheProvider.Value.Clear();

            // The service token cache is cleared first, so later GetAuthToken calls request fresh
            // tokens instead of returning ones issued before the refresh.
            AuthenticationResult authenticationResult = await Authenticate();

            string mobileServiceClientToken = await LoginClientWithTokenAsync(client, authenticationResult.AccessToken).ConfigureAwait(false);

            AADAccount account = CreateAccountFromToken(authenticationResult.AccessToken, mobileServiceClientToken);

            // The account is saved only after the backend login succeeds; if that login throws,
            // the stored account is left as it was.
            await SaveAccountInSecureStore(account);

            return account;
        }

        /// <inheritdoc />
        public override async Task<string> GetAuthToken(string adAppId)
        {
            // Both the cached and uncached paths go through this function, so both authenticate
            // against the same adAppId.
            Task<AuthenticationResult> Fnc()
            {
                return Authenticate(adAppId);
            }

            if (_cacheProvider != null)
            {
                // One cache entry per service: the key is the configured prefix followed by
                // adAppId.
                string cacheKey = _providerOptions.Value.CacheAuthTokenPrefixKey + adAppId;

                AuthenticationResult token = await GetCachedToken(cacheKey, Fnc).ConfigureAwait(false);

                // A token too close to expiry is replaced. For example, with
                // MinutesToAccountExpiration = 5 and the time now 10:00, a token expiring at 10:03
                // is evicted and requested again.
                if (token != null && token.ExpiresOn < DateTimeOffset.UtcNow.AddMinutes(_providerOptions.Value.MinutesToAccountExpiration))
                {
                    _cacheProvider.Value.Remove(cacheKey);

                    // There is only one retry; whatever this second lookup returns is used, even
                    // if it is also close to expiry.
                    token = await GetCachedToken(cacheKey, Fnc).ConfigureAwait(false);
                }

                // This path returns null when no token was produced, while the uncached path below
                // returns an empty string.
                return token?.AccessToken;
            }

            AuthenticationResult accessToken = await Fnc().ConfigureAwait(false);

            return accessToken == null ? string.Empty : accessToken.AccessToken;
        }

        /// <inheritdoc />
        protected override AADAccount CreateAccountFromToken(string token, string mobileServiceClientToken = null)
        {
            return new AADAccount(token)
            {
                MobileServiceClientToken = mobileServiceClientToken
            };
        }

        /// <summary>
        /// Log in with a saved account
        /// </summary>
        /// <param name="account">Account object</param>
        /// <param name="client">Mobile service client</param>
        /// <returns>Updated account object</returns>
        protected virtual async Task<AADAccount> LoginFromAccountAsync(AADAccount account, IMobileServiceClient client)
        {
            // The stored session is reused only when the account is valid and the backend token
            // stays valid for at least MinutesToAccountExpiration more minutes.
            if (account.IsValid && account.MobileServiceClientTokenExpiresUTC >= DateTimeOffset.UtcNow.AddMinutes(_providerOptions.Value.MinutesToAccountExpiration))
            {
                if (client.CurrentUser == null)
                {
                    // The backend user id is taken from the "oid" claim of the stored access
                    // token; if that claim is absent, the id is null.
                    var jwt = new JwtSecurityToken(account.AccessToken).Claims;

                    client.CurrentUser = new MobileServiceUser(jwt.FirstOrDefault(c => c.Type == "oid")?.Value)
                    {
                        MobileServiceAuthenticationToken = account.MobileServiceClientToken
                    };
                }

                // No need to re-login
                return account;
            }

            // A client that already has a user goes through a full refresh, which clears the token
            // cache and authenticates again.
            if (client.CurrentUser != null)
            {
                // Try to refresh the login
                account = await RefreshLoginAsync(client);

                return account;
            }

            // If the account has an access token then try to login to mobile service silently with it
            if (account.IsValid)
            {
                account.MobileServiceClientToken = await LoginClientWithTokenAsync(client, account.AccessToken);

                await SaveAccountInSecureStore(account);

                return account;
            }

            // Else login a new user
            return await LoginUnknownUserAsync(client);
        }

        /// <summary>
        /// Log in a new user
        /// </summary>
        /// <param name="client">Mobile service client</param>
        /// <returns>New account object</returns>
        protected virtual async Task<AADAccount> LoginUnknownUserAsync(IMobileServiceClient client)
        {
            // Re-initialize the authentication context - in case the tenent id setting has changed by the user
            _authenticationContext = new Lazy<AuthenticationContext>(() => new AuthenticationContext(_providerOptions.Value.Authority));

            // Tokens cached for other services under the previous user must not outlive the switch
            // to a new user.
            _cacheProvider.Value.Clear();

            // A failure to clear cookies is logged but not rethrown, so the login still goes
            // ahead.
            try
            {
                await _clearCookies.Value.Clear();
            }
            catch (Exception e)
            {
                _logger.Value.Log(AnalyticsName.Environment, $"Clearing cookies failed - {nameof(AADLoginProvider)}.{nameof(LoginUnknownUserAsync)}", e, LogPriority.High);
            }

            AuthenticationResult authResults = await Authenticate();

            string mobileServiceClientToken = await LoginClientWithTokenAsync(client, authResults.AccessToken);

            AADAccount account = CreateAccountFromToken(authResults.AccessToken, mobileServiceClientToken);

            await SaveAccountInSecureStore(account);

            return account;
        }

        /// <summary>
        /// Log into backend using AAD token.
        /// </summary>
        /// <param name="client">Mobile service client.</param>
        /// <param name="aadToken">the AAD token.</param>
        /// <returns>A mobile service authentication token.</returns>
        protected virtual async Task<string> LoginClientWithTokenAsync(IMobileServiceClient client, string aadToken)
        {
            // The AAD access token is sent under "access_token" to the WindowsAzureActiveDirectory
            // provider, which returns the backend session token.
            var tokenPayload = new JObject { ["access_token"] = aadToken };

            var authDelegate = await client.LoginAsync(MobileServiceAuthenticationProvider.WindowsAzureActiveDirectory, tokenPayload);
            return authDelegate.MobileServiceAuthenticationToken;
        }

        /// <inheritdoc />
        public override async Task RemoveTokenFromSecureStore()
        {
            _logger.Value.Log(AnalyticsName.Environment, $"Clearing token cache - {nameof(AADLoginProvider)}.{nameof(RemoveTokenFromSecureStore)}");

            await base.RemoveTokenFromSecureStore();
            // The old context's token cache must be cleared before the context is replaced.
            // Reading Value here creates a context if none was created yet.
            _authenticationContext.Value.TokenCache.Clear();

            // Re-initialize the authentication context - in case the tenent id setting has changed by the user
            _authenticationContext =
                new Lazy<AuthenticationContext>(() => new AuthenticationContext(_providerOptions.Value.Authority));

            _cacheProvider.Value.Clear();

            try
            {
                await _clearCookies.Value.Clear();
            }
            catch (Exception e)
            {
                _logger.Value.Log(AnalyticsName.Environment, $"Clear cookies failed - {nameof(AADLoginProvider)}.{nameof(RemoveTokenFromSecureStore)}", e, LogPriority.High);
            }
        }

        #region Helpers

        /// <summary>
        /// Gets cached token or adds a new one to the cache.
        /// </summary>
        /// <param name="cacheKey">Token cache key.</param>
        /// <param name="fnc">Token generating function.</param>
        /// <returns>Awaitable token generation task.</returns>
        private async Task<AuthenticationResult> GetCachedToken(string cacheKey, Func<Task<AuthenticationResult>> fnc)
        {
            return await _cacheProvider.Value
                                       .GetItem(cacheKey,
                                                async () =>
                                                {
                                                    AuthenticationResult authenticationResult = await fnc()
                                                                                                    .ConfigureAwait(
                                                                                                        false);
                                                    // The flag is true only for a non-null result with a
                                                    // non-empty access token, so the cache provider can
                                                    // tell a usable token from a failed authentication.
                                                    return new ValueFactoryResult<AuthenticationResult>(
                                                        authenticationResult,
                                                        authenticationResult != null &&
                                                        !string.IsNullOrEmpty(authenticationResult.AccessToken));
                                                });
        }

        /// <summary>
        /// Uses platform authenticator to authenticate and obtain access token.
        /// </summary>
        /// <param name="serviceId">Service ID if multiple access is required.</param>
        /// <returns>Awaitable authentication task.</returns>
        private async Task<AuthenticationResult> Authenticate(string serviceId = null)
        {
            // A null serviceId is used for the main sign-in; GetAuthToken passes adAppId to get a
            // token for a specific service. The current context is read at call time, so a
            // replaced context applies.
            return await _platformAuthenticator.Value
                                               .GetAuthenticationResultAsync(_providerOptions.Value
                                                                           , _authenticationContext.Value
                                                                           , serviceId).ConfigureAwait(false);
        }

        #endregion
    }
}
