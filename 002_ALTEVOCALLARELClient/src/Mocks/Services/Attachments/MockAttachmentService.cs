/*
 * An in-memory attachment service that keeps attachments in a private list and hands file work
 * (local folder, media handling, file deletion) to the base class. Every CreateAttachmentAsync
 * overload goes through one helper that builds an upload path from the order and order item ids,
 * then stamps owner ids on the result. InsertAttachmentAsync assigns a new GUID and routes through
 * UpdateAttachmentAsync, which adds or replaces list entries by Id. Queries filter the list, and
 * the sync methods simulate a transfer by changing each attachment's cloud status between two
 * delays.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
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
    public class MockAttachmentService : MockBaseAttachmentService<IAttachment>, IAttachmentService
    {
        /// <summary>
        /// The only store of attachments, keyed in practice by Id. Queries return new lists, but
        /// the attachment objects inside are the stored ones, so editing a returned item changes
        /// the stored one.
        /// </summary>
        private List<IAttachment> _attachments = new List<IAttachment>();

        public MockAttachmentService(Lazy<IMediaTools> mediaTools,
                                     Lazy<IFileCategoryService> fileCategoryService,
                                     Lazy<IFileServiceClient> fileServiceClient,
                                     Lazy<ILocalEnvironmentService> scopeService,
                                     Lazy<IAnalyticLogger> logger,
                                     Lazy<IAttachmentSettings> attachmentSettings,
                                     Lazy<IConnectivity> connectivity,
                                     ILocalizer localizer,
                                     IFileSystemHelper fileSystemHelper) : base(fileServiceClient, mediaTools, connectivity, attachmentSettings, scopeService, fileCategoryService, localizer, fileSystemHelper)
        {
        }

        public async Task<IAttachment> CreateAttachmentAsync(Expense expense, IMediaInfo mediaInfo)
        {
            // Returns null instead of throwing when either argument is null. expense.OrderItem is
            // not checked here, so it must be set before calling.
            if (expense is null || mediaInfo == null) { return null; }

            // The order item goes to the helper only to build the upload path; the owner ids are
            // set afterwards so the expense lookup can find this attachment by ExpenseId.
            var attachment = await _CreateAttachmentAsync(mediaInfo, expense.OrderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = expense.OrderItem.Id;
            attachment.ResourceAllocationId = expense.ResourceAllocationId;
            attachment.ExpenseId = expense.Id;

            return attachment;
        }

        public async Task<IAttachment> CreateAttachmentAsync(CheckListItem checkListItem, IMediaInfo mediaInfo)
        {
            if (checkListItem is null || mediaInfo == null) { return null; }

            // checkListItem.OrderItem must be non-null, since its Id is read right after the
            // helper returns.
            var attachment = await _CreateAttachmentAsync(mediaInfo, checkListItem.OrderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = checkListItem.OrderItem.Id;
            attachment.ResourceAllocationId = checkListItem.ResourceAllocationId;
            attachment.CheckListItemId = checkListItem.Id;

            return attachment;
        }

        public async Task<IAttachment> CreateAttachmentAsync(IOrderItem orderItem, WorkingTime workingTime, IMediaInfo mediaInfo)
        {
            // Only workingTime and mediaInfo are checked; orderItem must be non-null because its
            // Id is read after creation.
            if (workingTime is null || mediaInfo == null) { return null; }

            var attachment = await _CreateAttachmentAsync(mediaInfo, orderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = orderItem.Id;
            attachment.ResourceAllocationId = workingTime.ResourceAllocationId;
            attachment.WorkingTimeId = workingTime.Id;

            return attachment;
        }

        public async Task<IAttachment> CreateAttachmentAsync(IMyTask myTask, IMediaInfo mediaInfo, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (myTask is null || mediaInfo == null) { return null; }

            var attachment = await _CreateAttachmentAsync(mediaInfo, myTask.OrderItem, attachmentType);
            attachment.OrderItemId = myTask.OrderItem.Id;
            // The task's own Id serves as the resource allocation id, matching
            // GetAttachmentsAsync(IMyTask), which queries with myTask.Id.
            attachment.ResourceAllocationId = myTask.Id;
            return attachment;
        }

        private async Task<IAttachment> _CreateAttachmentAsync(IMediaInfo mediaInfo, IOrderItem orderItem, IndmAttachmentType attachmentType)
        {
            var folder = await GetLocalStorageFolder();
            // The base folder from GetLocalStorageBaseFolder is combined with a relative path of
            // the form order/orderItem/fileName.
            var attachment = await CreateAttachment(mediaInfo, attachmentType, folder, _GetAttachmentUploadPath(orderItem, mediaInfo.FileName));
            return attachment;
        }

        public override async Task DeleteAttachmentAsync(IAttachment attachment)
        {
            // The local file is removed before the list entry.
            await DeleteLocalFile(attachment);
            _attachments.Remove(attachment);
        }

        public override async Task DeleteLocalAttachmentsAsync()
        {
            // The whole attachment base folder is deleted, then every in-memory entry is dropped,
            // so the list and the disk are both emptied.
            await DeleteAttachmentsBaseFolder();
            _attachments.Clear();
        }

        /// <summary>
        /// Factory hook that the base class uses to obtain concrete instances.
        /// </summary>
        protected override IAttachment GetInstance()
        {
            return new Attachment();
        }

        /// <summary>
        /// No await inside, so this completes synchronously; yields null when no Id matches.
        /// </summary>
        public async Task<IAttachment> GetAttachmentAsync(string id)
        {
            return _attachments.FirstOrDefault(t => t.Id == id);
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IndmAttachmentType attachmentType)
        {
            return _attachments.Where(t => t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IMyTask myTask, params IndmAttachmentType[] attachmentTypes)
        {
            Ensure.NotNull(myTask);

            // The task's OrderItemId and its Id (as resource allocation id) narrow the search.
            return await GetAttachmentsAsync(myTask.OrderItemId, myTask.Id, attachmentTypes);
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(string orderItemId, string resourceAllocationId, params IndmAttachmentType[] attachmentTypes)
        {
            Ensure.NotNullOrEmpty(orderItemId);
            Ensure.NotNullOrEmpty(resourceAllocationId);

            // An empty type list means no type can match, so an empty list is returned rather than
            // all attachments of the allocation.
            if (attachmentTypes.Length == 0) { return new List<IAttachment>(); }
            return _attachments.Where(t => t.OrderItemId == orderItemId && t.ResourceAllocationId == resourceAllocationId && attachmentTypes.Contains(t.AttachmentType)).ToList();
        }

        /// <summary>
        /// Null expense gives an empty list; otherwise both ExpenseId and type must match.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(Expense expense, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (expense is null) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.ExpenseId == expense?.Id && t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(CheckListItem checkListItem, IndmAttachmentType attachmentType)
        {
            if (checkListItem is null) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.CheckListItemId == checkListItem?.Id && t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(WorkingTime workingTime, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (workingTime is null) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.WorkingTimeId == workingTime.Id && t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(Material material, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (material is null) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.MaterialId == material.Id && t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem, IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            // Matches by order item alone, so attachments of every resource allocation on that
            // item are included.
            if (orderItem is null) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.OrderItemId == orderItem.Id && t.AttachmentType == attachmentType).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem, params IndmAttachmentType[] attachmentTypes)
        {
            // A null item or no requested types yields an empty list.
            if (orderItem is null || attachmentTypes.Length == 0) { return new List<IAttachment>(); }

            return _attachments.Where(t => t.OrderItemId == orderItem.Id && attachmentTypes.Contains(t.AttachmentType)).ToList();
        }

        public async Task<ICollection<IAttachment>> GetAttachmentsForOrderAsync(IMyTask myTask, params IndmAttachmentType[] attachmentTypes)
        {
            // Filters by order item only, ignoring the task's resource allocation, so attachments
            // from all tasks on the same order item come back. myTask must be non-null; an empty
            // type list returns nothing.
            return _attachments.Where(t => t.OrderItemId == myTask.OrderItemId && attachmentTypes.Contains(t.AttachmentType)).ToList();
        }

        /// <summary>
        /// Example: OrderId "ab-12", Id "cd-34", name "p.jpg" gives "ab12/cd34/p.jpg" with '/' as
        /// separator. Dashes are stripped; null ids fall back to "Order" and "OrderItem".
        /// </summary>
        private string _GetAttachmentUploadPath(IOrderItem orderItem, string attachmentName)
        {
            var folderOrder = orderItem?.OrderId?.Replace("-", "") ?? "Order";
            var folderOrderItem = orderItem?.Id?.Replace("-", "") ?? "OrderItem";

            var container = Path.Combine(folderOrder, folderOrderItem);
            return $"{container}{Path.DirectorySeparatorChar}{attachmentName}";
        }

        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageAttachmentBaseFolder;
        }

        public override async Task InsertAttachmentAsync(IAttachment attachment)
        {
            // A fresh GUID is always assigned, overwriting any existing Id, so the update step
            // finds no match and adds the attachment as new.
            attachment.Id = Guid.NewGuid().ToString();
            await UpdateAttachmentAsync(attachment);
        }

        public override async Task<IAttachment> UpdateAttachmentAsync(IAttachment attachment)
        {
            // Forwards with null media info and returns the same instance it was given.
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        public override async Task<IAttachment> UpdateAttachmentAsync(IAttachment attachment, IMediaInfo mediaInfo)
        {
            // Media is processed before the list is touched.
            await UpdateMedia(attachment, mediaInfo);

            // Lookup is by Id: a match is swapped for the given instance, otherwise the instance
            // is appended.
            var attchOld = _attachments.FirstOrDefault(t => t.Id == attachment.Id);
            if (attchOld == null)
            {
                _attachments.Add(attachment);
            }
            else
            {
                _attachments.Replace(attchOld, attachment);
            }
            return attachment;
        }

        public override async Task SyncAttachmentAsync(IAttachment attachment, bool ignoreConnectionSettingsAttachmentInfo = false,
                                                       bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // The connection-setting flags do not affect this simulation.
            await _SyncContentOfAttachmentAsync(attachment);
        }

        public override async Task SyncAttachmentsAsync(ICollection<IAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false,
                                                        bool ignoreConnectionSettingsAttachmentContent = false)
        {
            foreach (var attachment in attachments)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        public override async Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Enumerates the live list, so the list must not be changed while an item's sync is
            // awaited, or the next step of the loop throws InvalidOperationException.
            foreach (var attachment in _attachments)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        public async Task SyncContentFor(IndmAttachmentType indmAttachmentType)
        {
            // A copy is taken first, so changes to the list during the awaits do not disturb this
            // loop.
            var list = _attachments.Where(x => x.AttachmentType == indmAttachmentType).ToList();
            foreach (var attachment in list)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        private async Task _SyncContentOfAttachmentAsync(IAttachment attachment, bool ignoreConnectionSettings = false)
        {
            if (attachment == null) { return; }

            // Stays true across both delays, about 3 seconds per attachment.
            attachment.IsSynchronizing = true;

            // The callers await each item in turn, so syncing N attachments takes roughly 3N
            // seconds.
            await Task.Delay(1500);

            switch (attachment.CloudStatus)
            {
                case AttachmentCloudStatus.ToUpload:
                    attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
                    break;
                case AttachmentCloudStatus.ToDownload:
                    attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
                    break;
                case AttachmentCloudStatus.Uploaded:
                case AttachmentCloudStatus.Downloaded:
                case AttachmentCloudStatus.ToDelete:
                    break;
                default:
                    break;
            }

            await Task.Delay(1500);

            attachment.IsSynchronizing = false;
        }

        public async Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false,
                                                          bool ignoreConnectionSettingsAttachmentContent = false,
                                                          params IndmAttachmentType[] attachmentTypes)
        {
            // With no types given, nothing matches and nothing is synced.
            var list = _attachments.Where(x => attachmentTypes.Contains<IndmAttachmentType>(x.AttachmentType)).ToList();
            foreach (var attachment in list)
            {
                await _SyncContentOfAttachmentAsync(attachment);
            }
        }

        /// <summary>
        /// Builds each candidate from the original name, so suffixes never stack. Example: "a.jpg"
        /// with existing ["a.jpg", "a(1).jpg"] tries "a(1).jpg", then returns "a(2).jpg". With no
        /// clash, the name is returned unchanged.
        /// </summary>
        public string GetUniqueAttachmentName(string name, List<string> existingNames)
        {
            var newName = name;
            int i = 1;
            while (existingNames.Any(x => x == newName))
            {
                var nameWitOutExtension = System.IO.Path.GetFileNameWithoutExtension(name);
                var extension = System.IO.Path.GetExtension(name);

                newName = $"{nameWitOutExtension}({i++}){extension}";
            }

            return newName;
        }

        /// <summary>
        /// Returns the given name unchanged; the attachment argument is not used.
        /// </summary>
        public async Task<string> GetUniqueAttachmentName(string activityAttachmentName, IActivityAttachment activityAttachment)
        {
            return await Task.FromResult<string>(activityAttachmentName);
        }

        public async Task<string> GetUniqueAttachmentName(string activityAttachmentName, IServiceRequestAttachment serviceRequestAttachment)
        {
            return await Task.FromResult<string>(activityAttachmentName);
        }

        /// <summary>
        /// Same as the other overloads: the name passes through as is.
        /// </summary>
        public async Task<string> GetUniqueAttachmentName(string activityAttachmentName, IAttachment serviceRequestAttachment)
        {
            return await Task.FromResult<string>(activityAttachmentName);
        }
    }
}
