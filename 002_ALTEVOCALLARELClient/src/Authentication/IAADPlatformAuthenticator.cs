namespace ALTEVO.CALLAREL.Client.Authentication
{
    using System.Threading.Tasks;
    using Microsoft.IdentityModel.Clients.ActiveDirectory;

    /// <summary>
    /// Provides platform specific calls for AAD authentication.
    /// </summary>
    public interface IAADPlatformAuthenticator
    {
        /// <summary>
        /// Gets a token from AAD.
        /// </summary>
        /// <param name="options">Aad options contract.</param>
        /// <param name="authContext">Authentication context.</param>
        /// <param name="serviceID">Service id if multiple access is required.</param>
        /// <returns>Awaitable AAD token.</returns>
        Task<AuthenticationResult> GetAuthenticationResultAsync(IAADOptions options, AuthenticationContext authContext, string serviceID = null);
    }
}
