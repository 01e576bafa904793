/*
 * Declares sign-in and sign-out against a cloud backend, generic over an account type that must
 * implement IAccount.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;


namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface ICloudService<TAccount> where TAccount : IAccount
    {
        IMobileServiceClientFactory ClientFactory { get; }
        Task<TAccount> LoginAsync();
        Task LogoutAsync();

        /// <summary>
        /// Unlike the parameterless overload, this one returns no account.
        /// </summary>
        Task LoginAsync(User user);
        Task<AppServiceIdentity> GetIdentityAsync();
    }
}
