/*
 * Keeps activity attachments in an in-memory list that the constructor seeds with three entries,
 * and builds the activity attachment service on the base attachment service, which supplies media
 * handling, local storage and file deletion. Creating an attachment only builds it through the
 * base class with an upload path derived from the activity id; it joins the list only when
 * InsertAttachmentAsync is called. Reads filter the list by activity id after resolving each
 * entry's file category. The sync methods only mark attachments as Uploaded, and clearing local
 * attachments deletes the base folder and then reseeds the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attachments
{
    public class MockActivityAttachmentService : MockBaseAttachmentService<IActivityAttachment>, IActivityAttachmentService
    {
        /// <summary>
        /// The base constructor takes the same dependencies in a different order. The field
        /// initializer for _attachments runs before this body, so the list exists when
        /// CreateMockData fills it.
        /// </summary>
        public MockActivityAttachmentService(
            Lazy<IMediaTools> mediaTools,
            Lazy<IFileCategoryService> fileCategoryService,
            Lazy<IFileServiceClient> fileServiceClient,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<IConnectivity> connectivity,
            ILocalizer localizer,
            IFileSystemHelper fileSystemHelper)
            : base(fileServiceClient, mediaTools, connectivity, attachmentSettings, scopeService, fileCategoryService, localizer, fileSystemHelper)
        {
            CreateMockData();
        }

        private List<IActivityAttachment> _attachments = new List<IActivityAttachment>();

        private void CreateMockData()
        {
            var attach1 = new ActivityAttachment
            {
                Id = Guid.NewGuid().ToString(),
                CloudStatus = AttachmentCloudStatus.Downloaded,
                FileCategoryId = MockFileCategoryService.FileCategory1Id,
                IsdmActivityId = MockActivityService.Activity1ID,
                OnlineStorageUrl = "some link",
                LocalStoragePath = FakeLocalStoragePath,
                Name = $"Fake document 1",
                MimeType = "application/pdf",
                Note = "Note about document"
            };

            var attach2 = new ActivityAttachment
            {
                Id = Guid.NewGuid().ToString(),
                CloudStatus = AttachmentCloudStatus.ToDownload,
                FileCategoryId = MockFileCategoryService.FileCategory2Id,
                IsdmActivityId = MockActivityService.Activity1ID,
                OnlineStorageUrl = "some link",
                LocalStoragePath = FakeLocalStoragePath,
                Name = $"Next fake document",
                MimeType = "video/mpeg",
                Note = "Note about document 2"
            };

            var attach3 = new ActivityAttachment
            {
                Id = Guid.NewGuid().ToString(),
                CloudStatus = AttachmentCloudStatus.ToDownload,
                OnlineStorageUrl = "some link",
                FileCategoryId = MockFileCategoryService.FileCategory2Id,
                IsdmActivityId = MockActivityService.Activity2ID,
                LocalStoragePath = FakeLocalStoragePath,
                Name = $"Document fake example 3",
                MimeType = "application/msword",
                Note = "Note about document 3"
            };

            _attachments.Add(attach1);
            _attachments.Add(attach2);
            _attachments.Add(attach3);
        }

        public async Task<IActivityAttachment> CreateAttachmentAsync(IActivity activity, IMediaInfo mediaInfo)
        {
            // The base folder must be resolved first because the base CreateAttachment takes it as
            // a separate argument from the upload path.
            var baseFolder = await GetLocalStorageFolder();
            var attach = await CreateAttachment(mediaInfo, IndmAttachmentType.Attachment, baseFolder, _GetUploadPath(activity, mediaInfo.FileName));
            // The activity link is set after creation because the base method only knows the
            // generic attachment fields.
            attach.IsdmActivityId = activity.Id;
            return attach;
        }

        public override async Task InsertAttachmentAsync(IActivityAttachment attachment)
        {
            // Any id the attachment already has is overwritten. Inserting the same object twice
            // adds it twice with the second id.
            attachment.Id = Guid.NewGuid().ToString();
            _attachments.Add(attachment);
        }

        public override async Task<IActivityAttachment> UpdateAttachmentAsync(IActivityAttachment attachment, IMediaInfo mediaInfo)
        {
            await UpdateMedia(attachment, mediaInfo);
            return attachment;
        }

        public override async Task<IActivityAttachment> UpdateAttachmentAsync(IActivityAttachment attachment)
        {
            // Passes null media info to the two-argument overload, which forwards it to the base
            // UpdateMedia.
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        protected override IActivityAttachment GetInstance()
        {
            return new ActivityAttachment();
        }

        public async Task<ICollection<IActivityAttachment>> GetAttachmentsAsync(IActivity activity)
        {
            // Resolves the category for every stored attachment, not just the ones for this
            // activity, so each call does one lookup per entry in the list.
            foreach (var at in _attachments)
            {
                at.FileCategory = await FileCategoryService.Value.GetFileCategoryAsync(at.FileCategoryId);
            }
            // The result is a new list, but its elements are the stored objects, so changes made
            // by callers show up in later reads.
            return _attachments.Where(t => t.IsdmActivityId == activity.Id).ToList();
        }

        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageActivityAttachmentBaseFolder;
        }

        /// <summary>
        /// Builds the path from the activity base folder, the activity id with dashes removed, and
        /// the file name. For example, with folder "att", id "ab-cd" and name "x.pdf", the result
        /// is "att/abcd/x.pdf" on a platform whose separator is "/".
        /// </summary>
        private string _GetUploadPath(IActivity activity, string attachmentName)
        {
            string newAttachmentPath = Path.Combine(AttachmentSettings.Value.LocalStorageActivityAttachmentBaseFolder, $"{activity.Id.Replace("-", "")}");
            return $"{newAttachmentPath}{Path.DirectorySeparatorChar}{attachmentName}";
        }

        public override async Task DeleteAttachmentAsync(IActivityAttachment attachment)
        {
            // The local file is deleted before the entry leaves the list. Remove matches by
            // equality, and an attachment that is not in the list is ignored.
            await DeleteLocalFile(attachment);
            _attachments.Remove(attachment);
        }

        public override async Task DeleteLocalAttachmentsAsync()
        {
            // Deletes the base folder first, then clears the list and reseeds it, so three freshly
            // identified attachments remain afterwards.
            await DeleteAttachmentsBaseFolder();
            _attachments.Clear();
            CreateMockData();
        }

        public override async Task SyncAttachmentAsync(IActivityAttachment attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Both connection-setting flags are ignored; the status change is the only effect.
            attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
        }

        public override async Task SyncAttachmentsAsync(ICollection<IActivityAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            foreach (var attach in attachments)
            {
                attach.CloudStatus = AttachmentCloudStatus.Uploaded;
            }
        }

        public override async Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Marks every stored attachment, for all activities, as Uploaded.
            foreach (var attach in _attachments)
            {
                attach.CloudStatus = AttachmentCloudStatus.Uploaded;
            }
        }
    }
}
