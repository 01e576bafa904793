/*
 * Tracks the signed-in user and every user who has signed in on the device, storing both as
 * objects in preferences. SetCurrentUserAsync builds a user from an account. It reuses a recorded
 * photo file that is still on disk, or else downloads the photo from Microsoft Graph into a
 * per-scope, per-client folder. It then stores the user and publishes UserLoggedInEvent. Storing
 * any user other than the unknown placeholder also records it in the offline list, and
 * ClearCurrentUser flags the user for a fresh photo download before falling back to the
 * placeholder.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using FFImageLoading;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class UserService : IUserService
    {
        private static readonly string _currentUserKey = "CurrentUser";

        private readonly Lazy<IPreferencesExtended> _preferences;
        private readonly Lazy<IMsGraphService> _msGraphService;
        private readonly Lazy<IConnectivity> _connectivity;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILocalizer _localizer;
        private readonly IImageService _imageService;

        /// <summary>
        /// Cache of the stored current user; the getter reloads it from preferences while it is
        /// null or equal by value to the placeholder.
        /// </summary>
        private UserInfo _currentUser;
        private readonly string _loggedUsersKey = "LoggedUsers";



        public UserService(ILocalizer localizer, Lazy<IMsGraphService> msGraphService, Lazy<IConnectivity> connectivity, Lazy<IPreferencesExtended> preferences, IImageService imageService, IEventAggregator eventAggregator)
        {
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _msGraphService = msGraphService ?? throw new ArgumentNullException(nameof(msGraphService));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _imageService = imageService ?? throw new ArgumentNullException(nameof(imageService));
            // The placeholder's name comes from the localizer and its photo is the default
            // thumbnail; it is built once per service instance.
            this.UnknownUser = new UserInfo() { FullName = _localizer.GetText("Lbl_WelcomeToCALLAREL"), PhotoPath = Images.UserThumbnailDefault.ToString() };
        }

        public UserInfo UnknownUser { get; }

        public UserInfo CurrentUser
        {
            get
            {
                if (_currentUser == null || _currentUser.Equals(UnknownUser))
                {
                    _currentUser = _preferences.Value.GetObject<UserInfo>(_currentUserKey, UnknownUser);
                }
                return _currentUser;
            }
            private set
            {
                _preferences.Value.SetObject<UserInfo>(_currentUserKey, value);
                // The value is read back from preferences after writing, so the cache holds what
                // the store returns, falling back to the given value.
                _currentUser = _preferences.Value.GetObject<UserInfo>(_currentUserKey, value);
                if (value != null && !value.Equals(UnknownUser))
                {
                    _AddToOfflineUsers(value);
                }
            }
        }

        public List<UserInfo> OfflineUsers
        {
            get
            {
                // Each read goes to preferences with an empty list as the default, so changes
                // persist only when assigned through the setter, as _AddToOfflineUsers does.
                return _preferences.Value.GetObject(_loggedUsersKey, new List<UserInfo>());

            }

            private set
            {
                _preferences.Value.SetObject(_loggedUsersKey, value);
            }
        }

        public async Task<UserInfo> SetCurrentUserAsync(AADAccount account, LocalScope scope, LocalClient client)
        {
            // A null or invalid account returns null without touching the current user or
            // publishing anything.
            if (account == null || !account.IsValid)
            {
                return null;
            }

            // The user principal name becomes the Id that matches entries in the offline list;
            // DownloadPhoto starts true until a photo is found.
            UserInfo newUser = new UserInfo()
            {
                Id = account.UserPrincipalName,
                FirstName = account.FirstName,
                LastName = account.LastName,
                FullName = $@"{account.FirstName} {account.LastName}",
                DownloadPhoto = true
            };


            var userAccount = OfflineUsers.FirstOrDefault(t => t.Id == newUser.Id);
            // The cached photo is reused only when the entry has a path, is not flagged for
            // download and the file still exists; any error while checking is ignored and the
            // download below is tried instead.
            if (userAccount != null && !userAccount.PhotoPath.IsNullOrEmpty() && userAccount.DownloadPhoto == false)
            {
                //If cache available,and optimization succeed, just set internal properties
                try
                {
                    var photoFile = new FileFromPath(userAccount.PhotoPath);

                    if (photoFile.Exists)
                    {
                        newUser.PhotoPath = userAccount.PhotoPath;
                        newUser.DownloadPhoto = false;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            // When offline and no cached file is found, the user is stored with DownloadPhoto
            // still true and no photo path set.
            if (newUser.DownloadPhoto && _connectivity.Value.IsConnected())
            {

                var photoSaved = false;

                //------Access to MsGraph-----
                try
                {

                    byte[] photoBytes = await _msGraphService.Value.GetUserPhotoAsync();
                    if (photoBytes != null && photoBytes.Length > 0)
                    {
                        var folderUsersPhoto = await _GetUsersPhotoFolder(scope, client);
                        string userPhotoPath = await _SavePhotoAsync(folderUsersPhoto, _GetUserPhotoFileName(account.UserPrincipalName), photoBytes);
                        newUser.PhotoPath = userPhotoPath;
                        newUser.DownloadPhoto = false;

                        photoSaved = true;
                    }

                 }
                catch (Exception ex)
                {
                    //ignored
                }

                // A failed or empty download leaves the user flagged for a later download, with
                // the placeholder's default photo.
                if (!photoSaved)
                {
                    newUser.DownloadPhoto = true;
                    newUser.PhotoPath = UnknownUser.PhotoPath;

                }

            }

            // Storing through the setter persists the user and adds or replaces its offline entry
            // before subscribers are notified of the login.
            CurrentUser = newUser;
            _eventAggregator.GetEvent<UserLoggedInEvent>().Publish(newUser);
            return newUser;
        }

        public void ClearCurrentUser()
        {
            // Value comparison, so a deserialised copy of the unknown user also returns
            // here.
            if (UnknownUser.Equals(CurrentUser))
            {
                return;
            }

            // The flag is saved into the offline entry, so the next sign-in of this user downloads
            // the photo again instead of reusing the file.
            CurrentUser.DownloadPhoto = true;

            _AddToOfflineUsers(CurrentUser);

            _imageService.InvalidateMemoryCache();

            // Setting the placeholder persists it but leaves the offline list unchanged, because
            // the setter skips the placeholder.
            this.CurrentUser = UnknownUser;
        }

        private void _AddToOfflineUsers(UserInfo user)
        {
            var offlineUsers = this.OfflineUsers;
            // Entries are matched by Id, so a second sign-in replaces the earlier entry in place
            // instead of adding a duplicate.
            var offlineUser = offlineUsers.FirstOrDefault(x => x.Id == user.Id);
            if (offlineUser == null)
            {
                offlineUsers.Add(user);
            }
            else
            {
                offlineUsers[offlineUsers.IndexOf(offlineUser)] = user;
            }
            this.OfflineUsers = offlineUsers;
        }

        private string _GetUserPhotoFileName(string userId)
        {
            // Dots become underscores before ToCleanFileName runs, so "a.b" is passed on as "a_b",
            // and ".jpg" is appended to the result.
            return userId.Replace('.', '_').ToCleanFileName() + ".jpg";
        }

        private async Task<string> _SavePhotoAsync(IFolder folder, string photoFileName, byte[] bytes)
        {
            if (bytes == null)
            {
                // Returns an empty string when there are no bytes or the file cannot be created;
                // if the write fails after creation, the file's path is still returned.
                return string.Empty;
            }
            string path = string.Empty;
            try
            {
                var file = await folder.CreateFileAsync(photoFileName, CreationCollisionOption.ReplaceExisting);
                path = file.Path;
                using (var photoStream = await file.OpenAsync(FileAccess.ReadAndWrite))
                {
                    await photoStream.WriteAsync(bytes, 0, bytes.Length);
                }
                return file.Path;
            }
            catch (Exception ex)
            {
                //on error just return path
                return path;
            }

        }

        private async Task _DeleteUserPhotoFromLocalStorageAsync(string photoPath)
        {
            if (string.IsNullOrEmpty(photoPath))
            {
                return;
            }
            try
            {
                var photoFile = new FileFromPath(photoPath);

                if (photoFile.Exists)
                {
                    await photoFile.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                //ignored
            }
        }

        private async Task<IFolder> _GetUsersPhotoFolder(LocalScope scope, LocalClient client)
        {
            // root/ScopeID/ClientID
            if (scope == null || client == null)
            {
                return await _GetUsersPhotoFolderSafe();
            }
            LocalRootFolder local = new LocalRootFolder();

            // Folder names pass through ToCleanFileName and existing folders are opened rather
            // than recreated, so repeated saves land in the same place.
            var scopesFolder = await local.CreateFolderAsync(scope.Id.ToCleanFileName(), CreationCollisionOption.OpenIfExists);
            if (scopesFolder.Path.IsNullOrEmpty())
            {
                return await _GetUsersPhotoFolderSafe();
            }

            var clientsFolder = await scopesFolder.CreateFolderAsync(client.Id.ToCleanFileName(), CreationCollisionOption.OpenIfExists);
            if (clientsFolder.Path.IsNullOrEmpty())
            {
                return await _GetUsersPhotoFolderSafe();
            }

            return clientsFolder;
        }

        private async Task<IFolder> _GetUsersPhotoFolderSafe()
        {
            LocalRootFolder local = new LocalRootFolder();
            return await local.CreateFolderAsync("Users", CreationCollisionOption.OpenIfExists);
        }

    }
}
