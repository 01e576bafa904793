/*
 * Supplies a fixed demo user as both the current user and the only offline user, with the default
 * thumbnail as its photo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockUserService : IUserService
    {
        /// <summary>
        /// Static, so all instances share it. SetCurrentUserAsync replaces it, which changes
        /// CurrentUser but not _users, which was filled with the first value.
        /// </summary>
        private static UserInfo _demoUser = new UserInfo() {Id = "demo_user@demo-company.example", FullName = "John Doe", FirstName = "John", LastName = "Doe", PhotoPath = Images.UserThumbnailDefault.ToString() };
        static List<UserInfo> _users = new List<UserInfo> { _demoUser };


        /// <summary>
        /// Builds a new object on every read.
        /// </summary>
        public UserInfo UnknownUser => new UserInfo { FullName = "Welcome to CALLAREL", PhotoPath = Images.UserThumbnailDefault.ToString() };

        public UserInfo CurrentUser => _demoUser;

        public List<UserInfo> OfflineUsers => _users;

        public void ClearCurrentUser()
        {

        }

        public async Task<UserInfo> SetCurrentUserAsync(AADAccount account, LocalScope scope, LocalClient client)
        {
            // The account's user principal name becomes the Id. FullName joins the first and last
            // names with one space.
            var userInfo = new UserInfo { Id = account.UserPrincipalName, FirstName = account.FirstName, LastName = account.LastName,  FullName = account.FirstName + " " + account.LastName, PhotoPath = Images.UserThumbnailDefault.ToString() };
            _demoUser = userInfo;
            return userInfo;
        }
    }
}
