/*
 * Declares the current user, a placeholder unknown user and a list of offline users. It also
 * declares setting the current user from an AAD account, scope and client, and clearing it.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IUserService
    {
        UserInfo UnknownUser { get; }
        UserInfo CurrentUser { get; }
        List<UserInfo> OfflineUsers { get; }

        Task<UserInfo> SetCurrentUserAsync(AADAccount account, LocalScope scope, LocalClient client);
        void ClearCurrentUser();
    }
}
