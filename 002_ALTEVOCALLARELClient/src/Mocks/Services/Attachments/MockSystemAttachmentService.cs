/*
 * Stands in for the serviced-system attachment service with an in-memory list of system
 * attachments. The list starts empty and is filled with four sample attachments only when
 * DeleteLocalAttachmentsAsync runs, after the local folder has been deleted. Reads resolve the
 * file category of each stored attachment through the category service before filtering by system.
 * Inserts are refused, updates touch only the media, and sync calls mark attachments Uploaded.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using WELDAVIK.FileService.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attachments
{
    public class MockSystemAttachmentService : MockBaseAttachmentService<ISystemAttachment>, ISystemAttachmentService
    {
        /// <summary>
        /// This field is private and is assigned only here and in _CreateMockData, which swaps in a
        /// new list; the constructor adds nothing to it.
        /// </summary>
        List<ISystemAttachment> _attachments = new List<ISystemAttachment>();

        public MockSystemAttachmentService(Lazy<IMediaTools> mediaTools, Lazy<IFileCategoryService> fileCategoryService, Lazy<IFileServiceClient> fileServiceClient, Lazy<ILocalEnvironmentService> scopeService, Lazy<IAnalyticLogger> logger, Lazy<IAttachmentSettings> attachmentSettings, Lazy<IConnectivity> connectivity, ILocalizer localizer, IFileSystemHelper fileSystemHelper) :
            base(fileServiceClient, mediaTools, connectivity, attachmentSettings, scopeService, fileCategoryService, localizer, fileSystemHelper)
        {
        }

        public override async Task DeleteAttachmentAsync(ISystemAttachment attachment)
        {
            await DeleteLocalFile(attachment);
            // Removes by the list's equality after the local file is deleted; an attachment that
            // is not in the list leaves the list as it was.
            _attachments.Remove(attachment);
        }

        public override async Task DeleteLocalAttachmentsAsync()
        {
            await DeleteAttachmentsBaseFolder();

            _attachments.Clear();
            // Reseeding after the clear makes this call the way the sample data first appears.
            _CreateMockData();
        }

        public async Task<List<ISystemAttachment>> GetAttachmentsAsync(IServiceSystem servicedSystem)
        {
            foreach (var attachment in _attachments)
            {
                // Categories are looked up one after another for every stored attachment, not only
                // for those of the requested system, so the work grows with the whole list.
                attachment.FileCategory = await FileCategoryService.Value.GetFileCategoryAsync(attachment.FileCategoryId);
            }
            // Returns a new list holding the same attachment objects, so callers see the
            // FileCategory values set above.
            return _attachments.Where(t => t.ConfigurationSystemId == servicedSystem.Id).ToList();
        }

        public override async Task InsertAttachmentAsync(ISystemAttachment attachment)
        {
            // Because the method is async, the exception is stored in the returned task and
            // surfaces when that task is awaited, not at the call.
            throw new InvalidOperationException("Add attachment to serviced system is not allowed");
        }

        public override async Task SyncAttachmentAsync(ISystemAttachment attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
        }

        public override async Task SyncAttachmentsAsync(ICollection<ISystemAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            foreach (var attachment in attachments)
            {
                attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
            }
        }

        public override async Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Every stored attachment is marked Uploaded, whatever its previous status.
            foreach (var attachment in _attachments)
            {
                attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
            }
        }

        public override async Task<ISystemAttachment> UpdateAttachmentAsync(ISystemAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        public override async Task<ISystemAttachment> UpdateAttachmentAsync(ISystemAttachment attachment, IMediaInfo mediaInfo)
        {
            // There is no upsert here: the list is neither searched nor extended, so an attachment
            // that is absent from it stays absent.
            await this.UpdateMedia(attachment, mediaInfo);
            return attachment;
        }

        protected override ISystemAttachment GetInstance()
        {
            return new SystemAttachment();
        }

        protected override string GetLocalStorageBaseFolder()
        {
            // Returns LocalStorageSystemAttachmentBaseFolder, a different setting from the one the
            // service-request mock uses.
            return AttachmentSettings.Value.LocalStorageSystemAttachmentBaseFolder;
        }

        private void _CreateMockData()
        {
            _attachments = new List<ISystemAttachment>();

            // The initializers set no Id or ConfigurationSystemId, so whether GetAttachmentsAsync
            // returns a sample depends on the defaults SystemAttachment gives those properties;
            // all four share one fake local path.
            var attachment1 = new SystemAttachment
            {
                CloudStatus = AttachmentCloudStatus.Downloaded,
                FileCategoryId = MockFileCategoryService.FileCategory1Id,
                OnlineStorageUrl = "some link",
                LocalStoragePath = MockBaseAttachmentService<ISystemAttachment>.FakeLocalStoragePath,
                Name = "Test document example",
                MimeType = "application/pdf",
                Note = "Note about document"
            };

            var attachment2 = new SystemAttachment
            {
                CloudStatus = AttachmentCloudStatus.ToDownload,
                FileCategoryId = MockFileCategoryService.FileCategory1Id,
                OnlineStorageUrl = "some link",
                LocalStoragePath = MockBaseAttachmentService<ISystemAttachment>.FakeLocalStoragePath,
                Name = "Test document example 2",
                MimeType = "video/mpeg",
                Note = "Note about document 2"
            };

            var attachment3 = new SystemAttachment
            {
                CloudStatus = AttachmentCloudStatus.ToDownload,
                FileCategoryId = MockFileCategoryService.FileCategory2Id,
                OnlineStorageUrl = "some link",
                LocalStoragePath = MockBaseAttachmentService<ISystemAttachment>.FakeLocalStoragePath,
                Name = "Document example 3",
                MimeType = "application/msword",
                Note = "Note about document 3"
            };

            var attachment4 = new SystemAttachment
            {
                CloudStatus = AttachmentCloudStatus.ToDownload,
                FileCategoryId = MockFileCategoryService.FileCategory3Id,
                OnlineStorageUrl = "some link",
                LocalStoragePath = MockBaseAttachmentService<ISystemAttachment>.FakeLocalStoragePath,
                Name = "New Document example 4",
                MimeType = "application/msword",
                Note = "Note about document 4"
            };

            _attachments.Add(attachment1);
            _attachments.Add(attachment2);
            _attachments.Add(attachment3);
            _attachments.Add(attachment4);
        }
    }
}
