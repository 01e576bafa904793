/*
 * Creates, queries, deletes and synchronizes attachments stored in the LocalAttachment and
 * LocalSignature tables, and mirrors them into the IndmAttachment and IndmSignature tables. The
 * create overloads build an attachment through the base class under an order/order-item upload
 * path and stamp it with the ids of the expense, checklist item, working time or task it belongs
 * to; InsertAttachmentAsync then persists it. Reads filter LocalAttachment rows and pass them
 * through _ConvertToAttachmentsAsync, which resolves file categories and the in-progress sync
 * flag. Synchronization runs in a fixed order: a content pass in the base class, then
 * _SyncDataAsync (table sync, SyncLocalTables reconciliation, table sync again), then a second
 * content pass on freshly read rows. Each local row carries state between these steps in its
 * SynchronizeChanges flag, its CloudStatus and its IndmAttachmentId.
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
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client;
using Prism.Events;
using CheckListItem = ALTEVO.CALLAREL.Client.Models.Checklist.CheckListItem;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    /// <summary>
    /// Concrete attachment service over the generic base. Every dependency except the event
    /// aggregator, localizer and file system helper is Lazy, so it is only resolved on its first
    /// .Value access.
    /// </summary>
    public class AttachmentService : BaseAttachmentService<IAttachment>, IAttachmentService
    {
        /// <summary>
        /// Gives access to the local tables (LocalAttachment, LocalSignature), the Indm tables
        /// (IndmAttachment, IndmSignature) and the service order tables.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;
        /// <summary>
        /// Converts signatures between their local and Indm forms while signatures are pushed and
        /// pulled during SyncLocalTables.
        /// </summary>
        private readonly Lazy<ISignatureService> _signatureService;

        /// <summary>
        /// Only the two dependencies kept in this class are null-checked here. The rest are passed
        /// to the base constructor unchanged.
        /// </summary>
        public AttachmentService(Lazy<IAppDataContext> dataContext,
            Lazy<IMediaService> mediaService,
            Lazy<IFileCategoryService> fileCategoryService,
            Lazy<IFileServiceClient> fileServiceClient,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<IAnalyticLogger> logger,
            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<ISignatureService> signatureService,
            Lazy<Xamarin.Essentials.Interfaces.IConnectivity> connectivity,
            IEventAggregator eventAggregator,
            ILocalizer localizer,
            Interfaces.Infrastructure.IFileSystemHelper fileSystemHelper
            )
            : base(fileServiceClient, mediaService, connectivity, attachmentSettings, scopeService, fileCategoryService,
                  logger, eventAggregator, localizer, fileSystemHelper)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _signatureService = signatureService ?? throw new ArgumentNullException(nameof(signatureService));
        }

        /// <summary>
        /// Returns null when either argument is missing. Otherwise it creates the attachment and
        /// links it to the expense's order item, resource allocation and expense. expense.OrderItem
        /// must be non-null, because its Id is read after creation and the ! operator adds no
        /// runtime check.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(Expense expense, IMediaInfo mediaInfo)
        {
            if (expense == null || mediaInfo == null)
                return null;

            var attachment = await _CreateAttachmentAsync(mediaInfo, expense.OrderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = expense.OrderItem.Id!;
            attachment.ResourceAllocationId = expense.ResourceAllocationId!;
            attachment.ExpenseId = expense.Id!;

            return attachment;
        }

        /// <summary>
        /// Links the new attachment to the checklist item's order item, resource allocation and id,
        /// and carries over the item's usage type. checkListItem.OrderItem must be non-null.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(CheckListItem checkListItem, IMediaInfo mediaInfo)
        {
            if (checkListItem == null || mediaInfo == null)
                return null;

            var attachment = await _CreateAttachmentAsync(mediaInfo, checkListItem.OrderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = checkListItem.OrderItem.Id!;
            attachment.ResourceAllocationId = checkListItem.ResourceAllocationId!;
            attachment.CheckListItemId = checkListItem.Id;
            // Maps each of the three IndmUsageType values to the attachment usage type of the same
            // name. Any other value leaves UsageType as CreateAttachment set it.
            switch (checkListItem.UsageType)
            {
                case IndmUsageType.External:
                    attachment.UsageType = IndmAttachmentUsageType.External;
                    break;
                case IndmUsageType.Internal:
                    attachment.UsageType = IndmAttachmentUsageType.Internal;
                    break;
                case IndmUsageType.Personal:
                    attachment.UsageType = IndmAttachmentUsageType.Personal;
                    break;
            }

            return attachment;
        }

        /// <summary>
        /// Only workingTime and mediaInfo are checked for null. orderItem must be non-null here,
        /// because its Id is read after creation even though the upload path itself tolerates a
        /// null order item.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(IOrderItem orderItem, WorkingTime workingTime,
            IMediaInfo mediaInfo)
        {
            if (workingTime == null || mediaInfo == null)
                return null;

            var attachment = await _CreateAttachmentAsync(mediaInfo, orderItem, IndmAttachmentType.Attachment);
            attachment.OrderItemId = orderItem.Id!;
            attachment.ResourceAllocationId = workingTime.ResourceAllocationId!;
            attachment.WorkingTimeId = workingTime.Id;

            return attachment;
        }

        /// <summary>
        /// Unlike the other create overloads, this one lets the caller choose the attachment type.
        /// It uses the task id as the resource allocation id and renames the attachment so that it
        /// does not clash with the task's existing attachments.
        /// </summary>
        public async Task<IAttachment> CreateAttachmentAsync(IMyTask myTask, IMediaInfo mediaInfo,
            IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (myTask == null || mediaInfo == null)
                return null;

            var attachment = await _CreateAttachmentAsync(mediaInfo, myTask.OrderItem, attachmentType);
            attachment.OrderItemId = myTask.OrderItem.Id!;
            attachment.ResourceAllocationId = myTask.Id;

            // Collects the names of every stored attachment with the same resource allocation. The
            // new attachment is not inserted yet, so its own name is not in this list.
            var localAttachments =
                (await _dataContext.Value.LocalAttachment.GetAllAsync(x => x.ResourceAllocationId == myTask.Id))
                .Select(x => x.Name).ToList();

            attachment.Name = _GetUniqueAttachmentName(attachment.Name, localAttachments);

            return attachment;
        }

        /// <summary>
        /// Shared creation step: it resolves the local storage folder first, then hands that folder
        /// and the upload path built from the order item and file name to the base
        /// CreateAttachment.
        /// </summary>
        private async Task<IAttachment> _CreateAttachmentAsync(IMediaInfo mediaInfo, IOrderItem orderItem,
            IndmAttachmentType attachmentType)
        {
            var baseFolder = await GetLocalStorageFolder();

            return await CreateAttachment(mediaInfo, attachmentType, baseFolder,
                _GetAttachmentUploadPath(orderItem, mediaInfo.FileName));
        }

        /// <summary>
        /// Factory hook the base class uses whenever it needs a new IAttachment instance.
        /// </summary>
        protected override IAttachment GetInstance()
        {
            return new Attachment();
        }

        /// <summary>
        /// Builds "order/orderItem/fileName" with dashes removed from both ids. For example,
        /// OrderId "a1-b2", Id "c3-d4" and file "img.jpg" give "a1b2/c3d4/img.jpg" on a '/'
        /// platform. A null order item or null ids fall back to the literal folder names "Order"
        /// and "OrderItem".
        /// </summary>
        private string _GetAttachmentUploadPath(IOrderItem orderItem, string attachmentName)
        {
            var orderFolder = orderItem?.OrderId?.Replace("-", "") ?? "Order";
            var orderItemFolder = orderItem?.Id?.Replace("-", "") ?? "OrderItem";

            var path = Path.Combine(orderFolder, orderItemFolder);

            return
                $"{path}{Path.DirectorySeparatorChar}{attachmentName}";
        }

        /// <summary>
        /// Removes the local files first, then the database rows. A null attachment is ignored.
        /// </summary>
        public override async Task DeleteAttachmentAsync(IAttachment attachment)
        {
            if (attachment == null)
                return;

            await DeleteAttachmentsLocalFiles(attachment);

            // An attachment without an Id was never inserted, so it has no rows and only its files
            // are removed.
            if (!attachment.Id.IsNullOrEmpty()) //delete from DB
            {
                // Indm rows exist only once SyncLocalTables has linked the attachment. The
                // signatures that reference the Indm attachment are deleted before the attachment
                // itself.
                if (!attachment.IndmAttachmentId.IsNullOrEmpty())
                {
                    await _dataContext.Value.IndmSignature.DeleteAllAsync(t =>
                        t.IndmAttachmentId == attachment.IndmAttachmentId);

                    await _dataContext.Value.IndmAttachment.DeleteAllAsync(t => t.Id == attachment.IndmAttachmentId);
                }

                // The local row is matched by its Id, and its local signatures by their
                // LocalAttachmentId.
                await _dataContext.Value.LocalAttachment.DeleteAllAsync(t => t.Id == attachment.Id);
                await _dataContext.Value.LocalSignature.DeleteAllAsync(t => t.LocalAttachmentId == attachment.Id);
            }
        }

        /// <summary>
        /// Wipes all attachment data on the device: the base storage folder, every row of both
        /// local tables, and a PurgeAsync(true) on both Indm tables.
        /// </summary>
        public override async Task DeleteLocalAttachmentsAsync()
        {
            await DeleteAttachmentsBaseFolder();

            await _dataContext.Value.LocalAttachment.DeleteAllAsync();
            await _dataContext.Value.LocalSignature.DeleteAllAsync();
            await _dataContext.Value.IndmAttachment.PurgeAsync(true);
            await _dataContext.Value.IndmSignature.PurgeAsync(true);
        }

        /// <summary>
        /// Called by the base class for an attachment that is to be removed. It routes to the full
        /// delete, so files and rows are removed together.
        /// </summary>
        protected override async Task DeleteNotExistingAttachmentAsync(IAttachment attachment)
        {
            await DeleteAttachmentAsync(attachment);
        }

        /// <summary>
        /// Copies the stored row's properties onto a new Attachment through CopyPropertiesTo.
        /// </summary>
        private IAttachment _ConvertToAttachment(LocalAttachment localAttachment)
        {
            var attachment = new Attachment();
            localAttachment.CopyPropertiesTo(attachment);
            return attachment;
        }

        /// <summary>
        /// Returns an empty list for null input. File categories are loaded once per call rather
        /// than once per row, and each attachment's FileCategory object is looked up from its
        /// FileCategoryId; the lookup gives null when no category matches.
        /// </summary>
        private async Task<ICollection<IAttachment>> _ConvertToAttachmentsAsync(
            ICollection<LocalAttachment> localAttachments)
        {
            if (localAttachments == null)
                return new List<IAttachment>();

            var attachments = new List<IAttachment>();
            var fileCategories = await FileCategoryService.Value.GetFileCategoriesAsync();

            foreach (var localAttachment in localAttachments)
            {
                var attachment = _ConvertToAttachment(localAttachment);

                if (!attachment.FileCategoryId.IsNullOrEmpty())
                {
                    attachment.FileCategoryId = attachment.FileCategoryId;
                    attachment.FileCategory = fileCategories.FirstOrDefault(t => t.Id == attachment.FileCategoryId);
                }

                // SynchronizingIds is only consulted while IsSynchronizing is true. Outside a sync
                // run, each attachment keeps whatever IsSynchronizing value it was given by the
                // copy.
                if (IsSynchronizing && SynchronizingIds.Contains(attachment.Id))
                    attachment.IsSynchronizing = true;
                attachments.Add(attachment);
            }

            return attachments;
        }

        /// <summary>
        /// Maps a local row onto a new Indm record for the first push. Ids and timestamps are not
        /// set here; SyncLocalTables assigns the global and local ids afterwards.
        /// </summary>
        private IndmAttachment _ConvertToIndmAttachment(LocalAttachment localAttachment)
        {
            return new IndmAttachment
            {
                GedmName = localAttachment.Name,
                IndmFileURI = localAttachment.OnlineStorageUrl,
                IndmCreatorId = localAttachment.CreatorId,
                IndmType = localAttachment.AttachmentType,
                IndmNote = localAttachment.Note,
                IndmConfirmationChecklistItemId = localAttachment.CheckListItemId,
                IndmConfirmationCostId = localAttachment.ExpenseId,
                IndmConfirmationObjectId = localAttachment.WorkingTimeId,
                IndmConfirmationOrderItemId = localAttachment.OrderItemId,
                IndmConfirmationResourceAllocationId = localAttachment.ResourceAllocationId,
                IndmCategoryId = localAttachment.FileCategoryId,
                IndmUsageType = localAttachment.UsageType
            };
        }

        /// <summary>
        /// Builds a local row from an Indm record. LastUpdatedAt is set to the online UpdatedAt, so
        /// the push check in SyncLocalTables (local.LastUpdatedAt &gt; online.UpdatedAt) stays
        /// false until the row changes locally.
        /// </summary>
        private LocalAttachment _ConvertToLocalAttachment(IndmAttachment indmAttachment)
        {
            var localAttachment = new LocalAttachment
            {
                Name = indmAttachment.GedmName,
                OnlineStorageUrl = indmAttachment.IndmFileURI,
                CreatorId = indmAttachment.IndmCreatorId,
                ExpenseId = indmAttachment.IndmConfirmationCostId,
                CheckListItemId = indmAttachment.IndmConfirmationChecklistItemId,
                WorkingTimeId = indmAttachment.IndmConfirmationObjectId,
                OrderItemId = indmAttachment.IndmConfirmationOrderItemId,
                ResourceAllocationId = indmAttachment.IndmConfirmationResourceAllocationId,
                FileCategoryId = indmAttachment.IndmCategoryId,
                AttachmentType = indmAttachment.IndmType,
                Note = indmAttachment.IndmNote,
                UsageType = indmAttachment.IndmUsageType,
                CreatedAt = indmAttachment.CreatedAt,
                UpdatedAt = indmAttachment.UpdatedAt,
                LastUpdatedAt = indmAttachment.UpdatedAt
            };

            // The MIME type is derived from the extension of the online URL. For example,
            // ".../photo.png" passes ".png" to MimeTypeMap. A URL without an extension leaves
            // MimeType unset.
            if (!Path.GetExtension(localAttachment.OnlineStorageUrl).IsNullOrEmpty())
                localAttachment.MimeType = MimeTypeMap.GetMimeType(Path.GetExtension(localAttachment.OnlineStorageUrl));

            return localAttachment;
        }

        /// <summary>
        /// The id is matched against IndmAttachmentId, not the local Id, so an attachment that has
        /// not yet been linked online cannot be found this way. A null or empty id returns null.
        /// </summary>
        public async Task<IAttachment> GetAttachmentAsync(string id)
        {
            if (id.IsNullOrEmpty())
                return null;

            var onlineAttachment = await _dataContext.Value.LocalAttachment.GetAsync(t => t.IndmAttachmentId == id);
            return onlineAttachment == null ? null : _ConvertToAttachment(onlineAttachment);
        }

        /// <summary>
        /// A null task gives an empty list. Otherwise the call delegates with the task's order item
        /// id and its own Id as the resource allocation id.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IMyTask myTask,
            params IndmAttachmentType[] attachmentTypes)
        {
            if (myTask == null)
                return new List<IAttachment>();

            return await GetAttachmentsAsync(myTask.OrderItemId, myTask.Id, attachmentTypes);
        }

        /// <summary>
        /// Both ids are passed through Ensure before any query runs. Here an empty type list
        /// returns an empty result, whereas _GetAttachmentsForSync treats an empty list as "all
        /// types".
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(string orderItemId, string resourceAllocationId,
            params IndmAttachmentType[] attachmentTypes)
        {
            Ensure.NotNullOrEmpty(orderItemId);
            Ensure.NotNullOrEmpty(resourceAllocationId);

            if (attachmentTypes.Length == 0)
                return new List<IAttachment>();

            ICollection<LocalAttachment>
                localAttachments =
                    await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                        t.OrderItemId == orderItemId && t.ResourceAllocationId == resourceAllocationId &&
                        attachmentTypes.Contains(t.AttachmentType));

            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Returns the attachments of one type linked to the expense's Id. A null expense gives an
        /// empty list.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(Expense expense,
            IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (expense == null)
                return new List<IAttachment>();

            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.ExpenseId == expense.Id && t.AttachmentType == attachmentType);
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// The attachment type has no default in this overload. A null checklist item gives an
        /// empty list.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(CheckListItem checkListItem,
            IndmAttachmentType attachmentType)
        {
            if (checkListItem == null)
                return new List<IAttachment>();

            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.CheckListItemId == checkListItem.Id && t.AttachmentType == attachmentType);
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Filters by WorkingTimeId and type. A null working time gives an empty list.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(WorkingTime workingTime,
            IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (workingTime == null)
                return new List<IAttachment>();

            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.WorkingTimeId == workingTime.Id && t.AttachmentType == attachmentType);
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Filters by MaterialId and type. A null material gives an empty list.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(Material material,
            IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (material == null)
                return new List<IAttachment>();

            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.MaterialId == material.Id && t.AttachmentType == attachmentType);
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// There are two strategies. For an unplanned-task order, it returns shared attachments
        /// across all order items. Otherwise it returns the order item's own attachments and first
        /// reuses files that other rows have already downloaded.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem,
            IndmAttachmentType attachmentType = IndmAttachmentType.Attachment)
        {
            if (orderItem == null)
                return new List<IAttachment>();

            //attachments assigned to all OrderItems
            var order =
                await _dataContext.Value.IsdmConfirmationServiceOrder.GetAsync(
                    orderItem
                        .OrderId);
            // This branch applies only to ReferenceData and Attachment types on unplanned-task
            // orders. It is not limited to this order item: it takes every row of the type that
            // has an online URL. Duplicates are removed after replacing backslashes with forward
            // slashes, so "a\b.pdf" and "a/b.pdf" count as one, and DistinctBy keeps the first row
            // seen.
            if (order?.IsdmIsUnplannedTask == true)
                if (attachmentType == IndmAttachmentType.ReferenceData || attachmentType == IndmAttachmentType.Attachment)
                {
                    var localAttach =
                        (await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                            t.AttachmentType == attachmentType && t.OnlineStorageUrl != null))
                        .DistinctBy(x => x.OnlineStorageUrl.Replace('\\', '/')).ToList();

                    return await _ConvertToAttachmentsAsync(localAttach);
                }

            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.OrderItemId == orderItem.Id && t.AttachmentType == attachmentType);

            //try to find for each files file that is already downloaded
            if (attachmentType == IndmAttachmentType.ReferenceData || attachmentType == IndmAttachmentType.Attachment)
            {
                var itemsToDownload =
                    localAttachments.Where(x => x.CloudStatus != AttachmentCloudStatus.Downloaded).ToList();
                foreach (var localAttachment in itemsToDownload)
                {
                    // This runs one query per pending row, and the URL comparison here is exact,
                    // with no slash normalization.
                    var downloadedAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync(x =>
                        x.Id != localAttachment.Id &&
                        x.OnlineStorageUrl == localAttachment.OnlineStorageUrl &&
                        x.CloudStatus == AttachmentCloudStatus.Downloaded);
                    var downloadedAttachment = downloadedAttachments.FirstOrDefault();
                    if (downloadedAttachment != null)
                        if (await ExistsOnLocalStorage(_ConvertToAttachment(downloadedAttachment)))
                        {
                            localAttachment.CloudStatus = AttachmentCloudStatus.Downloaded;
                            localAttachment.LocalStoragePath = downloadedAttachment.LocalStoragePath;
                            await _dataContext.Value.LocalAttachment.UpdateAsync(localAttachment);
                        }
                }
            }


            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Returns the order item's attachments of any of the listed types. A null order item or an
        /// empty type list gives an empty list.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IOrderItem orderItem,
            params IndmAttachmentType[] attachmentTypes)
        {
            if (orderItem == null || attachmentTypes.Length == 0)
                return new List<IAttachment>();

            var localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                t.OrderItemId == orderItem.Id && attachmentTypes.Contains(t.AttachmentType));
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// myTask itself must be non-null, because its OrderId is read directly. Attachments of
        /// every order item in the task's order are concatenated in the order the items were read,
        /// with no de-duplication across items.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsForOrderAsync(IMyTask myTask,
            params IndmAttachmentType[] attachmentTypes)
        {
            if (myTask.OrderId.IsNullOrEmpty())
                return new List<IAttachment>();

            var orderItems =
                await _dataContext.Value.IsdmConfirmationServiceOrderItem.GetAllAsync(t =>
                    t.IsdmConfirmationServiceOrderId == myTask.OrderId);

            if (orderItems.IsNullOrEmpty())
                return new List<IAttachment>();

            var results = new List<IAttachment>();
            foreach (var orderItem in orderItems)
            {
                var localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.OrderItemId == orderItem.Id && attachmentTypes.Contains(t.AttachmentType));
                results.AddRange(await _ConvertToAttachmentsAsync(localAttachments));
            }

            return results;
        }


        /// <summary>
        /// Returns every row of the type that has an online URL, across all entities, de-duplicated
        /// by slash-normalized URL in the same way as the unplanned-task branch.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetAttachmentsAsync(IndmAttachmentType attachmentType)
        {
            var localAttachments =
                (await _dataContext.Value.LocalAttachment.GetAllAsync(t =>
                    t.AttachmentType == attachmentType && t.OnlineStorageUrl != null))
                .DistinctBy(x => x.OnlineStorageUrl.Replace('\\', '/')).ToList();
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// The local storage root comes from the attachment settings.
        /// </summary>
        protected override string GetLocalStorageBaseFolder()
        {
            return AttachmentSettings.Value.LocalStorageAttachmentBaseFolder;
        }

        /// <summary>
        /// Inserts only attachments that have no Id yet; one that already has an Id is left
        /// untouched rather than updated. Missing CreatedAt and UpdatedAt default to the same
        /// moment, and LastUpdatedAt mirrors UpdatedAt. The generated Id is written back, so later
        /// calls treat the attachment as persisted.
        /// </summary>
        public override async Task InsertAttachmentAsync(IAttachment attachment)
        {
            if (attachment.Id.IsNullOrEmpty())
            {
                var localAttachment = new LocalAttachment();
                attachment.CopyPropertiesTo(localAttachment);

                var now = DateTimeOffset.Now;
                localAttachment.CreatedAt = localAttachment.CreatedAt ?? now;
                localAttachment.UpdatedAt = localAttachment.UpdatedAt ?? now;
                localAttachment.LastUpdatedAt = localAttachment.UpdatedAt;

                localAttachment = await _dataContext.Value.LocalAttachment.InsertAsync(localAttachment);
                attachment.Id = localAttachment.Id;
            }
        }

        /// <summary>
        /// Updates without new media, so UpdateMedia receives null.
        /// </summary>
        public override async Task<IAttachment> UpdateAttachmentAsync(IAttachment attachment)
        {
            await UpdateAttachmentAsync(attachment, null);
            return attachment;
        }

        /// <summary>
        /// If no stored row exists, the attachment is returned unchanged. UpdateMedia runs before
        /// the copy so that media changes land in the attachment before it is written.
        /// SynchronizeChanges marks the row for SyncLocalTables to push to the Indm table.
        /// </summary>
        public override async Task<IAttachment> UpdateAttachmentAsync(IAttachment attachment, IMediaInfo mediaInfo)
        {
            var local = await _dataContext.Value.LocalAttachment.GetAsync(attachment.Id);
            if (local == null)
                return attachment;

            await UpdateMedia(attachment, mediaInfo);

            attachment.CopyPropertiesTo(local);
            local.SynchronizeChanges = true;
            await _dataContext.Value.LocalAttachment.UpdateAsync(local);
            return attachment;
        }

        /// <summary>
        /// Same copy-and-save as UpdateAttachmentAsync, but it neither sets SynchronizeChanges nor
        /// touches media, so SyncLocalTables does not push this change.
        /// </summary>
        protected override async Task<IAttachment> UpdateLocalAttachmentAsync(IAttachment attachment)
        {
            var toUpdate = await _dataContext.Value.LocalAttachment.GetAsync(attachment.Id);
            if (toUpdate == null)
                return attachment;

            attachment.CopyPropertiesTo(toUpdate);
            await _dataContext.Value.LocalAttachment.UpdateAsync(toUpdate);
            return attachment;
        }

        /// <summary>
        /// Handles only the signatures of this local attachment. Each one is first stamped with the
        /// attachment's Indm id, then matched to an online signature by SignerId or, if that is
        /// empty, by signer full name within the same Indm attachment. A match gets its date
        /// refreshed; otherwise a new Indm signature is inserted and its id stored on the local
        /// signature.
        /// </summary>
        private async Task _UpsertOnlineSignatures(ICollection<LocalSignature> localSignatures,
            LocalAttachment localAttachment, ICollection<IndmSignature> onlineSignatures)
        {
            foreach (var localSignature in localSignatures.Where(t => t.LocalAttachmentId == localAttachment.Id))
            {
                localSignature.IndmAttachmentId = localAttachment.IndmAttachmentId;
                IndmSignature signature;

                // Signatures without a SignerId are matched by full name, so two local signatures
                // with the same name on one attachment map to the same online record.
                if (localSignature.SignerId.IsNullOrEmpty())
                {
                    var onlineS = onlineSignatures.FirstOrDefault(t =>
                        t.IndmSignerFullName == localSignature.SignerFullName &&
                        t.IndmAttachmentId == localAttachment.IndmAttachmentId);
                    if (onlineS == null)
                    {
                        signature = _signatureService.Value.GetIndmSignature(localSignature);
                        signature = await _dataContext.Value.IndmSignature.InsertAsync(signature);
                        localSignature.IndmSignatureId = signature.Id;
                    }
                    else
                    {
                        onlineS.IndmSignatureDate = localSignature.SignatureDate;
                        await _dataContext.Value.IndmSignature.UpdateAsync(onlineS);
                        signature = onlineS;
                    }
                }
                else
                {
                    var onlineS = onlineSignatures.FirstOrDefault(t =>
                        t.IndmSignerId == localSignature.SignerId &&
                        t.IndmAttachmentId == localAttachment.IndmAttachmentId);
                    if (onlineS == null)
                    {
                        signature = _signatureService.Value.GetIndmSignature(localSignature);
                        signature = await _dataContext.Value.IndmSignature.InsertAsync(signature);
                        localSignature.IndmSignatureId = signature.Id;
                    }
                    else
                    {
                        onlineS.IndmSignatureDate = localSignature.SignatureDate;
                        await _dataContext.Value.IndmSignature.UpdateAsync(onlineS);
                        signature = onlineS;
                    }
                }

                // The local signature is saved in every case, so the IndmAttachmentId stamp
                // persists even when only the online date changed.
                await _dataContext.Value.LocalSignature.UpdateAsync(localSignature);
            }
        }

        /// <summary>
        /// IsSynchronizing is set before the syncing event is published, so attachments converted
        /// during the run are flagged. The finally block clears the flag and publishes the synced
        /// event even when a step throws.
        /// </summary>
        public async Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false,
            params IndmAttachmentType[] attachmentTypes)
        {
            IsSynchronizing = true;

            EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(null);
            try
            {
                var attachments = await _GetAttachmentsForSync(attachmentTypes);
                _isGeneralSyncingProcess = true;
                await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent);

                await _SyncDataAsync(ignoreSyncSettings);

                attachments = await _GetAttachmentsForSync(attachmentTypes);
                await SyncContentAsync(attachments, ignoreSyncSettings, ignoreSyncSettingsContent, true);
                _isGeneralSyncingProcess = false;
            }
            finally
            {
                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
        }

        /// <summary>
        /// The attachment itself is excluded from the comparison, so keeping its current name does
        /// not count as a clash with itself.
        /// </summary>
        public override async Task<string> GetUniqueAttachmentName(IAttachment attachment)
        {
            var localAttachments =
                (await _dataContext.Value.LocalAttachment.GetAllAsync(x =>
                    x.ResourceAllocationId == attachment.ResourceAllocationId && x.Id != attachment.Id)).Select(x => x.Name).ToList();
            return _GetUniqueAttachmentName(attachment.Name, localAttachments);
        }

        /// <summary>
        /// Full sync that reports progress through ThreadManagerCounterChangedEvent as [step,
        /// total]. This method publishes steps 1 to 3; the total is 9 when the planning feature is
        /// allowed and 3 otherwise, so with planning on it publishes [1,9], [2,9] and [3,9]. It
        /// does not set IsSynchronizing or publish the syncing and synced events.
        /// </summary>
        public override async Task SyncAttachmentsAsync(bool ignoreSyncSettings = false, bool ignoreSyncSettingsContent = false)
        {
            var localAttachments = await _GetAttachmentsForSync();
            var totalCount = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelPlanning) ? 9 : 3;

            _isGeneralSyncingProcess = true;

            await SyncContentAsync(localAttachments, ignoreSyncSettings, ignoreSyncSettingsContent);

            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new []{1, totalCount});
            await _SyncDataAsync(ignoreSyncSettings);
            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new []{2, totalCount});

            localAttachments = await _GetAttachmentsForSync();
            await SyncContentAsync(localAttachments, ignoreSyncSettings, ignoreSyncSettingsContent, true);
            _isGeneralSyncingProcess = false;

            EventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Publish(new []{3, totalCount});
        }

        /// <summary>
        /// Null or empty input returns before any event is published. Both content passes run on
        /// the same caller-supplied collection, around the data sync.
        /// </summary>
        public override async Task SyncAttachmentsAsync(ICollection<IAttachment> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            if (attachments.IsNullOrEmpty())
                return;

            IsSynchronizing = true;

            EventAggregator.GetEvent<AttachmentsSyncingEvent>().Publish(null);
            try
            {
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);

                await _SyncDataAsync(ignoreConnectionSettingsAttachmentInfo);
                await SyncContentAsync(attachments, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);
            }
            finally
            {
                IsSynchronizing = false;
                EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
            }
        }

        /// <summary>
        /// Downloads content one attachment at a time for every row of the type, skipping
        /// attachments that AttachmentOnlinePathComparer treats as duplicates.
        /// </summary>
        public async Task SyncContentFor(IndmAttachmentType indmAttachmentType)
        {
            var localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync(t => t.AttachmentType == indmAttachmentType);
            var attachments = await _ConvertToAttachmentsAsync(localAttachments);
            foreach (var attachment in attachments.Distinct(new AttachmentOnlinePathComparer()))
            {
                await DownloadContentFromCloudAsync(attachment);
            }
        }

        /// <summary>
        /// When settings are ignored, it returns true without asking the tables. Otherwise the
        /// tables sync if either the attachment table or the signature table allows it.
        /// </summary>
        protected override async Task<bool> CanSyncDataTables(bool ignoreSyncSettings = false)
        {
            if (ignoreSyncSettings)
                return true;

            var syncAttachments = await _dataContext.Value.IndmAttachment.CanSyncAsync(ignoreSyncSettings);
            var syncSignature = await _dataContext.Value.IndmSignature.CanSyncAsync(ignoreSyncSettings);

            return syncAttachments || syncSignature;
        }

        /// <summary>
        /// Once allowed, both tables call SyncAsync(true), attachments before signatures. The
        /// return value tells _SyncDataAsync whether reconciliation should follow.
        /// </summary>
        protected override async Task<bool> SyncDataTables(bool ignoreConnectionSettings = false)
        {
            if (await CanSyncDataTables(ignoreConnectionSettings))
            {
                await _dataContext.Value.IndmAttachment.SyncAsync(true);
                await _dataContext.Value.IndmSignature.SyncAsync(true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reconciles in three passes. Pass 1 pushes local rows to the Indm table, or drops local
        /// rows whose online row is gone. Pass 2 pulls online rows and signatures into the local
        /// tables. Pass 3 deletes local rows, except ToUpload ones, that have no online
        /// counterpart.
        /// </summary>
        protected override async Task SyncLocalTables()
        {
            var onlineAttachments = await _dataContext.Value.IndmAttachment.GetAllAsync();
            var localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync();
            var localSignatures = await _dataContext.Value.LocalSignature.GetAllAsync();
            var onlineSignatures = await _dataContext.Value.IndmSignature.GetAllAsync();

            foreach (var local in localAttachments)
            {
                // A local row not yet linked online gets an Indm row only once its file is
                // Uploaded. Rows in any other state are skipped in this pass.
                if (local.IndmAttachmentId.IsNullOrEmpty())
                {
                    if (local.CloudStatus != AttachmentCloudStatus.Uploaded)
                        continue;

                    var indmAttachment = _ConvertToIndmAttachment(local);
                    // A fresh GUID serves as both the global and the local id of the new Indm row.
                    indmAttachment.GedmGlobalId = Guid.NewGuid().ToString();
                    indmAttachment.GedmLocalId = indmAttachment.GedmGlobalId;
                    indmAttachment = await _dataContext.Value.IndmAttachment.InsertAsync(indmAttachment);

                    // The new Indm id links the two rows, and the status moves from Uploaded to
                    // Downloaded before the attachment's signatures are pushed.
                    local.IndmAttachmentId = indmAttachment.Id;
                    local.CloudStatus = AttachmentCloudStatus.Downloaded;
                    await _dataContext.Value.LocalAttachment.UpdateAsync(local);
                    await _UpsertOnlineSignatures(localSignatures, local, onlineSignatures);
                    continue;
                }

                var online = onlineAttachments.FirstOrDefault(t => t.Id == local.IndmAttachmentId);
                if (online != null)
                {
                    // An online row is overwritten only when the local row is flagged and newer.
                    // For example, with online UpdatedAt 10:00, a flagged local row at 10:05 is
                    // pushed, while a flagged row at 9:55 is not and keeps its flag.
                    if (local.LastUpdatedAt > online.UpdatedAt && local.SynchronizeChanges)
                    {
                        _UpdateIndmAttachment(online, local);
                        await _dataContext.Value.IndmAttachment.UpdateAsync(online);

                        local.SynchronizeChanges = false;
                        local.CloudStatus = AttachmentCloudStatus.Downloaded;
                        await _dataContext.Value.LocalAttachment.UpdateAsync(local);
                        await _UpsertOnlineSignatures(localSignatures, local, onlineSignatures);
                    }
                }
                else
                {
                    await DeleteLocalFile(local.LocalStoragePath);
                    await _dataContext.Value.LocalSignature.DeleteAllAsync(t => t.LocalAttachmentId == local.Id);
                    await _dataContext.Value.LocalAttachment.DeleteAsync(local);
                }
            }

            // All four lists are read again because pass 1 inserted, updated and deleted rows.
            onlineAttachments = await _dataContext.Value.IndmAttachment.GetAllAsync();
            localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync();
            onlineSignatures = await _dataContext.Value.IndmSignature.GetAllAsync();
            localSignatures = await _dataContext.Value.LocalSignature.GetAllAsync();

            foreach (var onlineAttachment in onlineAttachments)
            {
                var local =
                    localAttachments.FirstOrDefault(t => t.IndmAttachmentId == onlineAttachment.Id);

                if (local == null)
                {
                    local = _ConvertToLocalAttachment(onlineAttachment);
                    local.CloudStatus = AttachmentCloudStatus.ToDownload;
                    local.IndmAttachmentId = onlineAttachment.Id;
                    await _dataContext.Value.LocalAttachment.InsertAsync(local);
                }
                else if (_ShouldUpdateLocalAttachment(onlineAttachment, local))
                {
                    _UpdateLocalAttachment(onlineAttachment, local);
                    await _dataContext.Value.LocalAttachment.UpdateAsync(local);
                }

                // Online signatures of this attachment are inserted locally if new; otherwise the
                // matching local signature is overwritten from the online values.
                foreach (var onlineSignature in onlineSignatures.Where(s => s.IndmAttachmentId == local.IndmAttachmentId))
                {
                    if (onlineSignature == null)
                        continue;

                    var localSignature = localSignatures.FirstOrDefault(t => t.IndmSignatureId == onlineSignature.Id);
                    if (localSignature == null)
                    {
                        localSignature = await _signatureService.Value.GetLocalSignatureAsync(onlineSignature);
                        await _dataContext.Value.LocalSignature.InsertAsync(localSignature);
                    }
                    else
                    {
                        localSignature.IndmSignatureId = onlineSignature.Id;
                        localSignature.IndmAttachmentId = onlineSignature.IndmAttachmentId;
                        localSignature.SignatureDate = onlineSignature.IndmSignatureDate;
                        localSignature.SignerFullName = onlineSignature.IndmSignerFullName;
                        localSignature.SignerId = onlineSignature.IndmSignerId;
                        await _dataContext.Value.LocalSignature.UpdateAsync(localSignature);
                    }
                }
            }

            // Pass 3 skips ToUpload rows because they are meant to be unlinked until their upload
            // completes. Any other row whose IndmAttachmentId matches no online Id is removed,
            // together with its storage file, library file and signatures under both keys.
            onlineAttachments = await _dataContext.Value.IndmAttachment.GetAllAsync();
            localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(t => t.CloudStatus != AttachmentCloudStatus.ToUpload);
            foreach (var local in localAttachments)
            {
                if (onlineAttachments.Any(t => t.Id == local.IndmAttachmentId))
                    continue;

                await DeleteLocalFile(local.LocalStoragePath);
                await DeleteLibraryFile(local.LocalLibraryStoragePath);
                await _dataContext.Value.LocalSignature.DeleteAllAsync(t => t.LocalAttachmentId == local.Id);
                if (!local.IndmAttachmentId.IsNullOrEmpty())
                    await _dataContext.Value.LocalSignature.DeleteAllAsync(t => t.IndmAttachmentId == local.IndmAttachmentId);
                await _dataContext.Value.LocalAttachment.DeleteAsync(local);
            }
        }

        /// <summary>
        /// If the first table sync is skipped, local reconciliation is skipped too. After
        /// reconciling, the second SyncDataTables call receives true (firstSyncDone), so the
        /// changes made in SyncLocalTables are synced without checking the settings again.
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
        /// Returns every stored attachment, with no type filter.
        /// </summary>
        private async Task<ICollection<IAttachment>> _GetAttachmentsForSync()
        {
            var localAttachments = await _dataContext.Value.LocalAttachment.GetAllAsync();
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// An empty type list means all types here, so calling it with no types matches the
        /// parameterless overload.
        /// </summary>
        private async Task<ICollection<IAttachment>> _GetAttachmentsForSync(
            params IndmAttachmentType[] attachmentTypes)
        {
            var localAttachments =
                await _dataContext.Value.LocalAttachment.GetAllAsync(
                    t => attachmentTypes.Length == 0 || attachmentTypes.Contains(t.AttachmentType));
            return await _ConvertToAttachmentsAsync(localAttachments);
        }

        /// <summary>
        /// Pushes only the descriptive fields. The links to order item, expense, working time,
        /// checklist item and resource allocation are not changed on an existing Indm row.
        /// </summary>
        private void _UpdateIndmAttachment(IndmAttachment indmAttachment, LocalAttachment localAttachment)
        {
            indmAttachment.GedmName = localAttachment.Name;
            indmAttachment.IndmFileURI = localAttachment.OnlineStorageUrl;
            indmAttachment.IndmCreatorId = localAttachment.CreatorId;
            indmAttachment.IndmType = localAttachment.AttachmentType;
            indmAttachment.IndmCategoryId = localAttachment.FileCategoryId;
            indmAttachment.IndmNote = localAttachment.Note;
            indmAttachment.IndmUsageType = localAttachment.UsageType;
        }

        /// <summary>
        /// Returns true on the first difference in the listed fields, or when the local file path
        /// is empty, so that _UpdateLocalAttachment can requeue the download. Differences only in
        /// fields not checked here, such as timestamps, do not cause a rewrite.
        /// </summary>
        private bool _ShouldUpdateLocalAttachment(IndmAttachment indmAttachment, LocalAttachment localAttachment)
        {
            if (localAttachment.IndmAttachmentId != indmAttachment.Id)
                return true;
            if (localAttachment.Name != indmAttachment.GedmName)
                return true;
            if (localAttachment.OnlineStorageUrl != indmAttachment.IndmFileURI)
                return true;
            if (localAttachment.LocalStoragePath.IsNullOrEmpty())
                return true;
            if (localAttachment.FileCategoryId != indmAttachment.IndmCategoryId)
                return true;
            if (localAttachment.UsageType != indmAttachment.IndmUsageType)
                return true;
            if (localAttachment.Note != indmAttachment.IndmNote)
                return true;
            if (localAttachment.CreatorId != indmAttachment.IndmCreatorId)
                return true;
            if (localAttachment.OrderItemId != indmAttachment.IndmConfirmationOrderItemId)
                return true;
            if (localAttachment.ExpenseId != indmAttachment.IndmConfirmationCostId)
                return true;
            if (localAttachment.WorkingTimeId != indmAttachment.IndmConfirmationObjectId)
                return true;
            if (localAttachment.AttachmentType != indmAttachment.IndmType)
                return true;

            return false;
        }

        private void _UpdateLocalAttachment(IndmAttachment indmAttachment, LocalAttachment localAttachment)
        {
            localAttachment.IndmAttachmentId = indmAttachment.Id;
            localAttachment.Name = indmAttachment.GedmName;
            if (localAttachment.OnlineStorageUrl != indmAttachment.IndmFileURI)
            {
                localAttachment.OnlineStorageUrl = indmAttachment.IndmFileURI;
                localAttachment.CloudStatus = AttachmentCloudStatus.ToDownload;
            }

            if (localAttachment.LocalStoragePath.IsNullOrEmpty())
                localAttachment.CloudStatus = AttachmentCloudStatus.ToDownload;

            localAttachment.CreatorId = indmAttachment.IndmCreatorId;
            localAttachment.ExpenseId = indmAttachment.IndmConfirmationCostId;
            localAttachment.WorkingTimeId = indmAttachment.IndmConfirmationObjectId;
            localAttachment.OrderItemId = indmAttachment.IndmConfirmationOrderItemId;
            localAttachment.FileCategoryId = indmAttachment.IndmCategoryId;
            localAttachment.AttachmentType = indmAttachment.IndmType;
            localAttachment.Note = indmAttachment.IndmNote;
            localAttachment.UsageType = indmAttachment.IndmUsageType;
            localAttachment.CreatedAt = indmAttachment.CreatedAt;
            localAttachment.UpdatedAt = indmAttachment.UpdatedAt;
            localAttachment.LastUpdatedAt = indmAttachment.UpdatedAt;
        }
    }
}
