/*
 * Base class for login providers. Subclasses supply the store key, the login and token calls, and
 * how an account is built from its tokens. This class saves both tokens as one JSON value in the
 * secure store and reads them back.
 */
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Authentication
{
    /// <summary>
    /// Keeps the account's tokens in the secure store under AccountServiceName and rebuilds the
    /// account from them.
    /// </summary>
    public abstract class LoginProviderBase<TAccount> : ILoginProvider<TAccount>
        where TAccount : IAccount
    {
        /// <summary>
        /// Lazy, so the secure store is first resolved when a save, read or remove needs it.
        /// </summary>
        private readonly Lazy<ISecureStorage> _secureStorage;

        protected LoginProviderBase(Lazy<ISecureStorage> secureStorage)
        {
            _secureStorage = secureStorage ?? throw new ArgumentNullException(nameof(secureStorage));
        }

        public abstract string AccountServiceName { get; }

        public abstract Task<TAccount> LoginAsync(IMobileServiceClient client);

        public abstract Task<TAccount> RefreshLoginAsync(IMobileServiceClient client);

        public abstract Task<string> GetAuthToken(string adAppId);

        protected abstract TAccount CreateAccountFromToken(string token, string mobileServiceClientToken = null);

        public virtual async Task<TAccount> RetrieveAccountFromSecureStore()
        {
            var stored = await _secureStorage.Value.GetAsync(AccountServiceName);
            // When nothing is stored, or the stored value is empty, the method returns
            // default(TAccount) without parsing anything.
            if (string.IsNullOrEmpty(stored))
                return default(TAccount);

            var tokens = JObject.Parse(stored);
            // These keys must match the ones SaveAccountInSecureStore writes; a key that is
            // missing reads as null.
            return CreateAccountFromToken((string)tokens[nameof(IAccount.AccessToken)], (string)tokens[nameof(IAccount.MobileServiceClientToken)]);
        }

        public virtual Task SaveAccountInSecureStore(TAccount account)
        {
            var tokens = new JObject
            {
                [nameof(IAccount.AccessToken)] = account.AccessToken,
                [nameof(IAccount.MobileServiceClientToken)] = account.MobileServiceClientToken
            };
            return _secureStorage.Value.SetAsync(AccountServiceName, tokens.ToString());
        }

        public virtual Task RemoveTokenFromSecureStore()
        {
            // The result of Remove is ignored, and the returned task is already complete.
            _secureStorage.Value.Remove(AccountServiceName);
            return Task.CompletedTask;
        }
    }
}
