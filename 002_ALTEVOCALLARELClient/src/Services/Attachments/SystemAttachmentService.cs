/*
 * Keeps a local document table for serviced systems in step with a synced configuration attachment
 * table, and turns its rows into read-only system attachments. SyncAttachmentsAsync runs three
 * stages in order: it refreshes the remote table, reconciles local rows by inserting, updating or
 * deleting them, and then syncs file content. It publishes progress as 1/3, 2/3 and 3/3 along the
 * way. Reads go through _GetSystemAttachments, which loads every local document and file category
 * and filters in memory. Adding and naming attachments are refused, and deleting removes the local
 * files and the matching rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.FileService.Client;
using Prism.Events;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    /// <summary>
    /// Attachment service for serviced systems whose rows come from the synced configuration table
    /// rather than from user input.
    /// </summary>
    public class SystemAttachmentService : BaseAttachmentService<ISystemAttachment>, ISystemAttachmentService
    {
        /// <summary>
        /// Resolved lazily, so the data context is only created on the first Value access.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;

        public SystemAttachmentService(Lazy<IAppDataContext> dataContext, Lazy<IMediaService> mediaService,
            Lazy<IFileCategoryService> fileCategoryService, 
            Lazy<IFileServiceClient> fileServiceClient, Lazy<ILocalEnvironmentService> scopeService, 
            Lazy<IAnalyticLogger> logger, Lazy<IAttachmentSettings> attachmentSettings, 
            Lazy<IConnectivity> connectivity, IEventAggregator eventAggregator, ILocalizer localizer,
            IFileSystemHelper fileSystemHelper) 
            : base(fileServiceClient, mediaService, connectivity, attachmentSettings, scopeService, fileCategoryService, logger, eventAggregator, localizer, fileSystemHelper)
        {
            // Only the Lazy wrapper is checked here; a null context produced by it would fail
            // later, on first use.
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
        }

        /// <summary>
        /// Factory the base class uses when it needs a fresh attachment of this concrete type.
        /// </summary>
        protected override ISystemAttachment GetInstance()
        {
            return new SystemAttachment();
        }

        /// <summary>
        /// A null system gives an empty list instead of an exception. Otherwise all local documents
        /// are mapped and then filtered, so a device holding 200 rows across 10 systems still loads
        /// all 200 for every call.
        /// </summary>
        public async Task<List<ISystemAttachment>> GetAttachmentsAsync(IServiceSystem servSystem)
        {
            if (servSystem == null)
                return new List<ISystemAttachment>();

            return (await _GetSystemAttachments()).Where(t => t.ConfigurationSystemId == servSystem.Id).ToList();
        }

        /// <summary>
        /// Base folder under which the base class stores and deletes this service's local files.
        /// </summary>
        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageSystemAttachmentBaseFolder;
        }

        #region Private

        /// <summary>
        /// Field-for-field mirror of _GetSystemAttachment in the other direction; OnlineStorageUrl
        /// maps to OnlineStorageUri.
        /// </summary>
        private LocalDocument _GetLocalDocument(ISystemAttachment d)
        {
            return new LocalDocument()
            {
                Id = d.Id,
                IndmConfigurationAttachmentId = d.IndmConfigurationAttachmentId,
                DocumentType = d.AttachmentType,
                FileCategoryId = d.FileCategoryId,
                FileSize = d.FileSize,
                ConfigurationSystemId = d.ConfigurationSystemId,
                CloudStatus = d.CloudStatus,
                CreatorId = d.CreatorId,
                Md5 = d.Md5,
                MimeType = d.MimeType,
                Name = d.Name,
                Note = d.Note,
                LocalStoragePath = d.LocalStoragePath,
                OnlineStorageUri = d.OnlineStorageUrl,
                UsageType = d.UsageType,
            };
        }

        /// <summary>
        /// A null row gives null, and the caller drops it rather than adding it to the list.
        /// </summary>
        private ISystemAttachment _GetSystemAttachment(LocalDocument local, List<FileCategory> fileCategories)
        {
            if (local == null)
                return null;

            SystemAttachment attachment = new SystemAttachment()
            {
                Id = local.Id,
                IndmConfigurationAttachmentId = local.IndmConfigurationAttachmentId,
                AttachmentType = local.DocumentType,
                FileCategoryId = local.FileCategoryId,
                FileSize = local.FileSize,
                ConfigurationSystemId = local.ConfigurationSystemId,
                CloudStatus = local.CloudStatus,
                CreatorId = local.CreatorId,
                Md5 = local.Md5,
                MimeType = local.MimeType,
                Name = local.Name,
                Note = local.Note,
                LocalStoragePath = local.LocalStoragePath,
                OnlineStorageUrl = local.OnlineStorageUri,
                UsageType = local.UsageType,
            };

            // The category is looked up only when a category list exists and the row names a
            // category id. An id with no match leaves FileCategory null.
            if (fileCategories != null && fileCategories.Any() && !attachment.FileCategoryId.IsNullOrEmpty())
                attachment.FileCategory = fileCategories.FirstOrDefault(t => t.Id == attachment.FileCategoryId);
            return attachment;
        }

        /// <summary>
        /// File categories are fetched once and shared by every row, so the mapping loop does no
        /// further I/O.
        /// </summary>
        private async Task<List<ISystemAttachment>> _GetSystemAttachments()
        {
            var localDocuments = await _dataContext.Value.LocalDocument.GetAllAsync();
            var fileCategories = await FileCategoryService.Value.GetFileCategoriesAsync();

            var systemAttachments = new List<ISystemAttachment>();
            foreach (LocalDocument localDocument in localDocuments)
            {
                ISystemAttachment systemAttachment = _GetSystemAttachment(localDocument, fileCategories);
                if (systemAttachment != null)
                    systemAttachments.Add(systemAttachment);
            }
            return systemAttachments;
        }

        private LocalDocument _UpsertLocalDocument(LocalDocument ld, IndmConfigurationAttachment attachment)
        {
            if (ld == null)
            {
                ld = new LocalDocument();
                ld.CloudStatus = AttachmentCloudStatus.ToDownload;
            }
            ld.ConfigurationSystemId = attachment.IndmConfigurationSystemId;
            ld.DocumentType = attachment.IndmType;
            ld.UsageType = attachment.IndmUsageType;
            ld.IndmConfigurationAttachmentId = attachment.Id;
            ld.Name = attachment.GedmName;
            ld.Note = attachment.IndmNote;
            ld.CreatorId = attachment.IndmCreatorId;
            ld.FileCategoryId = attachment.IndmCategoryId;
            ld.OnlineStorageUri = attachment.IndmFileURI;
            return ld;
        }

        /// <summary>
        /// Compares the same nine fields that _UpsertLocalDocument writes, so adding a field there
        /// needs a matching check here, or changes to it would never trigger an update.
        /// </summary>
        private bool _ShouldUpdateLocalDocument(LocalDocument ld, IndmConfigurationAttachment attachment)
        {
            if (ld == null)
                return true;
            if (ld.ConfigurationSystemId != attachment.IndmConfigurationSystemId)
                return true;
            if (ld.DocumentType != attachment.IndmType)
                return true;
            if (ld.UsageType != attachment.IndmUsageType)
                return true;
            if (ld.IndmConfigurationAttachmentId != attachment.Id)
                return true;
            if (ld.Name != attachment.GedmName)
                return true;
            if (ld.Note != attachment.IndmNote)
                return true;
            if (ld.CreatorId != attachment.IndmCreatorId)
                return true;
            if (ld.FileCategoryId != attachment.IndmCategoryId)
                return true;
            if (ld.OnlineStorageUri != attachment.IndmFileURI)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// System attachments only arrive through sync, so direct insertion is refused.
        /// </summary>
        public override Task InsertAttachmentAsync(ISystemAttachment attachment)
        {
            throw new InvalidOperationException("Add attachment to serviced system is not allowed");
        }

        /// <summary>
        /// Local files are removed first, even for an attachment without an Id. An empty Id returns
        /// before either table is touched, so in that case the configuration row stays even if its
        /// id is set.
        /// </summary>
        public override async Task DeleteAttachmentAsync(ISystemAttachment attachment)
        {
            if (attachment == null)
                return;

            await DeleteAttachmentsLocalFiles(attachment);

            if (attachment.Id.IsNullOrEmpty())
                return;

            if (!attachment.IndmConfigurationAttachmentId.IsNullOrEmpty())
                await _dataContext.Value.IndmConfigurationAttachment.DeleteAllAsync(x => x.Id == attachment.IndmConfigurationAttachmentId);

            if (!attachment.Id.IsNullOrEmpty())
                await _dataContext.Value.LocalDocument.DeleteAllAsync(t => t.Id == attachment.Id);
        }

        /// <summary>
        /// Unlike DeleteAttachmentAsync, this has no early return on an empty Id, so the
        /// configuration row is still deleted when only IndmConfigurationAttachmentId is set.
        /// </summary>
        protected override async Task DeleteNotExistingAttachmentAsync(ISystemAttachment attachment)
        {
            if (attachment == null)
                return;

            await DeleteAttachmentsLocalFiles(attachment);

            if (!attachment.Id.IsNullOrEmpty())
                await _dataContext.Value.LocalDocument.DeleteAllAsync(t => t.Id == attachment.Id);

            if (!attachment.IndmConfigurationAttachmentId.IsNullOrEmpty())
                await _dataContext.Value.IndmConfigurationAttachment.DeleteAllAsync(x => x.Id == attachment.IndmConfigurationAttachmentId);
        }

        /// <summary>
        /// Delegates with no media info and returns the same instance it was given.
        /// </summary>
        public override async Task<ISystemAttachment> UpdateAttachmentAsync(ISystemAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            
            return attachment;
        }

        /// <summary>
        /// An attachment with no stored row is returned unchanged and nothing is written. Otherwise
        /// UpdateMedia runs before the attachment's properties are copied onto the stored row, and
        /// the row is then saved.
        /// </summary>
        public override async Task<ISystemAttachment> UpdateAttachmentAsync(ISystemAttachment attachment, IMediaInfo mediaInfo)
        {
            var localAttachment = await _dataContext.Value.LocalDocument.GetAsync(attachment.Id);

            if (localAttachment == null)
                return attachment;

            await UpdateMedia(attachment, mediaInfo);

            attachment.CopyPropertiesTo(localAttachment);
            await _dataContext.Value.LocalDocument.UpdateAsync(localAttachment);

            return attachment;
        }

        /// <summary>
        /// Naming is not supported for system attachments; any call throws.
        /// </summary>
        public override async Task<string> GetUniqueAttachmentName(ISystemAttachment attachment)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Clears everything local in order: the files under the base folder, then all local
        /// document rows, then the purged configuration attachment table.
        /// </summary>
        public override async Task DeleteLocalAttachmentsAsync()
        {
            await DeleteAttachmentsBaseFolder();

            await _dataContext.Value.LocalDocument.DeleteAllAsync();

            await _dataContext.Value.IndmConfigurationAttachment.PurgeAsync(true);
        }

        protected override async Task<ISystemAttachment> UpdateLocalAttachmentAsync(ISystemAttachment attachment)
        {
            var ld = await _dataContext.Value.LocalDocument.GetAsync(attachment.Id);

            if (ld == null)
                return attachment;

            attachment.CopyPropertiesTo(ld);
            await _dataContext.Value.LocalDocument.UpdateAsync(ld);

            return attachment;
        }

        /// <summary>
        /// Passing true skips the table's own check. Otherwise the table decides, and it receives
        /// false here.
        /// </summary>
        protected override async Task<bool> CanSyncDataTables(bool ignoreSyncSettings = false)
        {
            if (ignoreSyncSettings)
                return true;

            return await _dataContext.Value.IndmConfigurationAttachment.CanSyncAsync(ignoreSyncSettings);
        }

        /// <summary>
        /// The remote pull uses SyncAsync(true) only after the check passes. The return value tells
        /// whether the pull ran, not whether it succeeded.
        /// </summary>
        protected override async Task<bool> SyncDataTables(bool ignoreConnectionSettings = false)
        {
            if (await CanSyncDataTables(ignoreConnectionSettings))
            {
                await _dataContext.Value.IndmConfigurationAttachment.SyncAsync(true);
                return true;
            }

            return false;
        }

        protected override async Task SyncLocalTables()
        {
            var onlineAttachments = await _dataContext.Value.IndmConfigurationAttachment.GetAllAsync();
            var localDocuments = await _dataContext.Value.LocalDocument.GetAllAsync();

            foreach (var online in onlineAttachments)
            {
                var local = localDocuments.FirstOrDefault(t => t.IndmConfigurationAttachmentId == online.Id);

                if (local == null)
                {
                    var ld = _UpsertLocalDocument(local, online);
                    await _dataContext.Value.LocalDocument.InsertAsync(ld);
                }
                else if (_ShouldUpdateLocalDocument(local, online))
                {
                    var ld = _UpsertLocalDocument(local, online);
                    await _dataContext.Value.LocalDocument.UpdateAsync(ld);
                }
            }
            // The table is read again so that rows inserted above are checked in the delete pass.
            localDocuments = await _dataContext.Value.LocalDocument.GetAllAsync();

            foreach (var local in localDocuments)
            {
                var online = onlineAttachments.FirstOrDefault(t => t.Id == local.IndmConfigurationAttachmentId);

                if (online != null)
                    continue;

                // The file is removed before its row, because once the row is gone nothing would
                // hold its LocalStoragePath any more.
                await DeleteLocalFile(local.LocalStoragePath);
                await _dataContext.Value.LocalDocument.DeleteAsync(local);
            }
        }
        /// <summary>
        /// Each published pair is {completed step, total steps}, letting listeners show progress
        /// through the three stages.
        /// </summary>
        public override async Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false)
        {
            await SyncDataTables(ignoreSyncSettings);
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 1, 3 });

            await SyncLocalTables();
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 2, 3 });

            var systemAttachments = await _GetSystemAttachments();

            // Flag the base class reads during SyncContentAsync to know this content sync is part
            // of the full three-stage run.
            _isGeneralSyncingProcess = true;
            await SyncContentAsync(systemAttachments, ignoreSyncSettings, ignoreSyncSettingsContent, false);
            _isGeneralSyncingProcess = false;

            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new[] { 3, 3 });
        }

        public override async Task SyncAttachmentsAsync(ICollection<ISystemAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            if (!attachments.IsNullOrEmpty())
            {
                var systemAttachments = attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.Downloaded || t.CloudStatus == AttachmentCloudStatus.ToDownload).ToList();
                if (!systemAttachments.IsNullOrEmpty())
                    await SyncContentAsync(systemAttachments, false, false, false);
            }
        }
    }
}
