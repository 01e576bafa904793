/*
 * Holds the shared attachment logic behind a generic attachment service: it builds new attachment
 * records from picked media, resolves their files against the current environment's local storage
 * root, moves content to and from the cloud file service, exports copies to a folder or a zip
 * archive, and syncs content according to each attachment's cloud status. Subclasses supply
 * persistence, deletion, naming and the storage base folder through the abstract members. Local
 * paths are stored relative to the storage root and joined with it again on each access. The
 * collection form of SyncContentAsync first fills a shared hash list through UpdateMd5Hashes, and
 * DownloadContentFromCloudAsync then reads that list to decide whether a download can be skipped.
 */
using PCLExt.FileStorage;
using PCLExt.FileStorage.Exceptions;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client;
using WELDAVIK.FileService.Client.Services;
using WELDAVIK.Cloud.FileService.Shared.Dto;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using FluentResults;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    using ALTEVO.CALLAREL.Client.DataAccess;

    /// <summary>
    /// T must be a reference type implementing IBaseAttachment; all file and cloud state is read
    /// from and written onto the T instances, and saving those changes goes through the abstract
    /// update methods.
    /// </summary>
    public abstract class BaseAttachmentService<T> : IBaseAttachmentService<T> where T : class, IBaseAttachment
    {
        /// <summary>
        /// Used only to find the platform downloads path when saving outside iOS.
        /// </summary>
        private readonly IFileSystemHelper _fileSystemHelper;
        /// <summary>
        /// When true, SyncContentAsync does not publish the per-attachment syncing event. It is
        /// never assigned in this class, so derived classes control it.
        /// </summary>
        protected bool _isGeneralSyncingProcess;
        /// <summary>
        /// Holds the response of the last UpdateMd5Hashes call and is replaced on every call; it is
        /// null until the first call. DownloadContentFromCloudAsync looks entries up by
        /// OnlineStorageUrl.
        /// </summary>
        private IList<FileHashDto> _fileHashList;

        /// <summary>
        /// Every Lazy dependency and the event aggregator is null-checked, but the localizer is
        /// stored unchecked. The Lazy wrappers resolve their services on the first access to Value.
        /// </summary>
        public BaseAttachmentService(
            Lazy<IFileServiceClient> fileServiceClient,
            Lazy<IMediaService> mediaService,
            Lazy<IConnectivity> connectivity,
            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<IFileCategoryService> fileCategoryService,
            Lazy<IAnalyticLogger> logger,
            IEventAggregator eventAggregator,
            ILocalizer localizer,
            IFileSystemHelper fileSystemHelper)
        {
            CloudFileService = fileServiceClient ?? throw new ArgumentNullException(nameof(fileServiceClient));
            ConnectivityService = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            AttachmentSettings = attachmentSettings ?? throw new ArgumentNullException(nameof(attachmentSettings));
            LocalEnvironmentService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            MediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            FileCategoryService = fileCategoryService ?? throw new ArgumentNullException(nameof(fileCategoryService));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            EventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            // Starts empty; SyncContentAsync adds ids before a transfer and removes them in its
            // finally block.
            SynchronizingIds = new List<string>();
            Localizer = localizer;
            _fileSystemHelper = Ensure.NotNull(fileSystemHelper, nameof(fileSystemHelper));
        }

        public bool IsSynchronizing { get; protected set; }

        /// <summary>
        /// Ids of attachments whose content transfer is in progress. It is a plain list, and
        /// duplicates are avoided only by the Contains check before each Add.
        /// </summary>
        public IList<string> SynchronizingIds { get; }

        protected Lazy<IAttachmentSettings> AttachmentSettings { get; }


        protected Lazy<IFileServiceClient> CloudFileService { get; }

        protected Lazy<IConnectivity> ConnectivityService { get; }

        protected Lazy<IFileCategoryService> FileCategoryService { get; }

        protected Lazy<ILocalEnvironmentService> LocalEnvironmentService { get; }

        protected Lazy<IAnalyticLogger> Logger { get; }

        protected Lazy<IMediaService> MediaService { get; }
        protected IEventAggregator EventAggregator { get; }
        private ILocalizer Localizer { get; }

        public abstract Task InsertAttachmentAsync(T attachment);

        public abstract Task<T> UpdateAttachmentAsync(T attachment);

        public abstract Task<T> UpdateAttachmentAsync(T attachment, IMediaInfo mediaInfo);
        /// <summary>
        /// Called for every attachment that shares a cloud URL with one just synced, so the copied
        /// file fields are stored without a second download.
        /// </summary>
        protected abstract Task<T> UpdateLocalAttachmentAsync(T attachment);

        /// <summary>
        /// Factory for the empty T that CreateAttachment fills in.
        /// </summary>
        protected abstract T GetInstance();

        /// <summary>
        /// Returns an unsaved T with status ToUpload; the caller must insert it. It throws when no
        /// file category exists, when the media is null, empty or over the size limit, or when no
        /// relative path can be resolved.
        /// </summary>
        protected async Task<T> CreateAttachment(IMediaInfo mediaInfo, IndmAttachmentType attachmentType, IFolder localFolder, string uploadFilePath)
        {
            // Checking categories first means nothing is copied into storage when the attachment
            // could not be created anyway.
            var canCreate = await CanCreateAttachment();
            if (canCreate.IsFailed)
            {
                throw new Exception(canCreate.Errors.FirstOrDefault()?.Message);
            }

            if (mediaInfo == null)
            {
                throw new ArgumentNullException("Media for new Attachment is null");
            }

            // The limit is inclusive: with a 10 MB limit a file of exactly 10 MB passes, while 10
            // MB plus one byte throws.
            if (mediaInfo.Length > AttachmentSettings.Value.MaxUploadFileSize)
            {
                throw new InvalidAttachmentSizeException("File size exceeded maximum allowed file size", mediaInfo.Length, AttachmentSettings.Value.MaxUploadFileSize);
            }

            if (mediaInfo.Length == 0)
            {
                throw new InvalidAttachmentSizeException("File doesn't contain any data", mediaInfo.Length, AttachmentSettings.Value.MaxUploadFileSize);
            }

            string attachmentRelativeFilePath;

            // When the media is outside the target folder, it is copied there under its FileName
            // and the attachment points to the copy. For example, /cache/img.jpg with localFolder
            // root/Attachments becomes root/Attachments/img.jpg.
            if (Path.GetDirectoryName(mediaInfo.AppStoragePath) != localFolder.Path)
            {
                var filePath = Path.Combine(localFolder.Path, mediaInfo.FileName);
                var newFile = await new FileFromPath(mediaInfo.AppStoragePath).CopyAsync(filePath);
                attachmentRelativeFilePath = await GetRelativePath(newFile?.Path);
            }
            else
            {
                // The media already lives in the target folder, so its own path is used without
                // copying.
                attachmentRelativeFilePath = await GetRelativePath(mediaInfo.AppStoragePath);
            }

            // Stops when neither branch produced a relative path, so no record is built without a
            // local file reference.
            if (attachmentRelativeFilePath.IsNullOrEmpty())
            {
                throw new InvalidOperationException("Unknown local file path for attachment");
            }

            // The default category is assigned without a check; CanCreateAttachment only verified
            // that the category list is not empty.
            var defaultFileCategory = await FileCategoryService.Value.GetDefaultFileCategoryAsync();

            var newAttachment = GetInstance();

            newAttachment.LocalStoragePath = attachmentRelativeFilePath;
            newAttachment.LocalLibraryStoragePath = mediaInfo.LibraryStoragePath;
            newAttachment.UploadFilePath = uploadFilePath;
            newAttachment.Name = mediaInfo.Name;
            newAttachment.MimeType = mediaInfo.MimeType;
            // A failed MD5 calculation is logged and leaves Md5 unset; creation still goes on.
            try
            {
                newAttachment.Md5 = await mediaInfo.GetMD5Async();
            }
            catch (Exception e)
            {
                Logger.Value.Log(AnalyticsName.Error, $"Cannot calculate MD5 for attachment '{newAttachment.LocalStoragePath}'", e, LogPriority.High);
            }

            newAttachment.FileSize = mediaInfo.Length;
            // ToUpload routes the attachment into the upload branch of SyncContentAsync.
            newAttachment.CloudStatus = AttachmentCloudStatus.ToUpload;
            newAttachment.AttachmentType = attachmentType;
            newAttachment.CreatorId = GetCurrentCreatorId();
            newAttachment.FileCategoryId = defaultFileCategory.Id;
            newAttachment.UsageType = GetDefaultAttachmentType();

            return newAttachment;
        }

        /// <summary>
        /// Replaces the file-related fields with those of the new media and marks the attachment
        /// ToUpload again. Nothing happens for null media; the file is not copied and the change is
        /// not saved here.
        /// </summary>
        protected async Task UpdateMedia(T attachment, IMediaInfo mediaInfo)
        {
            if (mediaInfo != null)
            {
                attachment.Name = mediaInfo.Name;
                attachment.CreatorId = GetCurrentCreatorId();
                // Unlike CreateAttachment, the media is not copied into the storage folder, so its
                // current path is made relative to the root as it is.
                attachment.LocalStoragePath = await GetRelativePath(mediaInfo.AppStoragePath);
                attachment.LocalLibraryStoragePath = mediaInfo.LibraryStoragePath;
                attachment.MimeType = mediaInfo.MimeType;
                attachment.FileSize = mediaInfo.Length;
                try
                {
                    attachment.Md5 = await mediaInfo.GetMD5Async();
                }
                catch (Exception e)
                {
                    Logger.Value.Log(AnalyticsName.Error, $"Cannot calculate MD5 for attachment '{attachment.LocalStoragePath}'", e, LogPriority.High);
                }
                attachment.CloudStatus = AttachmentCloudStatus.ToUpload;
            }
        }

        /// <summary>
        /// Downloads the content first when it is missing locally, then opens a read stream that
        /// the caller must dispose. Both a failed download and an unresolvable path throw
        /// FileNotExistsException.
        /// </summary>
        public async Task<Stream> GetAttachmentStreamAsync(T attachment, bool canCreateCopy = false)
        {
            if (!await ExistsOnLocalStorage(attachment))
            {
                if (!await DownloadContentFromCloudAsync(attachment))
                {
                    throw new FileNotExistsException($"Unable to open/download file, Local path: '{attachment}', online URI: '{attachment.OnlineStorageUrl}'");
                }
            }

            var fullFileName = await GetFullLocalStoragePathAsync(attachment);
            // With canCreateCopy, the file is copied to temp storage under a new GUID name that
            // keeps the extension, for example "<guid>.pdf". The returned stream then reads that
            // copy and not the stored file.
            if (canCreateCopy)
            {
                var fileExtension = Path.GetExtension(fullFileName);
                fullFileName = await MediaService.Value.CopyToTempAsync(fullFileName, $"{Guid.NewGuid()}{fileExtension}");
            }

            // An empty path here comes from a blank LocalStoragePath or a copy that returned
            // nothing; both end in the exception below.
            if (!fullFileName.IsNullOrEmpty())
            {
                return await (new FileFromPath(fullFileName)).OpenAsync(PCLExt.FileStorage.FileAccess.Read);
            }

            throw new FileNotExistsException($"Unable to open/download file, Local path: '{attachment}', online URI: '{attachment.OnlineStorageUrl}'");
        }

        public abstract Task<string> GetUniqueAttachmentName(T attachment);

        public string GetCurrentCreatorId() => LocalEnvironmentService.Value.CurrentUser.Id;

        public IndmAttachmentUsageType GetDefaultAttachmentType() => AttachmentSettings.Value.DefaultAttachmentUsageType;

        /// <summary>
        /// Returns null for a zero lifetime or a missing online URL; otherwise it asks the cloud
        /// service for a link that is valid for linkLifeTime.
        /// </summary>
        public async Task<string> GetDownloadLinkAsync(T attachment, TimeSpan linkLifeTime)
        {
            if (linkLifeTime == default || string.IsNullOrEmpty(attachment.OnlineStorageUrl))
            {
                return null;
            }
            return await CloudFileService.Value.GetDownloadFileUriAsync(attachment.OnlineStorageUrl, linkLifeTime);
        }

        /// <summary>
        /// Appends an increasing counter before the extension until the name is free. Example:
        /// "a.pdf" with existing ["a.pdf", "a(1).pdf"] tries "a(1).pdf" and then returns
        /// "a(2).pdf". The suffix is always built from the original name, so counters never pile
        /// up, and the comparison is case-sensitive.
        /// </summary>
        protected string _GetUniqueAttachmentName(string name, List<string> existingNames)
        {
            var result = name;
            int i = 1;
            while (existingNames.Any(x => x == result))
            {
                var fileName = Path.GetFileNameWithoutExtension(name);
                var extension = Path.GetExtension(name);
                result = $"{fileName}({i++}){extension}";
            }

            return result;
        }

        /// <summary>
        /// Only the user who created an attachment may delete it.
        /// </summary>
        public bool CanDelete(T attachment)
        {
            return attachment != null && attachment.CreatorId == GetCurrentCreatorId();
        }

        /// <summary>
        /// Requires an online URL in addition to the status-based connection check.
        /// </summary>
        public bool CanDownload(T attachment, bool ignoreConnectionSettings = false)
        {
            return attachment != null
                && !attachment.OnlineStorageUrl.IsNullOrEmpty()
                && CanSyncContent(attachment, ignoreConnectionSettings);
        }

        /// <summary>
        /// Dereferences attachment without a null check; CanDownload and CanUpload test for null
        /// before calling it.
        /// </summary>
        public bool CanSyncContent(T attachment, bool ignoreConnectionSettings = false)
        {
            return _CanSyncContent(attachment.CloudStatus, ignoreConnectionSettings);
        }

        /// <summary>
        /// Requires a local path, because the upload reads from local storage.
        /// </summary>
        public bool CanUpload(T attachment, bool ignoreConnectionSettings = false)
        {
            return attachment != null
                && !attachment.LocalStoragePath.IsNullOrEmpty()
                && CanSyncContent(attachment, ignoreConnectionSettings);
        }

        /// <summary>
        /// Returns false for a null attachment, an empty path, any exception, or a path that exists
        /// as something other than a file.
        /// </summary>
        public async Task<bool> ExistsOnLocalStorage(T attachment)
        {
            if (attachment == null || string.IsNullOrEmpty(attachment.LocalStoragePath))
            {
                return false;
            }

            try
            {
                var localStorageRootFolder = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
                var checkResult = await localStorageRootFolder.CheckExistsAsync(attachment.LocalStoragePath);
                return checkResult == ExistenceCheckResult.FileExists;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when the status asks for a download or when the local file is missing, even if the
        /// status says Downloaded or Uploaded.
        /// </summary>
        public async Task<bool> ShouldRequestDownloadAsync(T attachment)
        {
            var shouldRequestDownload = attachment.CloudStatus == AttachmentCloudStatus.ToDownload;
            if (!shouldRequestDownload)
            {
                shouldRequestDownload = !await ExistsOnLocalStorage(attachment);
            }

            return shouldRequestDownload;
        }

        /// <summary>
        /// First resolves the target folder, then either copies each file into it (directory mode)
        /// or packs all files into one zip archive (file mode). Empty input or missing parameters
        /// give Ok(null) without touching the disk.
        /// </summary>
        public async Task<Result<string>> SaveAttachments(List<T> attachments, SaveFileParams saveParams)
        {
            if (attachments?.Any() != true || saveParams == null)
            {
                return Result.Ok((string)null);
            }

            IFolder targetFolder;
            try
            {
                // On iOS the Documents root stands in for a downloads folder; on other platforms a
                // "CALLAREL" folder under the downloads path is used, plus a TargetName subfolder
                // in directory mode.
                if (saveParams.IsInDownloadsFolder)
                {
                    if (saveParams.IsDirectory)
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            targetFolder = await new DocumentsRootFolder().CreateFolderAsync(saveParams.TargetName);
                        }
                        else
                        {
                            targetFolder = await new FolderFromPath(_fileSystemHelper.GetDownloadsPath()).CreateFolderAsync(Path.Combine("CALLAREL", saveParams.TargetName));
                        }
                    }
                    else
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            targetFolder = new DocumentsRootFolder();
                        }
                        else
                        {
                            targetFolder = await new FolderFromPath(_fileSystemHelper.GetDownloadsPath()).CreateFolderAsync("CALLAREL", CreationCollisionOption.OpenIfExists);
                        }
                    }
                }
                else
                {
                    string targetName = saveParams.TargetName;
                    if (targetName.Contains("raw:"))
                    {
                        targetName = targetName.Split(new[] { "raw:" }, System.StringSplitOptions.RemoveEmptyEntries)[1];
                    }
                    targetFolder = new FolderFromPath(targetName);
                    // A missing folder is reported as a localized failure, not an exception.
                    if (!targetFolder.Exists)
                    {
                        return Result.Fail(Localizer.GetText("Err_CannotAccessTargetFolder", targetName));
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception raised while the folder is being resolved becomes a
                // FileCopyTargetFolderError result.
                return Result.Fail(new FileCopyTargetFolderError().CausedBy(e)).Log(AnalyticsName.FileCopy);
            }

            // The result starts as Ok with the folder path. The first failure replaces it with
            // Fail(FileCopyError), and each failure adds its own error while the loop goes on with
            // the remaining attachments.
            if (saveParams.IsDirectory)
            {
                var result = Result.Ok((string)targetFolder.Path);
                foreach (var attachment in attachments)
                {
                    try
                    {
                        if (!await ExistsOnLocalStorage(attachment))
                        {
                            // The download result is ignored; if the file is still missing, the
                            // copy below throws and is recorded as a failure.
                            await DownloadContentFromCloudAsync(attachment);
                        }
                        var file = new FileFromPath(Path.Combine((await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).Path, attachment.LocalStoragePath));
                        // Path.GetFileName strips any folder parts from the name, so every file
                        // lands directly in the target folder.
                        var newPath = Path.Combine(targetFolder.Path, Path.GetFileName(attachment.Name));
                        await file.CopyAsync(newPath);
                    }
                    catch (Exception e)
                    {
                        Logger.Value.Log(AnalyticsName.Error, $"Failed to copy attachment {attachment.Name}", e, LogPriority.High);
                        if (result.IsSuccess)
                        {
                            result = Result.Fail(new FileCopyError());
                        }

                        result.WithError(new FluentResults.Error(Localizer.GetText("Err_FailedToCopyAttachment0", attachment.Name)).CausedBy(e)).Log(AnalyticsName.FileCopy);
                    }
                }

                if (result.IsSuccess)
                {
                    result.WithSuccess(Localizer.GetText("Msg_FilesCopiedTo0", targetFolder.Path));
                }

                return result;
            }
            else
            {
                try
                {
                    // The archive is built in temp storage under a GUID name and only copied to
                    // the target once it is complete.
                    var tempPath = new TempRootFolder();
                    var tempFilepath = Path.Combine(tempPath.Path, $"{Guid.NewGuid()}.zip");
                    using (var archive = ZipFile.Open(tempFilepath, ZipArchiveMode.Create))
                    {
                        foreach (var attachment in attachments)
                        {
                            // Missing content is downloaded first; if it is still absent,
                            // CreateEntryFromFile throws and the whole archive fails.
                            if (!await ExistsOnLocalStorage(attachment))
                            {
                                await DownloadContentFromCloudAsync(attachment);
                            }

                            archive.CreateEntryFromFile(Path.Combine((await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).Path, attachment.LocalStoragePath), Path.GetFileName(attachment.Name), CompressionLevel.Optimal);
                        }
                    }

                    // Picks a free archive name. For example, "Report" becomes "Report.zip", then
                    // "Report(1).zip" and "Report(2).zip" while earlier names exist.
                    var targetPath = Path.ChangeExtension(saveParams.TargetName, "zip");
                    int counter = 1;
                    while (await targetFolder.CheckExistsAsync(targetPath) == ExistenceCheckResult.FileExists)
                    {
                        targetPath = $"{Path.ChangeExtension(saveParams.TargetName, null)}({counter++}).zip";
                    }

                    targetPath = Path.Combine(targetFolder.Path, targetPath);

                    var tempZipFile = new FileFromPath(tempFilepath);
                    // ReplaceExisting only matters if a file with that name appears between the
                    // existence check and the copy.
                    await tempZipFile.CopyAsync(targetPath, NameCollisionOption.ReplaceExisting);
                    await tempZipFile.DeleteAsync();

                    // The returned value is the full path of the created archive.
                    return Result.Ok(targetPath).WithSuccess(Localizer.GetText("Msg_FilesCopiedTo0", targetPath));
                }
                catch (Exception e)
                {
                    Logger.Value.Log(AnalyticsName.Error, "Failed to archive attachments", e, LogPriority.High);
                    // Unlike directory mode, any single failure fails the whole archive operation.
                    return Result.Fail(new FileCopyError().CausedBy(e)).WithError(Localizer.GetText("Err_FailedToArchiveAttachments")).Log(AnalyticsName.FileCopy);
                }
            }
        }
        /// <summary>
        /// Creation is allowed only when at least one file category exists.
        /// </summary>
        public async Task<Result> CanCreateAttachment()
        {
            var availableCategories = await this.FileCategoryService.Value.GetFileCategoriesAsync();
            return availableCategories.Any()
                ? Result.Ok()
                : Result.Fail(new NoFileCategoryAvailableError());
        }
        private bool _CanSyncContent(AttachmentCloudStatus cloudStatus, bool ignoreConnectionSettings = false)
        {
            if (ignoreConnectionSettings)
            {
                return true;
            }

            switch (cloudStatus)
            {
                case AttachmentCloudStatus.ToUpload:
                    return _IsConnectedBy(AttachmentSettings.Value.UploadAttachmentsBy);
                case AttachmentCloudStatus.ToDownload:
                case AttachmentCloudStatus.Downloaded:
                    return _IsConnectedBy(AttachmentSettings.Value.DownloadAttachmentsBy);
                case AttachmentCloudStatus.ToDelete:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Always returns true, ViaWifiOrDesktop needs a WiFi or Ethernet profile, and any other
        /// value returns false.
        /// </summary>
        private bool _IsConnectedBy(SyncByConnectionType allowedConnectionType = SyncByConnectionType.Always)
        {
            switch (allowedConnectionType)
            {
                case SyncByConnectionType.Always:
                    return true;
                case SyncByConnectionType.ViaWifiOrDesktop:
                    return ConnectivityService.Value.ConnectionProfiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi) || ConnectivityService.Value.ConnectionProfiles.Contains(Xamarin.Essentials.ConnectionProfile.Ethernet);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true when the content is present, or was downloaded and saved, and false
        /// otherwise. The attachment is updated through UpdateAttachmentAsync only after a real
        /// download.
        /// </summary>
        public async Task<bool> DownloadContentFromCloudAsync(T attachment)
        {
            string attachmentLocalPath = null;

            // Only Downloaded or Uploaded attachments may skip the transfer; every other status
            // always downloads.
            if (attachment.CloudStatus == AttachmentCloudStatus.Downloaded || attachment.CloudStatus == AttachmentCloudStatus.Uploaded)
            {
                // Matches on the exact OnlineStorageUrl string, the same value UpdateMd5Hashes
                // sends as FileName. An entry for this URL forces a fresh download even if the
                // local file exists.
                var fileHash = _fileHashList?.FirstOrDefault(x => x.FileName == attachment.OnlineStorageUrl);
                bool fileCompletelyDownloaded = fileHash == null && (await ExistsOnLocalStorage(attachment));
                if (fileCompletelyDownloaded)
                {
                    return true;
                }

                // A reported error is logged. A missing blob ends with false, while other errors
                // still fall through to a download attempt.
                if (fileHash != null && !fileHash.Error.IsNullOrWhiteSpace())
                {
                    Logger.Value.Log(AnalyticsName.FileDownload, $"Download file properties failed - {attachment.OnlineStorageUrl}", fileHash.Error);
                    if (fileHash.Error.Contains("x-ms-error-code: BlobNotFound"))
                    {
                        return false;
                    }
                }
            }

            attachmentLocalPath = await _DownloadAsync(attachment);
            if (!attachmentLocalPath.IsNullOrEmpty())
            {
                // When no media info can be built, false is returned and the attachment stays
                // unchanged, although the downloaded file remains on disk.
                var newMedia = MediaService.Value.GetMediaInfo(attachmentLocalPath, attachment.Name);
                if (newMedia != null)
                {
                    attachment.LocalStoragePath = await GetRelativePath(attachmentLocalPath);
                    attachment.MimeType = newMedia.MimeType;
                    attachment.FileSize = newMedia.Length;

                    Logger.Value.Log(AnalyticsName.FileDownloadSize, $"{attachment.OnlineStorageUrl}|{attachment.FileInfo}", LogType.Counter, LogLevel.Information, LogPriority.None);

                    try
                    {
                        attachment.Md5 = await newMedia.GetMD5Async();
                    }
                    catch (Exception e)
                    {
                        Logger.Value.Log(AnalyticsName.Error, $"Cannot calculate MD5 for attachment '{attachment.LocalStoragePath}'", e, LogPriority.High);
                    }
                    // Marked Downloaded and saved, so later syncs treat the content as present.
                    attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
                    await UpdateAttachmentAsync(attachment);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing when the file is missing locally; it never starts a download.
        /// </summary>
        public async Task OpenAttachmentAsync(T attachment)
        {
            if (await ExistsOnLocalStorage(attachment))
            {
                var fileName = await GetFullLocalStoragePathAsync(attachment);
                await MediaService.Value.OpenFileAsync(fileName, attachment.Name);
            }
        }

        /// <summary>
        /// On success, marks the attachment Uploaded, sets its online URL to UploadFilePath when
        /// one is given, and saves it. Exceptions from _UploadAsync reach the caller.
        /// </summary>
        protected async Task<bool> UploadContentToCloudAsync(T attachment)
        {
            if (await _UploadAsync(attachment))
            {
                attachment.CloudStatus = AttachmentCloudStatus.Uploaded;

                attachment.OnlineStorageUrl = attachment.UploadFilePath ?? attachment.OnlineStorageUrl;

                await UpdateAttachmentAsync(attachment);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the stored LocalStorageFileName when set, so a repeated download overwrites the
        /// same file. Otherwise it builds a GUID name with the URL's extension, for example
        /// ".../photo.jpg" becomes "&lt;guid&gt;.jpg".
        /// </summary>
        private string _GetDownloadLocalStorageFileName(T attachment)
        {
            //We can not use attachment currrent file name because a remote file can have a not unique name in specific container
            if (attachment.LocalStorageFileName == null)
            {
                var extension = Path.GetExtension(attachment.OnlineStorageUrl);
                return Guid.NewGuid().ToString() + extension;
            }
            else
            {
                return attachment.LocalStorageFileName;
            }
        }

        /// <summary>
        /// Streams the cloud file into the storage base folder and returns its full path, or null
        /// for a null attachment or any failure. A missing remote file also triggers the subclass
        /// deletion when deleteLocalIfRemoteNotExists is set.
        /// </summary>
        private async Task<string> _DownloadAsync(T attachment, bool deleteLocalIfRemoteNotExists = false)
        {
            if (attachment == null)
            {
                return null;
            }

            try
            {
                using (Logger.Value.LogTimedAnalytic(AnalyticsName.FileMeasuredDownload, $"{attachment.OnlineStorageUrl}"))
                {
                    using (var inputStream = await CloudFileService.Value.DownloadFileAsync(attachment.OnlineStorageUrl))
                    {
                        var localFolder = await GetLocalStorageFolder();
                        var fileName = _GetDownloadLocalStorageFileName(attachment);
                        // ReplaceExisting lets a repeated download with the same local name
                        // overwrite the earlier file.
                        var file = await localFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
                        using (var fileStream = await file.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
                        {
                            inputStream.CopyTo(fileStream);
                        }

                        return file?.Path;
                    }
                }
            }
            catch (FileNotExistsException e)
            {
                Logger.Value.Log(AnalyticsName.FileDownload, $"File doesn't exists in cloud storage - {attachment.Name} - {attachment.OnlineStorageUrl}", e, LogPriority.High);

                if (deleteLocalIfRemoteNotExists)
                {
                    await DeleteNotExistingAttachmentAsync(attachment);
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Value.Log(AnalyticsName.FileDownload, $"Download file - {attachment.Name} - {attachment.OnlineStorageUrl}", e, LogPriority.High);
                return null;
            }
        }

        /// <summary>
        /// Returns null when there is no online URL or the remote file is missing; other exceptions
        /// propagate.
        /// </summary>
        private async Task<FileProperties> _GetCloudFilePropertiesAsync(T attachment, bool deleteLocalIfRemoteNotExists = false)
        {
            if (attachment.OnlineStorageUrl.IsNullOrEmpty())
            {
                return null;
            }

            try
            {
                var cloudFileProperties = await CloudFileService.Value.GetFilePropertiesAsync(attachment.OnlineStorageUrl);
                return cloudFileProperties;
            }
            catch (FileNotExistsException e)
            {
                Logger.Value.Log(AnalyticsName.FileDownload, $"File doesn't exists in cloud storage - {attachment.Name} - {attachment.OnlineStorageUrl}", e, LogPriority.High);

                if (deleteLocalIfRemoteNotExists)
                {
                    await DeleteNotExistingAttachmentAsync(attachment);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false, after logging, when the local file or the upload target is missing. Any
        /// exception during the transfer is logged and rethrown.
        /// </summary>
        private async Task<bool> _UploadAsync(T attachment)
        {
            if (!await ExistsOnLocalStorage(attachment))
            {
                Logger.Value.Log(AnalyticsName.FileUpload, $"Can't upload. File doesn't exists on local storage - {attachment.Name}");
                return false;
            }

            // UploadFilePath takes precedence; without it the existing online URL is used as the
            // target.
            var uploadFilePath = attachment.UploadFilePath ?? attachment.OnlineStorageUrl;
            if (uploadFilePath.IsNullOrEmpty())
            {
                Logger.Value.Log(AnalyticsName.FileUpload, $"Can't upload. Upload file path is empty - {attachment.Name}");
                return false;
            }

            try
            {
                Logger.Value.Log(AnalyticsName.FileUploadSize, $"{uploadFilePath}|{attachment.FileInfo}", LogType.Counter, LogLevel.Information, LogPriority.None);

                using (Logger.Value.LogTimedAnalytic(AnalyticsName.FileMeasuredUpload, uploadFilePath))
                {
                    var localFile = new FileFromPath(await GetFullLocalStoragePathAsync(attachment));

                    // Checks the joined full path again, after ExistsOnLocalStorage has already
                    // checked it against the storage root.
                    if (!localFile.Exists)
                    {
                        Logger.Value.Log(AnalyticsName.FileUpload, $"Can't upload. File doesn't exist - {attachment.Name} |{attachment.LocalStoragePath} ");
                        return false;
                    }

                    using (var fileStream = await localFile.OpenAsync(PCLExt.FileStorage.FileAccess.Read))
                    {
                        await CloudFileService.Value.UploadFileAsync(uploadFilePath, fileStream);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Value.Log(AnalyticsName.FileUpload, $"Upload file to cloud storage failed - {attachment.LocalStoragePath} ", e, LogPriority.High);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Removes the whole base folder under the storage root; a folder that is already gone is
        /// ignored.
        /// </summary>
        protected async Task DeleteAttachmentsBaseFolder()
        {
            var root = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            try
            {
                var attachmentBaseFolder = await root.GetFolderAsync(GetLocalStorageBaseFolder());
                await attachmentBaseFolder.DeleteAsync();
            }
            catch (FolderNotFoundException) { }
        }

        /// <summary>
        /// Deletes the library copy first and then the local copy; both results are ignored.
        /// </summary>
        protected async Task DeleteAttachmentsLocalFiles(T attachment)
        {
            await DeleteLibraryFile(attachment);
            await DeleteLocalFile(attachment);
        }

        /// <summary>
        /// Returns true for an empty path, a missing file or a successful delete, and false, after
        /// logging, for any other error.
        /// </summary>
        protected async Task<bool> DeleteFile(string path)
        {
            if (path.IsNullOrEmpty())
            {
                return true;
            }

            try
            {
                var file = new FileFromPath(path);
                if (file.Exists)
                {
                    await file.DeleteAsync();
                }
                return true;
            }
            catch (Exception e) when (e is PCLExt.FileStorage.Exceptions.FileNotFoundException || e is System.IO.FileNotFoundException)
            {
                return true;
            }
            catch (Exception e)
            {
                Logger.Value.Log(AnalyticsName.FileDelete, $"Delete failed {path}", e, LogPriority.High);
                return false;
            }
        }

        /// <summary>
        /// Returns false when library deletion is disabled, which looks the same to callers as a
        /// failed delete. On success it clears LocalLibraryStoragePath in memory only.
        /// </summary>
        protected async Task<bool> DeleteLibraryFile(T attachment)
        {
            if (!AttachmentSettings.Value.DeleteMediaFromLibrary)
            {
                return false;
            }

            if (attachment.LocalLibraryStoragePath.IsNullOrEmpty())
            {
                return true;
            }

            if (await DeleteFile(attachment.LocalLibraryStoragePath))
            {
                attachment.LocalLibraryStoragePath = null;
                return true;
            }

            return false;
        }

        protected async Task<bool> DeleteLibraryFile(string attachmentsLibraryPath)
        {
            if (!AttachmentSettings.Value.DeleteMediaFromLibrary)
            {
                return false;
            }

            if (attachmentsLibraryPath.IsNullOrEmpty())
            {
                return true;
            }

            return await DeleteFile(attachmentsLibraryPath);
        }

        /// <summary>
        /// Clears LocalStoragePath in memory on success; saving the attachment is left to the
        /// caller.
        /// </summary>
        protected async Task<bool> DeleteLocalFile(T attachment)
        {
            if (attachment.LocalStoragePath.IsNullOrEmpty())
            {
                return true;
            }

            var localFilePath = await GetFullLocalStoragePathAsync(attachment);
            if (await DeleteFile(localFilePath))
            {
                attachment.LocalStoragePath = null;
                return true;
            }

            return false;
        }

        protected async Task<bool> DeleteLocalFile(string attachmentsLocalStoragePath)
        {
            if (attachmentsLocalStoragePath.IsNullOrEmpty())
            {
                return true;
            }

            var localFilePath = await GetFullLocalStoragePathAsync(attachmentsLocalStoragePath);
            return await DeleteFile(localFilePath);
        }

        public async Task<string> GetFullLocalStoragePathAsync(T attachment)
        {
            return await GetFullLocalStoragePathAsync(attachment.LocalStoragePath);
        }

        /// <summary>
        /// Opens the subclass base folder under the storage root and creates it if it is missing.
        /// </summary>
        public async Task<IFolder> GetLocalStorageFolder()
        {
            var localFolder = await (await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync())
                .CreateFolderAsync(GetLocalStorageBaseFolder(), CreationCollisionOption.OpenIfExists);
            return localFolder;
        }

        /// <summary>
        /// Converts a full path to one relative to the current environment's storage root, the form
        /// kept in LocalStoragePath.
        /// </summary>
        public async Task<string> GetRelativePath(string fullPath)
        {
            var root = await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            return fullPath.GetRelativePath(root.Path);
        }

        /// <summary>
        /// Returns null for a blank path. Otherwise it only joins the path with the root and does
        /// not check that the file exists.
        /// </summary>
        protected async Task<string> GetFullLocalStoragePathAsync(string attachmentsLocalStoragePath)
        {
            if (attachmentsLocalStoragePath.IsNullOrWhiteSpace())
            {
                return null;
            }

            var attachmentPath = Path.Combine((await LocalEnvironmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync()).Path, attachmentsLocalStoragePath);

            return attachmentPath;
        }

        public abstract Task DeleteAttachmentAsync(T attachment);


        public abstract Task DeleteLocalAttachmentsAsync();

        protected abstract Task DeleteNotExistingAttachmentAsync(T attachment);

        protected abstract string GetLocalStorageBaseFolder();

        public abstract Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false);

        public abstract Task SyncAttachmentsAsync(ICollection<T> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);

        /// <summary>
        /// Wraps the single attachment in a list and passes it to the subclass collection sync.
        /// </summary>
        public async Task SyncAttachmentAsync(T attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            await SyncAttachmentsAsync(new List<T> { attachment }, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);
        }

        protected abstract Task<bool> CanSyncDataTables(bool ignoreSyncSettings = false);

        protected abstract Task<bool> SyncDataTables(bool ignoreConnectionSettings = false);

        protected abstract Task SyncLocalTables();

        /// <summary>
        /// Uploads need both the data-table sync check and the upload check to pass; downloads need
        /// only the content check. Exceptions from the transfer propagate to the caller.
        /// </summary>
        protected async Task SyncContentAsync(T attachment, bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false)
        {
            if (attachment == null)
            {
                return;
            }

            try
            {
                switch (attachment.CloudStatus)
                {
                    case AttachmentCloudStatus.ToUpload:
                        if (await CanSyncDataTables(ignoreSyncSettings) && CanUpload(attachment, ignoreSyncSettingsContent))
                        {
                            attachment.IsSynchronizing = true;
                            // The per-item syncing event is suppressed during a general sync run.
                            if (!_isGeneralSyncingProcess)
                            {
                                EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(attachment.Id);
                            }
                            if (SynchronizingIds.Contains(attachment.Id) == false)
                            {
                                SynchronizingIds.Add(attachment.Id);
                            }

                            await UploadContentToCloudAsync(attachment);
                        }
                        break;
                    case AttachmentCloudStatus.Downloaded:
                    case AttachmentCloudStatus.ToDownload:
                        if (CanDownload(attachment, ignoreSyncSettingsContent))
                        {
                            attachment.IsSynchronizing = true;
                            if (!_isGeneralSyncingProcess)
                            {
                                EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(attachment.Id);
                            }
                            if (SynchronizingIds.Contains(attachment.Id) == false)
                            {
                                SynchronizingIds.Add(attachment.Id);
                            }

                            await DownloadContentFromCloudAsync(attachment);
                        }
                        break;
                    case AttachmentCloudStatus.Uploaded:
                    case AttachmentCloudStatus.ToDelete:
                    default:
                        return;
                }
            }
            finally
            {
                // The finally block also runs for the early return of Uploaded and ToDelete, so a
                // synced event is published for every non-null attachment even when nothing was
                // transferred.
                string syncingId = SynchronizingIds.FirstOrDefault(x => x == attachment.Id);
                if (syncingId != null)
                {
                    SynchronizingIds.Remove(syncingId);
                }
                attachment.IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(attachment.Id);
            }
        }

        /// <summary>
        /// Uploads or downloads content of attachments according to their Cloud Status
        /// </summary>
        /// <param name="attachments">Attachments to be synced</param>
        /// <param name="ignoreSyncSettings">If true then synchronization is performed without checking IJobAttachmentService.DataTableSyncByConnection</param>
        /// <param name="ignoreSyncSettingsContent">If true then synchronization is performed without checking IJobAttachmentService.MediaSyncByConnection</param>
        protected async Task SyncContentAsync(ICollection<T> attachments, bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false, bool ignoreDownloaded = false)
        {
            // Uploads run before downloads. Failures in either pass are collected and rethrown
            // together at the end instead of stopping the loop.
            if (attachments.IsNullOrEmpty())
            {
                return;
            }

            //Update md5 for attachments, that are to be uploaded
            var attachmentsToUpload = attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.ToUpload).ToList();
            // Later in this method, the download pass calls UpdateMd5Hashes again and replaces
            // this response before any download runs.
            if (attachmentsToUpload.Any())
            {
                await UpdateMd5Hashes(attachmentsToUpload);
            }

            // Each failed upload is recorded and the loop goes on with the next attachment.
            var failedUploads = new List<Exception>();
            foreach (var item in attachmentsToUpload)
            {
                try
                {
                    await SyncContentAsync(item, ignoreSyncSettings, ignoreSyncSettingsContent);
                }
                catch (Exception e)
                {
                    failedUploads.Add(e);
                }
            }

            //All content that is to be downloaded or has been downloaded but is not on the local storage
            List<T> attachmentsDownloadedOrToDownload = attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.ToDownload).ToList();
            if (!ignoreDownloaded)
            {
                attachmentsDownloadedOrToDownload = attachmentsDownloadedOrToDownload.Union(attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.Downloaded).ToList()).ToList();
            }

            //Logging - Check after subproject database recreation
            if (attachmentsDownloadedOrToDownload.Any(a => a.OnlineStorageUrl.IsNullOrWhiteSpace()))
            {
                Logger.Value.Log(AnalyticsName.Error, $"{nameof(BaseAttachmentService<T>)}<{typeof(T).Name}> - There are attachments with online storage path = NULL");
            }
            // Only null URLs are removed here.
            attachmentsDownloadedOrToDownload = attachmentsDownloadedOrToDownload.Where(a => a.OnlineStorageUrl != null).ToList();

            // Removes duplicate URLs after turning backslashes into slashes, so "a\b.jpg" and
            // "a/b.jpg" lead to a single download of the first item found.
            var distinctAttachmentsDownloadedOrToDownload = attachmentsDownloadedOrToDownload.DistinctBy(x => x.OnlineStorageUrl.Replace('\\', '/')).ToList();

            //Download content only once, in case that more attachments have same online storage full path

            if (distinctAttachmentsDownloadedOrToDownload.Any())
            {
                //cloud to add md5 hash and check if file has been fully downloaded
                await UpdateMd5Hashes(distinctAttachmentsDownloadedOrToDownload);
            }

            var failedDownloads = new List<Exception>();
            foreach (var item in distinctAttachmentsDownloadedOrToDownload)
            {
                try
                {
                    await SyncContentAsync(item, ignoreSyncSettings, ignoreSyncSettingsContent);

                    // Copies the synced item's file fields to every other attachment with the same
                    // normalized URL and saves them. This happens after any non-throwing sync,
                    // whether or not a download actually took place.
                    var attachmentsWithSameUrl = attachmentsDownloadedOrToDownload
                        .Where(x => x.OnlineStorageUrl.Replace('\\', '/') == item.OnlineStorageUrl.Replace('\\', '/') && x.Id != item.Id).ToList();
                    foreach (var att in attachmentsWithSameUrl)
                    {
                        att.CloudStatus = item.CloudStatus;
                        att.LocalStoragePath = item.LocalStoragePath;
                        att.LocalLibraryStoragePath = item.LocalLibraryStoragePath;
                        att.Md5 = item.Md5;
                        att.Thumbnail = item.Thumbnail;
                        att.FileSize = item.FileSize;
                        att.MimeType = item.MimeType;
                        await UpdateLocalAttachmentAsync(att);
                    }
                }
                catch (Exception e)
                {
                    failedDownloads.Add(e);
                }
            }

            if (failedUploads.Any() || failedDownloads.Any())
            {
                // All collected upload and download failures are thrown as one exception, wrapped
                // in an AggregateException.
                throw new Exception(Localizer.GetText("Err_FailedToSyncDocuments"), new AggregateException(failedUploads.Union(failedDownloads)));
            }
        }

        /// <summary>
        /// Resets _fileHashList to empty, then sends one (URL, MD5) pair per distinct online URL to
        /// the cloud service. On a null response or an exception the list stays empty, so
        /// DownloadContentFromCloudAsync treats every existing local file as complete.
        /// </summary>
        protected async Task UpdateMd5Hashes(ICollection<T> attachments)
        {
            _fileHashList = new List<FileHashDto>();

            var hashInDtoList = attachments
            .Where(x => !x.OnlineStorageUrl.IsNullOrWhiteSpace())
            .Select(x => new FileHashInDto
            {
                FileName = x.OnlineStorageUrl,
                ContentMd5 = x.Md5
            })
            .DistinctBy(x => x.FileName)
            .ToList();

            // With no online URLs there is nothing to validate, and the list stays empty.
            if (!hashInDtoList.Any())
            {
                return;
            }

            try
            {
                using (Logger.Value.LogTimedAnalytic($"UpdateMd5Hashes, request for {hashInDtoList.Count} files"))
                {
                    var responseDtos = await CloudFileService.Value.ValidateFileHashesAsync(hashInDtoList);
                    // The response replaces the list that DownloadContentFromCloudAsync reads.
                    _fileHashList = responseDtos?.ToList();

                    if (_fileHashList == null)
                    {
                        _fileHashList = new List<FileHashDto>();
                        return;
                    }

                    Logger.Value.Log(AnalyticsName.FileDownload, $"Updated Md5 hashes, response contains {_fileHashList?.Count} entries");
                    foreach (var file in _fileHashList)
                    {
                        Logger.Value.Log(AnalyticsName.FileDownload, $"---File: {file.FileName} | {file.ContentMd5} | {file.Error}---");
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so syncing goes on with an empty hash
                // list.
                Logger.Value.Log(AnalyticsName.Error, $"{GetType().Name}.UpdateMd5Hashes - CloudFileService.Value.GetFileHashesAsync failed", e, LogPriority.High);
            }
        }
    }
}
