/*
 * Describes one user's local environment under a scope and a client. It holds the user's sync,
 * license, version and upgrade state and resolves where the data lives on the device. The storage
 * folder is the local root, then a scope folder, then a client folder, each created on demand. The
 * database file is named from UserId plus ".db" inside that client folder. Equality and hashing
 * use the composed Id and UserId.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using ALTEVO.CALLAREL.Client.Upgrade;
using WELDAVIK.DataModel.Domain.Data;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class LocalEnvironment : ILocalEnvironment
    {
        private const string _localDbFileExtension = ".db";

        
        /// <summary>
        /// For example, Scope "S", Client "C" and UserId "U" give "S_C_U". A missing scope or
        /// client leaves an empty segment, as in "_C_U".
        /// </summary>
        public string Id
        {
            get { return $"{Scope?.Id}_{Client?.Id}_{UserId}"; }
        }
        public string UserId { get; set; }
        public string DeviceAppId { get; set; }

        public bool IsDeprecated { get; set; } = false;

        public DateTimeOffset? LastCompleteSync { get; set; } = null;
        public LicenseInfo License { get; set; }
        public LocalScope Scope { get; set; }
        public LocalClient Client { get; set; }
        public string TenantId { get; set; }
        public VersionCode Version { get; set; }
        public UpgradeState UpgradeState { get; set; }

        public AppSettingsInfo AppSettingsInfo { get; set; }

        public async Task<string> GetDbFullPathAsync()
        {
            // The folder is resolved first and the user's file name is added to it. For the
            // example above this gives a path ending in "S/C/U.db", with names passed through
            // ToCleanFileName.
            return System.IO.Path.Combine((await GetLocalFolder()).Path, _GetDbName());
        }

        public async Task<IFolder> GetLocalStorageRootFolderAsync()
        {
            return await GetLocalFolder();
        }

        /// <summary>
        /// Returns null when Scope or Client is unset, or when a created folder reports an empty
        /// path. OpenIfExists makes repeated calls reuse existing folders.
        /// </summary>
        private async Task<IFolder> GetLocalFolder()
        {
            if (Scope == null || Client == null)
            {
                return null;
            }
            var localRootFolder = new LocalRootFolder();
            string scopeFolderName = Scope.Id.ToCleanFileName();
            var scopeFolder = await localRootFolder.CreateFolderAsync(scopeFolderName, CreationCollisionOption.OpenIfExists);
            if (scopeFolder.Path.IsNullOrEmpty())
            {
                return null;
            }

            string clientFolderName = Client.Id.ToCleanFileName();
            var clientFolder = await scopeFolder.CreateFolderAsync(clientFolderName, CreationCollisionOption.OpenIfExists);

            if (clientFolder.Path.IsNullOrEmpty())
            {
                return null;
            }
            return clientFolder;
        }

        private string _GetDbName()
        {
            // No name can be formed until a user is assigned, so a null or empty UserId throws.
            if (string.IsNullOrEmpty(UserId))
            {
                throw new ArgumentNullException(nameof(UserId), "Can't resolve local database name because scope was not assigned to logged user");
            }
            return UserId.ToCleanFileName() + _localDbFileExtension;
        }

        public override bool Equals(object obj)
        {
            LocalEnvironment other = obj as LocalEnvironment;
            if (other == null)
            {
                return false;
            }
            // Only the identity counts, and License, sync and upgrade state are ignored.
            return Id == other.Id && UserId == other.UserId; 
        }

        public override int GetHashCode()
        {
            // Id is always a non-null interpolated string, so it always contributes to the hash.
            int hash = 17;
            if (Id != null) hash = hash * 23 + Id.GetHashCode();
            if (UserId != null) hash = hash * 23 + UserId.GetHashCode();
            return hash;
        }

        /// <summary>
        /// The deleted folder belongs to a scope and client pair, not to a single user, so it holds
        /// the database files of any user under that pair.
        /// </summary>
        public async Task CleanLocalStorageAsync()
        {
            var folder = await GetLocalStorageRootFolderAsync();
            await folder.DeleteAsync();
        }
        public DbInfo DbInfo { get; set; }

        public bool IsLastSyncFailed { get; set; } = false;

        public bool CanDisplayEnvironmentCheckDialog { get; set; } = true;
    }
}
