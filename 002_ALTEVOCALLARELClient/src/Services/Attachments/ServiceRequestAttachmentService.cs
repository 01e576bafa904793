/*
 * Manages attachments of service requests. It builds them from picked media, stores them in a
 * local attachment table, and reconciles that table with a synced Isdm attachment table.
 * CreateAttachmentAsync prepares an unsaved attachment marked ToUpload, and InsertAttachmentAsync
 * persists it. A sync runs a content pass from the base service, then a data pass, then a second
 * content pass. The data pass syncs the Isdm table, merges it with the local rows in
 * SyncLocalTables, and syncs the Isdm table again. IsSynchronizing and SynchronizingIds, shared
 * with the base class, let converted attachments show which ones are mid-sync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.FileService.Client;
using PCLExt.FileStorage;
using Prism.Events;
using Xamarin.Essentials.Interfaces;
namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    /// <summary>
    /// Service-request flavour of the base attachment service. It supplies the local and Isdm table
    /// access, the storage folder and the conversions between the local row, the attachment model
    /// and the Isdm record.
    /// </summary>
    public class ServiceRequestAttachmentService : BaseAttachmentService<IServiceRequestAttachment>, IServiceRequestAttachmentService
    {
        /// <summary>
        /// Gives access to the LocalServiceRequestAttachment, IsdmServiceRequestAttachment and
        /// LocalServiceRequest tables used throughout.
        /// </summary>
        private IAppDataContext DataContext { get; }

        public ServiceRequestAttachmentService(
            IAppDataContext dataContext,
            Lazy<IMediaService> mediaService,
            Lazy<IFileCategoryService> fileCategoryService,
            Lazy<IFileServiceClient> fileServiceClient,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<IAnalyticLogger> logger,
            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<IConnectivity> connectivity,
            IEventAggregator eventAggregator,
            ILocalizer localizer,
            IFileSystemHelper fileSystemHelper) 
            : base(fileServiceClient, 
                mediaService,
                connectivity,
                attachmentSettings,
                scopeService,
                fileCategoryService,
                logger,
                eventAggregator,
                localizer,
                fileSystemHelper)
        {
            // Only dataContext is null-checked here; the other dependencies go straight to the
            // base constructor.
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
        }

        /// <summary>
        /// Returns a new attachment without saving it; InsertAttachmentAsync must be called to
        /// persist it. For request id "ab-cd" and file "x.jpg" the upload path becomes "abcd" plus
        /// the platform separator plus "x.jpg".
        /// </summary>
        public async Task<IServiceRequestAttachment> CreateAttachmentAsync(IServiceRequest serviceRequest, IMediaInfo mediaInfo)
        {
            var uploadPath = _GetAttachmentUploadPath(serviceRequest, mediaInfo.FileName);
            var localStorageFolder = await GetLocalStorageFolder();

            var attachment = await CreateAttachment(mediaInfo, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.Attachment, localStorageFolder, uploadPath);
            attachment.ServiceRequestId = serviceRequest.Id;
            attachment.CloudStatus = AttachmentCloudStatus.ToUpload;
            attachment.UsageType = WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentUsageType.External;
            // Collects the names of every attachment already stored for this request, so the new
            // name can be made unique among them.
            var names = (await DataContext.LocalServiceRequestAttachment.GetAllAsync(x => x.ServiceRequestId == serviceRequest.Id)).Select(x => x.Name).ToList();
            attachment.Name = _GetUniqueAttachmentName(attachment.Name, names);
            return attachment;
        }

        /// <summary>
        /// Persists only attachments that have no Id yet; an attachment that already has one is
        /// left untouched and nothing is written.
        /// </summary>
        public async override Task InsertAttachmentAsync(IServiceRequestAttachment attachment)
        {
            if (attachment.Id.IsNullOrEmpty())
            {
                var localServiceRequestAttachment = new LocalServiceRequestAttachment();
                // Forced to ToUpload on the model before copying, so the stored row is always
                // ToUpload whatever status the caller set.
                attachment.CloudStatus = AttachmentCloudStatus.ToUpload;
                attachment.CopyPropertiesTo(localServiceRequestAttachment);
                // A single timestamp is used, so a row missing both dates gets identical CreatedAt
                // and UpdatedAt.
                var now = DateTimeOffset.Now;
                if (!localServiceRequestAttachment.CreatedAt.HasValue)
                {
                    localServiceRequestAttachment.CreatedAt = now;
                }
                if (!localServiceRequestAttachment.UpdatedAt.HasValue)
                {
                    localServiceRequestAttachment.UpdatedAt = now;
                }
                // LastUpdatedAt starts equal to UpdatedAt. SyncLocalTables pushes a local edit
                // only when LastUpdatedAt is later than the online UpdatedAt.
                localServiceRequestAttachment.LastUpdatedAt = localServiceRequestAttachment.UpdatedAt;
                localServiceRequestAttachment = await DataContext.LocalServiceRequestAttachment.InsertAsync(localServiceRequestAttachment);
                // The generated Id is written back to the caller's object so later update and
                // delete calls can find the row.
                attachment.Id = localServiceRequestAttachment.Id;
            }
        }

        /// <summary>
        /// Returns the attachment unchanged when no local row exists for its Id, so unsaved
        /// attachments are never updated here.
        /// </summary>
        public async override Task<IServiceRequestAttachment> UpdateAttachmentAsync(IServiceRequestAttachment attachment, IMediaInfo mediaInfo)
        {
            var localAttachment = await DataContext.LocalServiceRequestAttachment.GetAsync(attachment.Id);
            if (localAttachment == null)
            {
                return attachment;
            }
            // Media is refreshed through the base class before copying, so any changed file
            // properties reach the stored row.
            await UpdateMedia(attachment, mediaInfo);
            attachment.CopyPropertiesTo(localAttachment);
            // Flags the row for upload of its metadata. SyncLocalTables then pushes it to the Isdm
            // record if its LastUpdatedAt is newer.
            localAttachment.SynchronizeChanges = true;
            await DataContext.LocalServiceRequestAttachment.UpdateAsync(localAttachment);
            return attachment;
        }

        /// <summary>
        /// Metadata-only update: passing null media leaves the media step to the base UpdateMedia.
        /// </summary>
        public async override Task<IServiceRequestAttachment> UpdateAttachmentAsync(IServiceRequestAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        /// <summary>
        /// Same copy as UpdateAttachmentAsync but without setting SynchronizeChanges, so these
        /// changes are not pushed to the Isdm table.
        /// </summary>
        protected async override Task<IServiceRequestAttachment> UpdateLocalAttachmentAsync(IServiceRequestAttachment attachment)
        {
            var localAttachment = await DataContext.LocalServiceRequestAttachment.GetAsync(attachment.Id);
            if (localAttachment == null)
            {
                return attachment;
            }
            attachment.CopyPropertiesTo(localAttachment);
            await DataContext.LocalServiceRequestAttachment.UpdateAsync(localAttachment);
            return attachment;
        }

        public async override Task<string> GetUniqueAttachmentName(IServiceRequestAttachment attachment)
        {
            // Excludes the attachment's own row, so keeping its current name is not treated as a
            // clash with itself.
            var names = (await DataContext.LocalServiceRequestAttachment.GetAllAsync(x => x.ServiceRequestId == attachment.ServiceRequestId && x.Id != attachment.Id)).Select(x => x.Name).ToList();
            return _GetUniqueAttachmentName(attachment.Name, names);
        }

        protected override IServiceRequestAttachment GetInstance() => new ServiceRequestAttachment();

        public async Task<ICollection<IServiceRequestAttachment>> GetAttachmentsAsync(IServiceRequest serviceRequest)
        {
            // Filters to attachments of type Attachment for this request; other attachment types
            // in the same table are not returned.
            var locals = await DataContext.LocalServiceRequestAttachment.GetAllAsync(t => t.ServiceRequestId == serviceRequest.Id && t.AttachmentType == WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.Attachment);
            var attachments = await _ConvertToServiceRequestAttachmentsAsync(locals);
            return attachments;
        }

        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageServiceRequestBaseFolder;
        }

        private string _GetAttachmentUploadPath(IServiceRequest serviceRequest, string attachmentName)
        {
            // A null request or a null Id falls back to the folder name "ServiceRequest"; dashes
            // are stripped from real ids.
            var serviceRequestId = serviceRequest?.Id?.Replace("-", "") ?? "ServiceRequest";
            return $"{serviceRequestId}{Path.DirectorySeparatorChar}{attachmentName}";
        }

        /// <summary>
        /// Returns null for null input and an empty list for an empty collection. File categories
        /// are fetched once for the whole batch.
        /// </summary>
        private async Task<ICollection<IServiceRequestAttachment>> _ConvertToServiceRequestAttachmentsAsync(ICollection<LocalServiceRequestAttachment> localAttachments)
        {
            if (localAttachments == null)
            {
                return null;
            }
            var attachments = new List<IServiceRequestAttachment>();
            var fileCategories = await FileCategoryService.Value.GetFileCategoriesAsync();
            foreach (var local in localAttachments)
            {
                var attachment = _ConvertToServiceRequestAttachment(local);
                // Rows with no FileCategoryId keep a null FileCategory; an id not found in the
                // fetched categories also gives null.
                if (!attachment.FileCategoryId.IsNullOrEmpty())
                {
                    attachment.FileCategoryId = attachment.FileCategoryId;
                    attachment.FileCategory = fileCategories.FirstOrDefault(t => t.Id == attachment.FileCategoryId);
                }
                // Marks attachments that the base class is currently syncing, so callers can show
                // them as busy.
                if(IsSynchronizing && SynchronizingIds.Contains(attachment.Id))
                {
                    attachment.IsSynchronizing = true;
                }
                attachments.Add(attachment);
            }
            return attachments;
        }

        private IServiceRequestAttachment _ConvertToServiceRequestAttachment(LocalServiceRequestAttachment localAttachment)
        {
            var attachment = new ServiceRequestAttachment();
            localAttachment.CopyPropertiesTo(attachment);
            return attachment;
        }

        /// <summary>
        /// Id, CreatedAt and UpdatedAt are not mapped; the caller must set GedmGlobalId before
        /// inserting the record.
        /// </summary>
        private IsdmServiceRequestAttachment _ConvertToIsdmServiceRequestAttachment(LocalServiceRequestAttachment localAttachment)
        {
            var isdmAttachment = new IsdmServiceRequestAttachment
            {
                GedmName = localAttachment.Name,
                IndmFileURI = localAttachment.OnlineStorageUrl,
                IndmCreatorId = localAttachment.CreatorId,
                IndmType = localAttachment.AttachmentType,
                IndmNote = localAttachment.Note,
                IsdmServiceRequestId = localAttachment.ServiceRequestId,
                IndmUsageType = localAttachment.UsageType,
                IsdmCategoryId = localAttachment.FileCategoryId
            };
            return isdmAttachment;
        }

        /// <summary>
        /// LastUpdatedAt is set to the online UpdatedAt, so a freshly downloaded row does not look
        /// locally newer and is not pushed back.
        /// </summary>
        private LocalServiceRequestAttachment _ConvertToLocalAttachment(IsdmServiceRequestAttachment isdmAttachment)
        {
            var local = new LocalServiceRequestAttachment
            {
                Name = isdmAttachment.GedmName,
                OnlineStorageUrl = isdmAttachment.IndmFileURI,
                CreatorId = isdmAttachment.IndmCreatorId,
                ServiceRequestId = isdmAttachment.IsdmServiceRequestId,
                AttachmentType = isdmAttachment.IndmType,
                Note = isdmAttachment.IndmNote,
                UsageType = isdmAttachment.IndmUsageType,
                CreatedAt = isdmAttachment.CreatedAt,
                UpdatedAt = isdmAttachment.UpdatedAt,
                LastUpdatedAt = isdmAttachment.UpdatedAt,
            };
            // The MIME type is inferred from the URL's extension. URLs without an extension leave
            // MimeType at its default.
            if (!Path.GetExtension(local.OnlineStorageUrl).IsNullOrEmpty())
            {
                local.MimeType = MimeTypeMap.GetMimeType(Path.GetExtension(local.OnlineStorageUrl));
            }
            return local;
        }

        /// <summary>
        /// A null attachment is ignored. Local files are removed even for attachments never saved,
        /// before the Id check returns.
        /// </summary>
        public async override Task DeleteAttachmentAsync(IServiceRequestAttachment attachment)
        {
            if (attachment == null)
            {
                return;
            }
            await DeleteAttachmentsLocalFiles(attachment);
            if (attachment.Id.IsNullOrEmpty())
            {
                return;
            }
            // The linked Isdm record is deleted first when present, then the local row, so the
            // next sync does not recreate the row from the server.
            if (!attachment.IsdmServiceRequestAttachmentId.IsNullOrEmpty())
            {
                await DataContext.IsdmServiceRequestAttachment.DeleteAllAsync(t => t.Id == attachment.IsdmServiceRequestAttachmentId);
            }
            await DataContext.LocalServiceRequestAttachment.DeleteAllAsync(t => t.Id == attachment.Id);
        }

        /// <summary>
        /// Clears everything stored for service-request attachments: the base storage folder, every
        /// local row and the Isdm table.
        /// </summary>
        public async override Task DeleteLocalAttachmentsAsync()
        {
            await DeleteAttachmentsBaseFolder();
            await DataContext.LocalServiceRequestAttachment.DeleteAllAsync();
            await DataContext.IsdmServiceRequestAttachment.PurgeAsync();
        }

        protected async override Task DeleteNotExistingAttachmentAsync(IServiceRequestAttachment attachment)
        {
            await DeleteAttachmentAsync(attachment);
        }

        protected async override Task<bool> CanSyncDataTables(bool ignoreSyncSettings = false)
        {
            // When asked to ignore settings, sync is allowed without consulting the Isdm table.
            if (ignoreSyncSettings)
            {
                return true;
            }
            return await DataContext.IsdmServiceRequestAttachment.CanSyncAsync(ignoreSyncSettings);
        }

        /// <summary>
        /// Returns whether a sync actually ran; _SyncDataAsync uses this to decide whether to merge
        /// tables and sync again.
        /// </summary>
        protected async override Task<bool> SyncDataTables(bool ignoreConnectionSettings = false)
        {
            if (await CanSyncDataTables(ignoreConnectionSettings))
            {
                await DataContext.IsdmServiceRequestAttachment.SyncAsync();
                return true;
            }
            return false;
        }

        public async override Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false)
        {
            // Attachments are loaded before the flag is set; the list excludes those whose
            // ServiceRequestId is in the LocalServiceRequest table.
            var attachments = await _GetAttachmentsForSync();
            _isGeneralSyncingProcess = true;
            await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent, false);
            // Publishes counter progress between the phases; the arrays are published as given.
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 7, 9 });
            await _SyncDataAsync(ignoreSyncSettings);
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 8, 9 });
            // Reloaded because the data pass may have inserted or deleted local rows, and the
            // second content pass must see them.
            attachments = await _GetAttachmentsForSync();
            await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent, true);
            _isGeneralSyncingProcess = false;
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 9, 9 });
        }

        /// <summary>
        /// Drops every attachment whose ServiceRequestId matches an id in the LocalServiceRequest
        /// table, then converts the rest.
        /// </summary>
        private async Task<ICollection<IServiceRequestAttachment>> _GetAttachmentsForSync()
        {
            var locals = await DataContext.LocalServiceRequestAttachment.GetAllAsync();
            var srs = await DataContext.LocalServiceRequest.GetAllAsync();
            var draftIds = srs.Select(x => x.Id).ToList();
            locals = locals.Where(a => !draftIds.Contains(a.ServiceRequestId)).ToList();
            return await _ConvertToServiceRequestAttachmentsAsync(locals);
        }

        /// <summary>
        /// Merges local rows only after a first Isdm sync succeeded. The second sync passes true as
        /// its ignore flag, so it always runs and sends the merged changes.
        /// </summary>
        private async Task _SyncDataAsync(bool ignoreConnectionSettingsAttachmentInfo = false)
        {
            var firstSyncDone = await SyncDataTables(ignoreConnectionSettingsAttachmentInfo);
            if (firstSyncDone)
            {
                await SyncLocalTables();
                await SyncDataTables(firstSyncDone);
            }
        }

        /// <summary>
        /// Three passes over fresh reads. First, push local changes and drop rows whose Isdm record
        /// vanished. Second, add or refresh rows from every Isdm record. Third, remove rows still
        /// lacking a record. Rows with status Local are excluded from all passes.
        /// </summary>
        protected async override Task SyncLocalTables()
        {
            var onlines = await DataContext.IsdmServiceRequestAttachment.GetAllAsync();
            var locals = await DataContext.LocalServiceRequestAttachment.GetAllAsync(t => t.CloudStatus != AttachmentCloudStatus.Local);
            foreach (var local in locals)// check deleted online and update locals
            {
                // A row with no Isdm link gets a new Isdm record only once its file is Uploaded.
                // Rows still ToUpload wait for a later content pass.
                if (local.IsdmServiceRequestAttachmentId.IsNullOrEmpty())
                {
                    if (local.CloudStatus == AttachmentCloudStatus.Uploaded)
                    {
                        var isdmAttachment = _ConvertToIsdmServiceRequestAttachment(local);
                        // Each new record gets a fresh GUID as its global id; the stored Id
                        // returned by the insert is then linked to the local row.
                        isdmAttachment.GedmGlobalId = Guid.NewGuid().ToString();
                        isdmAttachment = await DataContext.IsdmServiceRequestAttachment.InsertAsync(isdmAttachment);
                        local.IsdmServiceRequestAttachmentId = isdmAttachment.Id;
                        local.CloudStatus = AttachmentCloudStatus.Downloaded;
                        await DataContext.LocalServiceRequestAttachment.UpdateAsync(local);
                    }
                    continue;
                }
                var online = onlines.FirstOrDefault(t => t.Id == local.IsdmServiceRequestAttachmentId);
                if (online != null)
                {
                    // Pushes only flagged edits that are newer: LastUpdatedAt 10:05 against online
                    // UpdatedAt 10:00 with SynchronizeChanges true is pushed, while 10:00 against
                    // 10:00 is not. ServiceRequestId and FileCategoryId are not pushed.
                    if (local.LastUpdatedAt > online.UpdatedAt && local.SynchronizeChanges)
                    {
                        online.GedmName = local.Name;
                        online.IndmFileURI = local.OnlineStorageUrl;
                        online.IndmCreatorId = local.CreatorId;
                        online.IndmType = local.AttachmentType;
                        online.IndmNote = local.Note;
                        online.IndmUsageType = local.UsageType;
                        await DataContext.IsdmServiceRequestAttachment.UpdateAsync(online);
                        local.SynchronizeChanges = false;
                        local.CloudStatus = AttachmentCloudStatus.Downloaded;
                        await DataContext.LocalServiceRequestAttachment.UpdateAsync(local);
                    }
                }
                else
                {
                    // A linked Isdm record that no longer exists means it was removed online, so
                    // the local file and row are deleted.
                    await DeleteLocalFile(local.LocalStoragePath);
                    await DataContext.LocalServiceRequestAttachment.DeleteAsync(local);
                }
            }
            // Re-read because the first pass inserted Isdm records and deleted local rows.
            onlines = await DataContext.IsdmServiceRequestAttachment.GetAllAsync();
            locals = await DataContext.LocalServiceRequestAttachment.GetAllAsync(t => t.CloudStatus != AttachmentCloudStatus.Local);
            foreach (var online in onlines) // add / update
            {
                var local = locals.FirstOrDefault(t => t.IsdmServiceRequestAttachmentId == online.Id);
                if (local == null)
                {
                    local = _ConvertToLocalAttachment(online);
                    local.CloudStatus = AttachmentCloudStatus.ToDownload;
                    local.IsdmServiceRequestAttachmentId = online.Id;
                    await DataContext.LocalServiceRequestAttachment.InsertAsync(local);
                }
                else if (_ShouldupdateLocalAttachment(online, local))
                {
                    _UpdateLocalAttachment(online, local);
                    await DataContext.LocalServiceRequestAttachment.UpdateAsync(local);
                }
            }
            onlines = await DataContext.IsdmServiceRequestAttachment.GetAllAsync();
            // ToUpload rows are excluded as well, so attachments not yet uploaded are not deleted
            // for lacking an Isdm record.
            locals = await DataContext.LocalServiceRequestAttachment.GetAllAsync(t => t.CloudStatus != AttachmentCloudStatus.ToUpload && t.CloudStatus != AttachmentCloudStatus.Local);
            foreach (var local in locals) // remove locals deleted on server
            {
                // Unlike the first pass, this also removes the library copy of the file.
                if (!onlines.Any(t => t.Id == local.IsdmServiceRequestAttachmentId))
                {
                    await DeleteLocalFile(local.LocalStoragePath);
                    await DeleteLibraryFile(local.LocalLibraryStoragePath);
                    await DataContext.LocalServiceRequestAttachment.DeleteAsync(local);
                }
            }
        }

        /// <summary>
        /// Returns true on the first mismatching field, or when the row has no local file path.
        /// Timestamps and file category are not compared.
        /// </summary>
        private bool _ShouldupdateLocalAttachment(IsdmServiceRequestAttachment online, LocalServiceRequestAttachment local)
        {
            if (local.IsdmServiceRequestAttachmentId != online.Id)
            {
                return true;
            }
            if (local.Name != online.GedmName)
            {
                return true;
            }
            if (local.OnlineStorageUrl != online.IndmFileURI)
            {
                return true;
            }
            if (local.LocalStoragePath.IsNullOrEmpty())
            {
                return true;
            }
            if (local.CreatorId != online.IndmCreatorId)
            {
                return true;
            }
            if (local.ServiceRequestId != online.IsdmServiceRequestId)
            {
                return true;
            }
            if (local.AttachmentType != online.IndmType)
            {
                return true;
            }
            if (local.Note != online.IndmNote)
            {
                return true;
            }
            if (local.UsageType != online.IndmUsageType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites every mapped local field with the online values. LastUpdatedAt is set to the
        /// online UpdatedAt, so the next sync does not treat the row as a local edit.
        /// </summary>
        private static void _UpdateLocalAttachment(IsdmServiceRequestAttachment online, LocalServiceRequestAttachment local)
        {
            local.IsdmServiceRequestAttachmentId = online.Id;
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
            local.ServiceRequestId = online.IsdmServiceRequestId;
            local.AttachmentType = online.IndmType;
            local.Note = online.IndmNote;
            local.UsageType = online.IndmUsageType;
            local.CreatedAt = online.CreatedAt;
            local.UpdatedAt = online.UpdatedAt;
            local.LastUpdatedAt = online.UpdatedAt;
        }

        /// <summary>
        /// Null or empty input returns at once without publishing any event.
        /// </summary>
        public async override Task SyncAttachmentsAsync(ICollection<IServiceRequestAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            if (attachments.IsNullOrEmpty())
            {
                return;
            }
            try
            {
                // Set before the content pass so converted attachments in SynchronizingIds report
                // IsSynchronizing while this runs.
                IsSynchronizing = true;
                EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(null);
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent, false);
                await _SyncDataAsync(ignoreConnectionSettingsAttachmentInfo);
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent, false);
                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
            finally
            {
                // The finally block resets the flag and publishes the synced event even when a
                // pass throws, so listeners are not left waiting.
                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
        }
    }
}
