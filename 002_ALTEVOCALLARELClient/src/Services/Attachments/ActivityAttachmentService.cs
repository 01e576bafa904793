using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Services.Activities;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.FileService.Client;
using PCLExt.FileStorage;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    /// <summary>
    /// Fills the base class hooks for activities: the local and online tables, the base storage
    /// folder and the concrete ActivityAttachment instance.
    /// </summary>
    public class ActivityAttachmentService : BaseAttachmentService<IActivityAttachment>, IActivityAttachmentService
    {
        /// <summary>
        /// Lazy, so the data context is resolved only on first use and not when the service is
        /// built.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;
        public ActivityAttachmentService(
            Lazy<IAppDataContext> dataContext,
            Lazy<IMediaService> mediaService,
            Lazy<IFileCategoryService> fileCategoryService,
            Lazy<IFileServiceClient> fileServiceClient,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<IAnalyticLogger> logger,

            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<IConnectivity> connectivity,
            IEventAggregator eventAggregator,
            ILocalizer localizer,
            IFileSystemHelper fileSystemHelper

            ) : base(fileServiceClient, mediaService, connectivity, attachmentSettings, scopeService, fileCategoryService, logger, eventAggregator, localizer, fileSystemHelper)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
        }

        /// <summary>
        /// Builds the attachment in memory only. Nothing is stored until InsertAttachmentAsync is
        /// called with the result.
        /// </summary>
        public async Task<IActivityAttachment> CreateAttachmentAsync(
            IActivity activity,
            IMediaInfo mediaInfo)
        {
            IFolder localStorageFolder = await GetLocalStorageFolder();
            // The upload path is the activity folder joined to the file name by the platform
            // separator.
            string localStorageUploadPath = _GetAttachmentUploadPath(activity, mediaInfo.FileName);
            IActivityAttachment attachment = await CreateAttachment(mediaInfo, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.Attachment, localStorageFolder, localStorageUploadPath);
            attachment.IsdmActivityId = activity.Id;

            // Every stored attachment of this activity counts for the name check, whatever its
            // AttachmentType.
            List<string> existingAttachmentNames = (await _dataContext.Value.LocalActivityAttachment.GetAllAsync(x => x.IsdmActivityId == activity.Id))
                .Select(x => x.Name)
                .ToList();
            attachment.Name = _GetUniqueAttachmentName(attachment.Name, existingAttachmentNames);

            return attachment;
        }

        /// <summary>
        /// Only attachments without an Id are inserted. One that already has an Id is left as it is
        /// and is not updated.
        /// </summary>
        public async override Task InsertAttachmentAsync(IActivityAttachment attachment)
        {
            if (attachment.Id.IsNullOrEmpty())
            {
                LocalActivityAttachment localAttachment = new LocalActivityAttachment();
                // The status is set on the caller's object before copying, so the caller's object
                // and the stored row both start as ToUpload.
                attachment.CloudStatus = AttachmentCloudStatus.ToUpload;
                attachment.CopyPropertiesTo(localAttachment);

                // Timestamps are filled only when missing. LastUpdatedAt mirrors UpdatedAt, and
                // SyncLocalTables later compares it with the online UpdatedAt.
                DateTimeOffset date = DateTimeOffset.Now;
                if (!localAttachment.CreatedAt.HasValue) { localAttachment.CreatedAt = date; }
                if (!localAttachment.UpdatedAt.HasValue) { localAttachment.UpdatedAt = date; }
                localAttachment.LastUpdatedAt = localAttachment.UpdatedAt;

                localAttachment = await _dataContext.Value.LocalActivityAttachment.InsertAsync(localAttachment);

                // Writes the generated key back so the caller's object points at the stored row,
                // and later updates and deletes can find it.
                attachment.Id = localAttachment.Id;
            }
        }

        /// <summary>
        /// When no stored row matches the Id, the attachment is returned unchanged and the media
        /// info is never applied.
        /// </summary>
        public async override Task<IActivityAttachment> UpdateAttachmentAsync(IActivityAttachment attachment, Interfaces.IMediaInfo mediaInfo)
        {
            LocalActivityAttachment localActivityAttachment = await _dataContext.Value.LocalActivityAttachment.GetAsync(attachment.Id);
            if (localActivityAttachment == null)
            {
                return attachment;
            }
            await UpdateMedia(attachment, mediaInfo);
            attachment.CopyPropertiesTo(localActivityAttachment);
            // Flags the row so the first pass of SyncLocalTables pushes it to the online table.
            // That push happens only when LastUpdatedAt is also later than the online UpdatedAt.
            localActivityAttachment.SynchronizeChanges = true;
            await _dataContext.Value.LocalActivityAttachment.UpdateAsync(localActivityAttachment);
            return attachment;
        }
        /// <summary>
        /// Delegates with no media info, so the properties are saved and the row is flagged for
        /// pushing just as in the overload above.
        /// </summary>
        public async override Task<IActivityAttachment> UpdateAttachmentAsync(IActivityAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        /// <summary>
        /// Same lookup and copy as UpdateAttachmentAsync, but SynchronizeChanges is not set, so
        /// this change is not pushed online on its own.
        /// </summary>
        protected async override Task<IActivityAttachment> UpdateLocalAttachmentAsync(IActivityAttachment attachment)
        {
            LocalActivityAttachment localActivityAttachment = await _dataContext.Value.LocalActivityAttachment.GetAsync(attachment.Id);
            if (localActivityAttachment == null)
            {
                return attachment;
            }

            attachment.CopyPropertiesTo(localActivityAttachment);
            await _dataContext.Value.LocalActivityAttachment.UpdateAsync(localActivityAttachment);
            return attachment;
        }

        public async override Task<string> GetUniqueAttachmentName(IActivityAttachment attachment)
        {
            // The attachment's own row is excluded, so keeping its current name does not count as
            // a clash with itself.
            List<string> existingAttachmentNames = (await _dataContext.Value.LocalActivityAttachment.GetAllAsync(x => x.IsdmActivityId == attachment.IsdmActivityId && x.Id != attachment.Id))
              .Select(x => x.Name)
              .ToList();
            return _GetUniqueAttachmentName(attachment.Name, existingAttachmentNames);
        }
        protected override IActivityAttachment GetInstance()
        {
            return new ActivityAttachment();
        }
        public async Task<ICollection<IActivityAttachment>> GetAttachmentsAsync(IActivity activity)
        {
            // Only rows of type Attachment are returned. Rows of other types stored for the same
            // activity are left out.
            ICollection<LocalActivityAttachment> localAttachments = await _dataContext.Value.LocalActivityAttachment.GetAllAsync(t => t.IsdmActivityId == activity.Id && t.AttachmentType == WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.Attachment);
            ICollection<IActivityAttachment> attachments = await _ConvertToActivityAttachmentsAsync(localAttachments);
            return attachments;
        }

        protected override string GetLocalStorageBaseFolder()
        {
            return this.AttachmentSettings.Value.LocalStorageActivityAttachmentBaseFolder;
        }

        private string _GetAttachmentUploadPath(IActivity activity, string attachmentName)
        {
            // Hyphens are stripped from the activity id. With no activity or no id, the folder
            // name falls back to "Activity". Example: id "a1-b2" and "photo.jpg" give
            // "a1b2/photo.jpg" where the separator is '/'.
            return string.Format("{0}{1}{2}", activity?.Id?.Replace("-", "") ?? "Activity", Path.DirectorySeparatorChar, attachmentName);

        }

        /// <summary>
        /// A null input gives null, not an empty list. The category list is fetched once and reused
        /// for every row.
        /// </summary>
        private async Task<ICollection<IActivityAttachment>> _ConvertToActivityAttachmentsAsync(ICollection<LocalActivityAttachment> localAttachments)
        {
            if (localAttachments == null)
            {
                return null;
            }

            List<IActivityAttachment> attachments = new List<IActivityAttachment>();
            List<FileCategory> fileCategories = await FileCategoryService.Value.GetFileCategoriesAsync();
            foreach (LocalActivityAttachment localAttachment in localAttachments)
            {
                IActivityAttachment attachment = _ConvertToActivityAttachment(localAttachment);
                if (!attachment.FileCategoryId.IsNullOrEmpty())
                {
                    attachment.FileCategoryId = attachment.FileCategoryId;
                    // A category id with no match leaves FileCategory null.
                    attachment.FileCategory = fileCategories.FirstOrDefault(t => t.Id == attachment.FileCategoryId);
                }

                // While a sync runs, each attachment whose Id is among the ids being synced is
                // marked, so a caller can show its progress.
                if (IsSynchronizing)
                {
                    if (SynchronizingIds.Contains(attachment.Id))
                    {
                        attachment.IsSynchronizing = true;
                    }
                }
                attachments.Add(attachment);
            }
            return attachments;
        }

        private IActivityAttachment _ConvertToActivityAttachment(LocalActivityAttachment localAttachment)
        {
            ActivityAttachment activityAttachment = new ActivityAttachment();
            localAttachment.CopyPropertiesTo(activityAttachment);
            return activityAttachment;
        }
        /// <summary>
        /// Maps only the shared fields. Id and GedmGlobalId are left for the caller:
        /// SyncLocalTables sets a fresh GUID, and the insert returns the Id.
        /// </summary>
        private IsdmActivityAttachment _ConvertToIsdmActivityAttachment(LocalActivityAttachment localAttachment)
        {
            IsdmActivityAttachment activityAttachment = new IsdmActivityAttachment();
            activityAttachment.GedmName = localAttachment.Name;
            activityAttachment.IndmFileURI = localAttachment.OnlineStorageUrl;
            activityAttachment.IndmCreatorId = localAttachment.CreatorId;
            activityAttachment.IndmType = localAttachment.AttachmentType;
            activityAttachment.IndmNote = localAttachment.Note;
            activityAttachment.IndmUsageType = localAttachment.UsageType;
            activityAttachment.IsdmActivityId = localAttachment.IsdmActivityId;
            activityAttachment.IsdmCategoryId = localAttachment.FileCategoryId;
            return activityAttachment;
        }

        /// <summary>
        /// LastUpdatedAt is set from the online UpdatedAt, so a freshly pulled row does not look
        /// newer than its source and is not pushed back.
        /// </summary>
        private LocalActivityAttachment _ConvertToLocalAttachment(IsdmActivityAttachment online)
        {
            LocalActivityAttachment attachment = new LocalActivityAttachment()
            {
                IndmActivityAttachmentId = online.Id,
                IsdmActivityId = online.IsdmActivityId,
                FileCategoryId = online.IsdmCategoryId,
                CreatorId = online.IndmCreatorId,
                Name = online.GedmName,
                Note = online.IndmNote,
                OnlineStorageUrl = online.IndmFileURI,
                AttachmentType = online.IndmType,
                UsageType = online.IndmUsageType,
                CreatedAt = online.CreatedAt,
                UpdatedAt = online.UpdatedAt,
                LastUpdatedAt = online.UpdatedAt

            };

            // The MIME type is taken from the URL's file extension. A URL with no extension leaves
            // MimeType unset.
            if (!Path.GetExtension(attachment.OnlineStorageUrl).IsNullOrEmpty())
            {
                attachment.MimeType = MimeTypeMap.GetMimeType(Path.GetExtension(attachment.OnlineStorageUrl));
            }
            return attachment;
        }

        /// <summary>
        /// Local files are removed first, even for an attachment that was never stored. Stored rows
        /// are deleted only when an Id exists, and the online row only when the attachment is
        /// linked to one.
        /// </summary>
        public async override Task DeleteAttachmentAsync(IActivityAttachment attachment)
        {
            if (attachment == null) { return; }

            await DeleteAttachmentsLocalFiles(attachment);

            if (attachment.Id.IsNullOrEmpty()) { return; }

            if (!attachment.IndmActivityAttachmentId.IsNullOrEmpty())
            {
                await _dataContext.Value.IsdmActivityAttachment.DeleteAllAsync(t => t.Id == attachment.IndmActivityAttachmentId);
            }
            await _dataContext.Value.LocalActivityAttachment.DeleteAllAsync(t => t.Id == attachment.Id);
        }

        /// <summary>
        /// Clears the storage folder, every local row and the online table through PurgeAsync. Each
        /// step waits for the one before it.
        /// </summary>
        public async override Task DeleteLocalAttachmentsAsync()
        {
            await DeleteAttachmentsBaseFolder();
            await _dataContext.Value.LocalActivityAttachment.DeleteAllAsync();
            await _dataContext.Value.IsdmActivityAttachment.PurgeAsync(true);
        }

        protected async override Task DeleteNotExistingAttachmentAsync(IActivityAttachment attachment)
        {
            await DeleteAttachmentAsync(attachment);
        }

        protected async override Task<bool> CanSyncDataTables(bool ignoreSyncSettings = false)
        {
            // Passing true skips the table's own check. Otherwise the online table decides with
            // CanSyncAsync, which here always receives false.
            if (ignoreSyncSettings) { return true; }
            return await _dataContext.Value.IsdmActivityAttachment.CanSyncAsync(ignoreSyncSettings);
        }
        /// <summary>
        /// Returns whether the table sync ran. _SyncDataAsync uses that result to decide whether to
        /// merge into the local table.
        /// </summary>
        protected async override Task<bool> SyncDataTables(bool ignoreConnectionSettings = false)
        {
            if (await CanSyncDataTables(ignoreConnectionSettings))
            {
                await _dataContext.Value.IsdmActivityAttachment.SyncAsync(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works in three passes, each on freshly reloaded tables. First, local changes go to the
        /// online table. Second, online rows are merged into local rows. Third, local rows with no
        /// online counterpart are removed.
        /// </summary>
        protected async override Task SyncLocalTables()
        {
            ICollection<IsdmActivityAttachment> onlines = await _dataContext.Value.IsdmActivityAttachment.GetAllAsync();
            ICollection<LocalActivityAttachment> locals = await _dataContext.Value.LocalActivityAttachment.GetAllAsync();
            foreach (LocalActivityAttachment local in locals)
            {
                // A local-only row gets an online row only once its status is Uploaded. Rows still
                // at ToUpload wait for the content sync.
                if (local.IndmActivityAttachmentId.IsNullOrEmpty())
                {
                    if (local.CloudStatus == AttachmentCloudStatus.Uploaded)
                    {
                        IsdmActivityAttachment newOnline = _ConvertToIsdmActivityAttachment(local);
                        // A new GUID global id is set on the new online row before insert. After
                        // linking, the status becomes Downloaded, since the file is now known both
                        // locally and online.
                        newOnline.GedmGlobalId = Guid.NewGuid().ToString();
                        newOnline = await _dataContext.Value.IsdmActivityAttachment.InsertAsync(newOnline);
                        local.IndmActivityAttachmentId = newOnline.Id;
                        local.CloudStatus = AttachmentCloudStatus.Downloaded;
                        await _dataContext.Value.LocalActivityAttachment.UpdateAsync(local);
                    }
                }
                else
                {
                    IsdmActivityAttachment online = onlines.FirstOrDefault(t => t.Id == local.IndmActivityAttachmentId);
                    if (online != null)
                    {
                        // Local edits win only when the row is flagged and its LastUpdatedAt is
                        // later than the online UpdatedAt. The flag is then cleared, so the same
                        // edit is not pushed twice.
                        if (local.LastUpdatedAt > online.UpdatedAt && local.SynchronizeChanges)
                        {
                            _UpdateIsdmActivityAttachment(online, local);
                            await _dataContext.Value.IsdmActivityAttachment.UpdateAsync(online);
                            local.SynchronizeChanges = false;
                            local.CloudStatus = AttachmentCloudStatus.Downloaded;
                            await _dataContext.Value.LocalActivityAttachment.UpdateAsync(local);
                        }
                    }
                    else
                    {
                        // The row was linked, but its online row is gone, so the local file and
                        // the row are both removed.
                        await DeleteLocalFile(local.LocalStoragePath);
                        await _dataContext.Value.LocalActivityAttachment.DeleteAsync(local);
                    }
                }
            }
            // Reloaded because the first pass inserted online rows and changed or deleted local
            // ones.
            onlines = await _dataContext.Value.IsdmActivityAttachment.GetAllAsync();
            locals = await _dataContext.Value.LocalActivityAttachment.GetAllAsync();
            foreach (IsdmActivityAttachment online in onlines)
            {
                LocalActivityAttachment local = locals.FirstOrDefault(t => t.IndmActivityAttachmentId == online.Id);
                if (local == null)
                {
                    local = _ConvertToLocalAttachment(online);
                    local.CloudStatus = AttachmentCloudStatus.ToDownload;
                    await _dataContext.Value.LocalActivityAttachment.InsertAsync(local);
                }
                else if (_ShouldUpdateLocalAttachment(online, local))
                {
                    _UpdateLocalAttachment(online, local);
                    await _dataContext.Value.LocalActivityAttachment.UpdateAsync(local);
                }
            }

            onlines = await _dataContext.Value.IsdmActivityAttachment.GetAllAsync();
            // Rows at ToUpload are kept even without an online match. Every other unlinked or
            // orphaned row is deleted, together with its local file and library file.
            locals = await _dataContext.Value.LocalActivityAttachment.GetAllAsync(t => t.CloudStatus != AttachmentCloudStatus.ToUpload);
            foreach (LocalActivityAttachment local in locals)
            {
                if (onlines.Any(t => t.Id == local.IndmActivityAttachmentId)) { continue; }
                await DeleteLocalFile(local.LocalStoragePath);
                await DeleteLibraryFile(local.LocalLibraryStoragePath);
                await _dataContext.Value.LocalActivityAttachment.DeleteAsync(local);
            }
        }


        public async override Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false)
        {
            ICollection<IActivityAttachment> attachments = await _GetAttachmentsForSync();
            // Stays true across both content passes and the data sync in between.
            _isGeneralSyncingProcess = true;
            await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent);

            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new int[] { (int)AttachmentTypeSyncProcess.Content, (int)AttachmentTypeSyncEvent.AttachmentsSync });
            await _SyncDataAsync(ignoreSyncSettings);
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new int[] { (int)AttachmentTypeSyncProcess.Info, (int)AttachmentTypeSyncEvent.AttachmentsSync });

            attachments = await _GetAttachmentsForSync();
            await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent, true);

            _isGeneralSyncingProcess = false;
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new int[] { (int)AttachmentTypeSyncProcess.ContentAfterInfo, (int)AttachmentTypeSyncEvent.AttachmentsSync });
        }

        /// <summary>
        /// Syncs only the given attachments. An empty or null list returns at once, without
        /// publishing any event. The second content pass reuses the same list and does not reload
        /// it.
        /// </summary>
        public async override Task SyncAttachmentsAsync(ICollection<IActivityAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            if (attachments.IsNullOrEmpty()) { return; }
            try
            {
                IsSynchronizing = true;
                EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(null);
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);
                await _SyncDataAsync(ignoreConnectionSettingsAttachmentInfo);
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);

                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
            finally
            {
                // Runs on success and on failure, so the syncing flag is cleared and listeners get
                // the synced event even when a step throws.
                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
        }
        private async Task _SyncDataAsync(bool ignoreConnectionSettingsAttachmentInfo = false)
        {
            // When the first table sync is skipped, the local merge and the second table sync are
            // skipped too.
            bool firstSyncDone = await SyncDataTables(ignoreConnectionSettingsAttachmentInfo);
            if (firstSyncDone)
            {
                await SyncLocalTables();
                // firstSyncDone is true here and is passed as the ignore flag. CanSyncDataTables
                // therefore returns true at once, and the second table sync always runs.
                await SyncDataTables(firstSyncDone);
            }
        }

        private async Task<ICollection<IActivityAttachment>> _GetAttachmentsForSync()
        {
            // Every local row is taken, whatever its AttachmentType or CloudStatus.
            ICollection<LocalActivityAttachment> localAttachments = await _dataContext.Value.LocalActivityAttachment.GetAllAsync();
            return await _ConvertToActivityAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Copies the editable fields only. The online Id, global id and timestamps are left as
        /// they are.
        /// </summary>
        private void _UpdateIsdmActivityAttachment(IsdmActivityAttachment online, LocalActivityAttachment local)
        {
            online.GedmName = local.Name;
            online.IndmFileURI = local.OnlineStorageUrl;
            online.IndmCreatorId = local.CreatorId;
            online.IndmType = local.AttachmentType;
            online.IsdmCategoryId = local.FileCategoryId;
            online.IndmNote = local.Note;
            online.IndmUsageType = local.UsageType;
        }
        /// <summary>
        /// Compares the link id and each shared field, plus a missing local path. Timestamps are
        /// not compared, so a change of the online UpdatedAt alone does not trigger an update.
        /// </summary>
        private bool _ShouldUpdateLocalAttachment(IsdmActivityAttachment online, LocalActivityAttachment local)
        {
            if (local.IndmActivityAttachmentId != online.Id) { return true; }

            if (local.Name != online.GedmName) { return true; }

            if (local.OnlineStorageUrl != online.IndmFileURI) { return true; }

            // An empty local path forces an update, so _UpdateLocalAttachment can mark the row for
            // download.
            if (local.LocalStoragePath.IsNullOrEmpty()) { return true; }

            if (local.CreatorId != online.IndmCreatorId) { return true; }

            if (local.IsdmActivityId != online.IsdmActivityId) { return true; }

            if (local.FileCategoryId != online.IsdmCategoryId) { return true; }

            if (local.AttachmentType != online.IndmType) { return true; }

            if (local.Note != online.IndmNote) { return true; }

            if (local.UsageType != online.IndmUsageType) { return true; }
            return false;
        }
        private void _UpdateLocalAttachment(IsdmActivityAttachment online, LocalActivityAttachment local)
        {
            local.IndmActivityAttachmentId = online.Id;
            local.Name = online.GedmName;
            if (local.OnlineStorageUrl != online.IndmFileURI)
            {
                local.OnlineStorageUrl = online.IndmFileURI;
                local.CloudStatus = AttachmentCloudStatus.ToDownload;
            }
            if (local.LocalStoragePath.IsNullOrEmpty())
            {
                local.CloudStatus = AttachmentCloudStatus.ToDownload;
            }
            local.CreatorId = online.IndmCreatorId;
            local.IsdmActivityId = online.IsdmActivityId;
            local.FileCategoryId = online.IsdmCategoryId;
            local.AttachmentType = online.IndmType;
            local.Note = online.IndmNote;
            local.UsageType = online.IndmUsageType;

            // Timestamps are copied from the online row, so LastUpdatedAt equals the online
            // UpdatedAt and the first pass will not push this row back.
            local.CreatedAt = online.CreatedAt;
            local.UpdatedAt = online.UpdatedAt;
            local.LastUpdatedAt = online.UpdatedAt;
        }


    }
}
