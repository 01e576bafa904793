namespace ALTEVO.CALLAREL.Client.Authentication
{
    using System.Threading.Tasks;
    using WELDAVIK.Cloud.Extention.Client.Contracts;
    using Microsoft.WindowsAzure.MobileServices;

    /// <summary>
    /// Provides login function and acts as DelegatingHandler for MobileServiceClient.
    /// </summary>
    /// <typeparam name="TAccount">Account type.</typeparam>
    public interface ILoginProvider<TAccount> : IDelegateTokenProvider
        where TAccount : IAccount
    {
        /// <summary>
        /// Retrieves and deserializes the account from the device secure store.
        /// </summary>
        /// <returns>An awaitable task containing the saved account info.</returns>
        Task<TAccount> RetrieveAccountFromSecureStore();

        /// <summary>
        /// Saves and serializes the account to the device secure store.
        /// </summary>
        /// <param name="account">The account to save to the secure store.</param>
        /// <returns>An awaitable task.</returns>
        Task SaveAccountInSecureStore(TAccount account);

        /// <summary>
        /// Remove the token from secure storage.
        /// </summary>
        /// <returns>An awaitable task.</returns>
        Task RemoveTokenFromSecureStore();

        /// <summary>
        /// Logs in into the Azure Active Directory and logs into the azure backend.
        /// If a saved session is present, tries to reuse it instead of refreshing the login.
        /// </summary>
        /// <param name="client">The mobile service client which will be logged into.</param>
        /// <returns>An awaitable task containing the <see cref="TAccount"/> with logon data.</returns>
        Task<TAccount> LoginAsync(IMobileServiceClient client);

        /// <summary>
        /// Refreshes the login by calling Azure Active Directory to obtain an access token and Azure Backend to log into mobile service.
        /// </summary>
        /// <param name="client">The mobile service client which will be logged into.</param>
        /// <returns>An awaitable task containing the <see cref="TAccount"/> with logon data.</returns>
        Task<TAccount> RefreshLoginAsync(IMobileServiceClient client);
    }
}
