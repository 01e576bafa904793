/*
 * Provides a demo-mode attachment service over local storage. Files live under the current
 * environment's local storage root, in a subfolder named by the subclass, and attachments record
 * paths relative to that root. Cloud work is simulated by changing CloudStatus and returning true,
 * while local work is real: CreateAttachment copies a media file into a folder and builds a new
 * attachment, and SaveAttachments exports files either one by one into a folder or as one zip.
 * Subclasses supply GetInstance, the base folder name and the persistence and sync members. Path
 * helpers fetch the root on every call, so a change of current environment changes where paths
 * resolve.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Mocks.Services.Attachments;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Exceptions;
using PCLExt.FileStorage.Extensions;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attachments
{
    /// <summary>
    /// Every path helper here joins the environment's local storage root with either
    /// GetLocalStorageBaseFolder or an attachment's LocalStoragePath.
    /// </summary>
    public abstract class MockBaseAttachmentService<T> : IBaseAttachmentService<T>
        where T : IBaseAttachment
    {
        /// <summary>
        /// Marker path for attachments with no real file behind them; OpenAttachmentAsync refuses
        /// any attachment whose LocalStoragePath equals it.
        /// </summary>
        public static readonly string FakeLocalStoragePath = "fakepath";

        private readonly IFileSystemHelper _fileSystemHelper;

        /// <summary>
        /// The Lazy dependencies are null-checked here but only resolved on first use of .Value, so
        /// a failing registration surfaces at that later call rather than at construction.
        /// </summary>
        public MockBaseAttachmentService(Lazy<IFileServiceClient> fileServiceClient, Lazy<IMediaTools> mediaTools, Lazy<IConnectivity> connectivity, Lazy<IAttachmentSettings> attachmentSettings, Lazy<ILocalEnvironmentService> scopeService, Lazy<IFileCategoryService> fileCategoryService, ILocalizer localizer, IFileSystemHelper fileSystemHelper)
        {
            CloudFileService = fileServiceClient ?? throw new ArgumentNullException(nameof(fileServiceClient));
            ConnectivityService = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            AttachmentSettings = attachmentSettings ?? throw new ArgumentNullException(nameof(attachmentSettings));
            LocalEnvironmentService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            MediaService = mediaTools ?? throw new ArgumentNullException(nameof(mediaTools));
            FileCategoryService = fileCategoryService ?? throw new ArgumentNullException(nameof(fileCategoryService));

            // Starts empty; like IsSynchronizing, it only changes if a subclass updates it.
            SynchronizingIds = new List<string>();
            Localizer = localizer;
            _fileSystemHelper = Ensure.NotNull(fileSystemHelper, nameof(fileSystemHelper));
        }

        protected Lazy<IAttachmentSettings> AttachmentSettings { get; }

        protected Lazy<IFileServiceClient> CloudFileService { get; }

        protected Lazy<IConnectivity> ConnectivityService { get; }

        protected Lazy<IFileCategoryService> FileCategoryService { get; }

        protected Lazy<ILocalEnvironmentService> LocalEnvironmentService { get; }

        protected Lazy<IMediaTools> MediaService { get; }

        private ILocalizer Localizer { get; }
        public bool IsSynchronizing { get; protected set; }
        public IList<string> SynchronizingIds { get; }

        #region Faked logic

        /// <summary>
        /// Copies the media file into localFolder and returns a new attachment describing it; the
        /// attachment is not persisted here.
        /// </summary>
        protected async Task<T> CreateAttachment(IMediaInfo mediaInfo, IndmAttachmentType attachmentType, IFolder localFolder, string uploadFilePath)
        {
            string relativeLocalStoragePath = "";

            // The target name is derived from the file-name part of uploadFilePath, but the bytes
            // copied come from mediaInfo.AppStoragePath.
            string fileSystemName = await localFolder.GetUniqueFileSystemNameAsync(Path.GetFileName(uploadFilePath));
            var targetFilePath = Path.Combine(localFolder.Path, fileSystemName);
            await new FileFromPath(mediaInfo.AppStoragePath).CopyAsync(targetFilePath);
            // The stored path is the folder's path relative to the local storage root plus the
            // file name, which GetFullLocalStoragePathAsync later joins back onto the root.
            relativeLocalStoragePath = Path.Combine(await GetRelativePath(localFolder.Path), fileSystemName);

            var creatorId = GetCurrentCreatorId();

            var fileCategory = await FileCategoryService.Value.GetDefaultFileCategoryAsync();

            var attachment = GetInstance();
            attachment.Id = Ulid.NewUlid().ToString();
            // The name is the stored file name only, without folder parts.
            attachment.Name = fileSystemName;
            attachment.LastUpdatedAt = DateTime.UtcNow;
            attachment.CreatorId = creatorId;
            attachment.LocalStoragePath = relativeLocalStoragePath;
            attachment.AttachmentType = attachmentType;
            attachment.OnlineStorageUrl = null;
            // Marked Downloaded because the content already exists locally and there is no online
            // URL.
            attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
            attachment.FileCategory = fileCategory;
            return attachment;
        }

        protected async Task UpdateMedia(T attachment, IMediaInfo mediaInfo)
        {

            if (!string.IsNullOrEmpty(attachment.OnlineStorageUrl))
            {
                var file = await CloudFileService.Value.DownloadFileAsync(attachment.OnlineStorageUrl);

            }
        }

        #endregion

        #region IBaseAttachmentService<T> Members

        public async Task<Stream> GetAttachmentStreamAsync(T attachment, bool canCreateCopy = false)
        {

            // A missing stored path and an empty resolved path both throw
            // InvalidOperationException instead of returning null.
            if (attachment.LocalStoragePath.IsNullOrEmpty())
                throw new InvalidOperationException($"Unable to open file '{attachment}'");

            string fullLocalStoragePath = await GetFullLocalStoragePathAsync(attachment);
            if (!fullLocalStoragePath.IsNullOrEmpty())
                return await new FileFromPath(fullLocalStoragePath)
                               .OpenAsync(PCLExt.FileStorage.FileAccess.Read);
            else
                throw new InvalidOperationException($"Unable to open file '{attachment}'");
        }

        public string GetCurrentCreatorId()
        {
            return LocalEnvironmentService.Value.CurrentUser.Id;
        }

        public IndmAttachmentUsageType GetDefaultAttachmentType()
        {

            return AttachmentSettings.Value.DefaultAttachmentUsageType;
        }

        public async Task<string> GetDownloadLinkAsync(T attachment, TimeSpan linkLifeTime)
        {
            // Returns descriptive text instead of a URL; linkLifeTime only appears in it, e.g. two
            // days gives "Link life time: 2 days".
            return await Task.FromResult($"Demo Fake Attachment: {attachment.Name} | Download link: {attachment.LocalStoragePath} | Link life time: {linkLifeTime.TotalDays} days");
        }

        /// <summary>
        /// The only permission check with a condition; the Can* checks below return true for any
        /// input.
        /// </summary>
        public bool CanDelete(T attachment)
        {
            return attachment != null;
        }

        public bool CanDownload(T attachment, bool ignoreConnectionSettings = false)
        {
            return true;
        }

        public bool CanSyncContent(T attachment, bool ignoreConnectionSettings = false)
        {
            return true;
        }

        public bool CanUpload(T attachment, bool ignoreConnectionSettings = false)
        {
            return true;
        }

        public async Task<bool> ExistsOnLocalStorage(T attachment)
        {
            // Looks up LocalStorageFileName in the base folder, which GetLocalStorageFolder
            // creates if absent, so this check can itself create an empty folder.
            if (attachment == null || string.IsNullOrEmpty(attachment.LocalStoragePath))
                return false;

            var folder = await GetLocalStorageFolder();
            return await folder.CheckExistsAsync(attachment.LocalStorageFileName) == ExistenceCheckResult.FileExists;
        }

        public abstract Task DeleteAttachmentAsync(T attachment);

        public abstract Task DeleteLocalAttachmentsAsync();

        public async Task<bool> ShouldRequestDownloadAsync(T attachment)
        {
            // True when the status asks for a download or, failing that, when the file is absent
            // locally; the existence check only runs in the second case.
            bool shouldRequest = attachment.CloudStatus == AttachmentCloudStatus.ToDownload;
            if (!shouldRequest)
                shouldRequest = !(await ExistsOnLocalStorage(attachment));

            return shouldRequest;
        }

        public async Task<Result<string>> SaveAttachments(List<T> attachments, SaveFileParams saveParams)
        {
            // Returns Ok with a null value when there is nothing to save or no parameters;
            // otherwise the value is the target folder (directory mode) or the written zip path.
            if (!(attachments?.Any() ?? false) || saveParams == null)
                return Result.Ok<string>(null);

            IFolder targetFolder;
            try
            {
                // In Downloads mode a platform location is chosen, with a uniquely named subfolder
                // for directory exports; otherwise TargetName must be an existing folder path.
                if (saveParams.IsInDownloadsFolder)
                {
                    if (saveParams.IsDirectory)
                    {
                        // On iOS the exported files go to the app's Documents root; on other
                        // platforms they go to an "CALLAREL" folder under Downloads.
                        if (Device.RuntimePlatform == Device.iOS)
                            targetFolder = await new DocumentsRootFolder().CreateFolderAsync(saveParams.TargetName, CreationCollisionOption.GenerateUniqueName);
                        else
                            targetFolder = await new FolderFromPath(_fileSystemHelper.GetDownloadsPath()).CreateFolderAsync(Path.Combine("CALLAREL", saveParams.TargetName), CreationCollisionOption.GenerateUniqueName);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        targetFolder = new DocumentsRootFolder();
                    }
                    else
                    {
                        targetFolder = await new FolderFromPath(_fileSystemHelper.GetDownloadsPath()).CreateFolderAsync("CALLAREL", CreationCollisionOption.OpenIfExists);
                    }
                }
                else
                {
                    string targetFolderPath = saveParams.TargetName;
                    if (targetFolderPath.Contains("raw:"))
                        targetFolderPath = targetFolderPath.Split(new[] { "raw:" }, StringSplitOptions.RemoveEmptyEntries)[1];

                    targetFolder = new FolderFromPath(targetFolderPath);
                    // Only this branch checks existence; the Downloads branches create or open
                    // their folder.
                    if (!targetFolder.Exists)
                        return Result.Fail(Localizer.GetText("Err_CannotAccessTargetFolder", targetFolderPath));
                }
            }
            catch (Exception ex)
            {
                // Any exception while resolving the folder ends the call before any file is
                // copied.
                return Result.Fail(new FileCopyTargetFolderError().CausedBy(ex))
                             .Log(AnalyticsName.FileCopy, LogLevel.Information);
            }

            // Directory mode copies each file on its own and goes on after a failure.
            if (saveParams.IsDirectory)
            {
                Result<string> result = Result.Ok<string>(targetFolder.Path);
                foreach (var attachment in attachments)
                {
                    try
                    {
                        var sourceFile = new FileFromPath(await GetFullLocalStoragePathAsync(attachment));
                        string targetFilePath = Path.Combine(targetFolder.Path, attachment.Name);
                        await sourceFile.CopyAsync(targetFilePath, NameCollisionOption.GenerateUniqueName);
                    }
                    catch (Exception ex)
                    {
                        // The first failure replaces the Ok result with a FileCopyError; later
                        // failures only add their own error, so one result lists every file that
                        // failed.
                        if (result.IsSuccess)
                            result = Result.Fail(new FileCopyError());

                        result.WithError(new Error(Localizer.GetText("Err_FailedToCopyAttachment0", attachment.Name)).CausedBy(ex))
                              .Log(AnalyticsName.FileCopy, LogLevel.Information);
                    }
                }

                // The success message is added only if every copy succeeded.
                if (result.IsSuccess)
                    result.WithSuccess(Localizer.GetText("Msg_FilesCopiedTo0", targetFolder.Path));

                return result;
            }

            try
            {
                // Archive mode: the zip is built in the temp folder under a GUID name, then copied
                // to the target and the temp file deleted.
                var tempFolder = new TempRootFolder();
                string tempFilepath = Path.Combine(tempFolder.Path, $"{Guid.NewGuid()}.zip");
                using (var zipArchive = ZipFile.Open(tempFilepath, ZipArchiveMode.Create))
                {
                    foreach (var attachment in attachments)
                    {
                        string sourceFilePath = await GetFullLocalStoragePathAsync(attachment);
                        // Entries are flat and named by attachment Name, so no folder structure is
                        // kept in the archive.
                        zipArchive.CreateEntryFromFile(sourceFilePath, attachment.Name, CompressionLevel.Optimal);
                    }
                }

                string targetPath = Path.ChangeExtension(saveParams.TargetName, "zip");
                string targetBaseName = Path.GetFileNameWithoutExtension(targetPath);
                int counter = 1;
                // Picks the first free name: TargetName "Report.pdf" gives "Report.zip", then
                // "Report(1).zip", "Report(2).zip" while those exist in the target folder.
                while (await targetFolder.CheckExistsAsync(targetPath) == ExistenceCheckResult.FileExists)
                    targetPath = Path.ChangeExtension(string.Format("{0}({1})", targetBaseName, counter++), "zip");

                targetPath = Path.Combine(targetFolder.Path, targetPath);
                var tempZipFile = new FileFromPath(tempFilepath);
                await tempZipFile.CopyAsync(targetPath, NameCollisionOption.ReplaceExisting);
                await tempZipFile.DeleteAsync();

                return Result.Ok<string>(targetPath)
                             .WithSuccess(Localizer.GetText("Msg_FilesCopiedTo0", targetPath));
            }
            catch (Exception ex)
            {
                // Any failure while zipping or copying yields one error for the whole archive
                // rather than per file.
                return Result.Fail(new FileCopyError().CausedBy(ex))
                             .WithError(Localizer.GetText("Err_FailedToArchiveAttachments"))
                             .Log(AnalyticsName.FileCopy, LogLevel.Information);
            }
        }

        public Task<Result> CanCreateAttachment()
        {
            return Task<Result>.FromResult(Result.Ok());
        }

        public Task<string> GetUniqueAttachmentName(T attachment)
        {
            // Returns the current name unchanged; no uniqueness check is made.
            return System.Threading.Tasks.Task.FromResult(attachment.Name);
        }

        public async Task<bool> DownloadContentFromCloudAsync(T attachment)
        {
            // Simulated download: only the status changes and no content is fetched.
            attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
            return true;
        }

        public abstract Task InsertAttachmentAsync(T attachment);

        public abstract Task<T> UpdateAttachmentAsync(T attachment);

        public abstract Task<T> UpdateAttachmentAsync(T attachment, IMediaInfo mediaInfo);

        public async Task OpenAttachmentAsync(T attachment)
        {
            // Opens through the media tools with the full path; a null attachment, an empty path
            // or FakeLocalStoragePath all throw NotImplementedException.
            if (attachment != null && !attachment.LocalStoragePath.IsNullOrEmpty() && attachment.LocalStoragePath != FakeLocalStoragePath)
            {
                string fullLocalStoragePath = await GetFullLocalStoragePathAsync(attachment);
                await MediaService.Value.OpenFile(fullLocalStoragePath);
            }
            else
            {
                throw new NotImplementedException("Can't open fake document in demo mode");
            }
        }

        protected async Task<bool> UploadContentToCloudAsync(T attachment)
        {
            // Simulated upload, mirroring DownloadContentFromCloudAsync: marks Uploaded and
            // reports success.
            attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
            return true;
        }

        protected abstract T GetInstance();

        #endregion

        #region Protected methods

        protected async Task DeleteAttachmentsBaseFolder()
        {
            // Deletes the subclass's base folder under the current root; a missing folder is
            // ignored, and other errors reach the caller.
            var localRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            try
            {
                var baseFolder = await localRootFolder.GetFolderAsync(GetLocalStorageBaseFolder());
                await baseFolder.DeleteAsync();
            }
            catch (FolderNotFoundException) { }
        }

        protected async Task<bool> DeleteLocalFile(T attachment)
        {
            // An attachment with no stored path counts as already deleted.
            if (attachment.LocalStoragePath.IsNullOrEmpty())
                return true;

            string localFullPath = await GetFullLocalStoragePathAsync(attachment);
            return await DeleteFile(localFullPath);
        }

        /// <summary>
        /// Returns true when the path is empty, the file is absent or deletion succeeds, and false
        /// for any other exception, so false always means a real failure.
        /// </summary>
        protected async Task<bool> DeleteFile(string path)
        {
            if (path.IsNullOrEmpty())
                return true;

            try
            {
                var file = new FileFromPath(path);
                if (file.Exists)
                    await file.DeleteAsync();

                return true;
            }
            catch (Exception ex)
            {
                if (ex is PCLExt.FileStorage.Exceptions.FileNotFoundException)
                    return true;

                return false;
            }
        }

        protected abstract string GetLocalStorageBaseFolder();

        public async Task<string> GetFullLocalStoragePathAsync(T attachment)
        {
            var localRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            // Path.Combine returns the second part unchanged when it is rooted, so an absolute
            // LocalStoragePath bypasses the root.
            return Path.Combine(localRootFolder.Path, attachment.LocalStoragePath);
        }

        public async Task<IFolder> GetLocalStorageFolder()
        {
            var localRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            // OpenIfExists makes repeated calls return the same folder, creating it only the first
            // time.
            return await localRootFolder.CreateFolderAsync(GetLocalStorageBaseFolder(), CreationCollisionOption.OpenIfExists);
        }

        public async Task<string> GetRelativePath(string fullPath)
        {
            var localRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            return fullPath.GetRelativePath(localRootFolder.Path);
        }

        /// <summary>
        /// Same as the attachment overload, for a bare relative path.
        /// </summary>
        protected async Task<string> GetFullLocalStoragePathAsync(string attachmentsLocalStoragePath)
        {
            var localRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            return Path.Combine(localRootFolder.Path, attachmentsLocalStoragePath);
        }

        public abstract Task SyncAttachmentAsync(T attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);

        public abstract Task SyncAttachmentsAsync(ICollection<T> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);

        public abstract Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        #endregion

    }
}
