/*
 * Stands in for the service-request attachment service by keeping attachments in an in-memory list
 * instead of syncing with a server, while file work goes through the inherited base-class helpers.
 * CreateAttachmentAsync only builds an attachment marked for upload. The attachment enters the
 * list when it is passed to InsertAttachmentAsync or UpdateAttachmentAsync, which upsert by Id.
 * Reads filter the list by service request, and sync calls move each attachment's cloud status one
 * step forward and pause to imitate a transfer.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client;
using PCLExt.FileStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attachments
{
    public class MockServiceRequestAttachmentService : MockBaseAttachmentService<IServiceRequestAttachment>, IServiceRequestAttachmentService
    {
        /// <summary>
        /// This is the store every method here reads and writes; nothing persists it, so its
        /// contents last only as long as this instance.
        /// </summary>
        List<IServiceRequestAttachment> _attachments = new List<IServiceRequestAttachment>();

        public MockServiceRequestAttachmentService(Lazy<IMediaTools> mediaTools, Lazy<IFileCategoryService> fileCategoryService, Lazy<IFileServiceClient> fileServiceClient, Lazy<ILocalEnvironmentService> scopeService, Lazy<IAnalyticLogger> logger, Lazy<IAttachmentSettings> attachmentSettings, Lazy<IConnectivity> connectivity, ILocalizer localizer, IFileSystemHelper fileSystemHelper) :
            base(fileServiceClient, mediaTools, connectivity, attachmentSettings, scopeService, fileCategoryService, localizer, fileSystemHelper)
        {
        }

        public async Task<IServiceRequestAttachment> CreateAttachmentAsync(IServiceRequest serviceRequest, IMediaInfo mediaInfo)
        {
            var uploadPath = _GetAttachmentUploadPath(serviceRequest, mediaInfo.FileName);
            var localFolder = await GetLocalStorageFolder();

            var attachment = await CreateAttachment(mediaInfo, IndmAttachmentType.Attachment, localFolder, uploadPath);
            // The returned attachment is not in the list yet; it is tied to the request and
            // flagged ToUpload, so a later sync moves it to Uploaded.
            attachment.ServiceRequestId = serviceRequest.Id;
            attachment.CloudStatus = AttachmentCloudStatus.ToUpload;
            attachment.UsageType = IndmAttachmentUsageType.External;

            return attachment;
        }

        private string _GetAttachmentUploadPath(IServiceRequest serviceRequest, string attachmentName)
        {
            // Dashes are stripped from the request Id for the folder name: Id "ab-12-cd" under
            // base folder B gives B/ab12cd/<attachmentName>, using the platform separator. This
            // base comes from LocalStorageActivityAttachmentBaseFolder, not from the folder that
            // GetLocalStorageBaseFolder returns.
            var baseFolder = Path.Combine(AttachmentSettings.Value.LocalStorageActivityAttachmentBaseFolder, serviceRequest.Id.Replace("-", ""));

            return $"{baseFolder}{Path.DirectorySeparatorChar}{attachmentName}";
        }

        public override async Task DeleteAttachmentAsync(IServiceRequestAttachment attachment)
        {
            await DeleteLocalFile(attachment);
            // Removal uses the list's default equality, so an attachment that is not in the list
            // leaves the list unchanged.
            _attachments.Remove(attachment);
        }

        public override async Task DeleteLocalAttachmentsAsync()
        {
            // The folder is deleted before the list is emptied, so if the delete throws, the list
            // stays intact.
            await DeleteAttachmentsBaseFolder();

            _attachments.Clear();
        }

        protected override IServiceRequestAttachment GetInstance()
        {
            return new ServiceRequestAttachment();
        }

        public async Task<ICollection<IServiceRequestAttachment>> GetAttachmentsAsync(IServiceRequest serviceRequest)
        {
            // Returns a new list, so callers can change it without affecting the store; the method
            // has no await and completes synchronously.
            return _attachments.Where(t => t.ServiceRequestId == serviceRequest.Id).ToList();
        }

        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageAttachmentBaseFolder;
        }

        public override async Task InsertAttachmentAsync(IServiceRequestAttachment attachment)
        {
            // A fresh Guid means the upsert below appends a new entry instead of matching an
            // existing one.
            attachment.Id = Guid.NewGuid().ToString();
            await UpdateAttachmentAsync(attachment);
        }

        public override async Task<IServiceRequestAttachment> UpdateAttachmentAsync(IServiceRequestAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        public override async Task<IServiceRequestAttachment> UpdateAttachmentAsync(IServiceRequestAttachment attachment, IMediaInfo mediaInfo)
        {
            await this.UpdateMedia(attachment, mediaInfo);

            // Upsert keyed by Id: an unseen Id is appended, and a matching Id hands the stored
            // entry and the new one to the Replace extension.
            var existingAttachment = _attachments.FirstOrDefault(t => t.Id == attachment.Id);

            if (existingAttachment == null)
                _attachments.Add(attachment);
            else
                _attachments.Replace(existingAttachment, attachment);      
            return attachment;
        }

        public override async Task SyncAttachmentAsync(IServiceRequestAttachment attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            await _SyncContentOfAttachmentAsync(attachment);
        }

        public override async Task SyncAttachmentsAsync(ICollection<IServiceRequestAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            foreach (var attachment in attachments)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        public override async Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // The list must not change while this loop is suspended at an await, or the enumerator
            // throws on its next step.
            foreach (var attachment in _attachments)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        private async Task _SyncContentOfAttachmentAsync(IServiceRequestAttachment attachment, bool ignoreConnectionSettings = false)
        {
            if (attachment == null)
                return;

            // IsSynchronizing stays true for the whole 1.5 s delay. The sync-all loops await each
            // attachment in turn, so four attachments take about 6 s.
            attachment.IsSynchronizing = true;

            switch (attachment.CloudStatus)
            {
                case AttachmentCloudStatus.ToUpload:
                    attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
                    break;
                case AttachmentCloudStatus.ToDownload:
                    attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
                    break;
                case AttachmentCloudStatus.Uploaded:
                    break;
                case AttachmentCloudStatus.ToDelete:
                    break;
                default:
                    break;
            }

            await Task.Delay(1500);

            attachment.IsSynchronizing = false;
        }
    }
}
