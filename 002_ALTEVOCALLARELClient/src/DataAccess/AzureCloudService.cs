/*
 * Handles sign-in, token refresh, sign-out and identity lookup against an Azure Mobile Apps
 * backend. Every operation first gets the client from a factory that is created lazily on first
 * use. It then delegates either to the login provider or to the client itself. The identity list
 * from /.auth/me is the only state kept here, and logout resets it.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.DataAccess {
    public class AzureCloudService<TAccount> : ICloudService<TAccount>
        where TAccount : IAccount {

        /// <summary>
        /// Caches the result of /.auth/me after the first successful call, and it is cleared
        /// on logout.
        /// </summary>
        private List<AppServiceIdentity> identities;

        private readonly Lazy<IMobileServiceClientFactory> _clientFactory;

        protected ILoginProvider<TAccount> _loginProvider { get; }

        public AzureCloudService(
            ICloudServiceOptions options,
            ILoginProvider<TAccount> loginProvider,
            Lazy<IMobileServiceClientFactory> clientFactory) {
            _clientFactory = clientFactory;
            _loginProvider = loginProvider;
        }

        public IMobileServiceClientFactory ClientFactory => _clientFactory.Value;

        /// <summary>
        /// Gets the client first so the provider logs in against it; the account returned is
        /// whatever the provider yields.
        /// </summary>
        public virtual async Task<TAccount> LoginAsync() {
            var client = await ClientFactory.GetInstanceAsync();
            var login = await _loginProvider.LoginAsync(client)
                .ConfigureAwait(continueOnCapturedContext: false);

            return login;
        }

        public virtual async Task<TAccount> RefreshLoginAsync() {
            var client = await ClientFactory.GetInstanceAsync();
            var refreshToken = await _loginProvider.RefreshLoginAsync(client)
                .ConfigureAwait(continueOnCapturedContext: false);
            return refreshToken;
        }

        /// <summary>
        /// Copies the client's authentication token onto the account's access token.
        /// </summary>
        protected virtual void UpdateRefreshedToken(TAccount account, MobileServiceUser mobileServiceUser) {
            account.AccessToken = mobileServiceUser.MobileServiceAuthenticationToken;
        }

        public virtual async Task LogoutAsync() {
            identities = null;
            // Returns without signing out when there is no user or no token, so calling logout
            // twice is harmless.
            if ((await ClientFactory?.GetInstanceAsync())?.CurrentUser == null || 
                (await ClientFactory?.GetInstanceAsync())?.CurrentUser.MobileServiceAuthenticationToken == null)
                return;
            // The token is removed from the secure store before the client logs out; if that
            // removal throws, the client logout is skipped.
            await _loginProvider.RemoveTokenFromSecureStore();
            await (await ClientFactory.GetInstanceAsync()).LogoutAsync();
        }

        public virtual async Task LoginAsync(User user) {
            // Logs in with the custom provider, sending the user serialised to a JSON object.
            await (await ClientFactory.GetInstanceAsync()).LoginAsync("custom", JObject.FromObject(user));
        }

        public virtual async Task<AppServiceIdentity> GetIdentityAsync() {
            if ((await ClientFactory.GetInstanceAsync()).CurrentUser == null ||
                (await ClientFactory.GetInstanceAsync()).CurrentUser?.MobileServiceAuthenticationToken == null) {
                // Thrown before any network call when there is no user or no token.
                throw new InvalidOperationException("Not Authenticated");
            }

            identities ??= await (await ClientFactory.GetInstanceAsync()).InvokeApiAsync<List<AppServiceIdentity>>(
                "/.auth/me",
                default
            );


            // An empty list is cached like any other and not fetched again until logout, so later
            // calls keep returning the default value.
            return identities.FirstOrDefault();
        }
    }
}
