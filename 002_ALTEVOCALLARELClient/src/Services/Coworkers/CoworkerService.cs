/*
 * Builds the coworker rows for an order item from the local coworker and coworker-attachment data
 * views. Each row pairs a coworker with one partial-protocol attachment taken either from the
 * server rows or from attachments held only locally. The service also drives synchronization. The
 * full and per-collection overloads first sync the two data views, coworkers before attachments.
 * The coworker-based overloads then fill in missing attachment objects. Every overload ends by
 * handing the collected attachments to the attachment service in one batch call. All dependencies
 * are injected and held in read-only properties.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.Models.Coworkers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Coworkers
{
    public class CoworkerService : ICoworkerService
    {
        #region Interface

        /// <summary>
        /// Each dependency is passed to Ensure.NotNull before it is stored.
        /// </summary>
        public CoworkerService(IAppDataContext dataContext, IAttachmentService attachmentService,
                                ILocalizer localizer, IContactService contactService)
        {
            Ensure.NotNull(dataContext);
            Ensure.NotNull(attachmentService);
            Ensure.NotNull(contactService);
            Ensure.NotNull(localizer);

            DataContext = dataContext;
            AttachmentService = attachmentService;
            ContactService = contactService;
            Localizer = localizer;
        }
        /// <summary>
        /// Produces one row per coworker and attachment pair, and one bare row for a coworker with
        /// no attachments of either kind. For example, two partial-protocol server rows plus a
        /// local attachment whose IndmAttachmentId equals one of them yields two rows, because the
        /// local duplicate is dropped. An order item with no coworker rows returns an empty list.
        /// </summary>
        public async Task<List<ICoworker>> GetCoworkersAsync(string orderItemId)
        {
            Ensure.NotNullOrEmpty(orderItemId);

            List<ICoworker> coworkers = new List<ICoworker>();
            var coworkerViewRecords = await DataContext.CoworkerDataView.GetAllAsync(t => t.OrderItemId == orderItemId);
            if (!coworkerViewRecords.IsNullOrEmpty())
            {
                foreach (var coworkerView in coworkerViewRecords)
                {
                    // Server attachment rows must match the coworker on order item, employee and
                    // resource allocation all together.
                    var attachments = await DataContext.CoworkerAttachmentDataView.GetAllAsync(t =>
                        t.OrderItemId == coworkerView.OrderItemId &&
                        t.EmployeeId == coworkerView.EmployeeId &&
                        t.ResourceAllocationId == coworkerView.ResourceAllocationId);

                    // Local attachments are looked up by order item and resource allocation,
                    // limited to the partial-protocol type.
                    var localOnlyAttachments = await AttachmentService.GetAttachmentsAsync(orderItemId, coworkerView.ResourceAllocationId, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.PartialProtocol);
                    if (!attachments.Any() && !localOnlyAttachments.Any())
                    {
                        coworkers.Add(_GetCoworker(coworkerView));
                        continue;
                    }

                    if (attachments.Any())
                    {
                        foreach (var attachment in attachments)
                        {
                            // A new model is built for each attachment, so rows for the same
                            // coworker never share an instance.
                            var coworkerModel = _GetCoworker(coworkerView);

                            var attachmentModel = await AttachmentService.GetAttachmentAsync(attachment.AttachmentId);
                            // Server attachment rows of any type other than partial protocol, or ones the
                            // attachment service cannot resolve, are skipped and produce no row.
                            if (attachmentModel != null && attachmentModel.AttachmentType == WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentType.PartialProtocol)
                            {
                                coworkerModel.Attachment = attachmentModel;
                                coworkerModel.AttachmentId = attachment.AttachmentId;
                                coworkerModel.AttachmentFileUri = attachment.AttachmentFileURI;
                                coworkerModel.AttachmentName = attachment.AttachmentName;
                                coworkerModel.CreatorId = attachment.CreatorId;

                                coworkers.Add(coworkerModel);
                            }
                        }
                    }

                    if (localOnlyAttachments.Any())
                    {
                        foreach(var localAttachment in localOnlyAttachments)
                        {
                            // A local attachment is added only if it has no server id yet, or if
                            // its id is absent from this coworker's server rows. This keeps an
                            // uploaded file from appearing twice.
                            if (localAttachment.IndmAttachmentId.IsNullOrEmpty() || attachments.FirstOrDefault(t => t.AttachmentId == localAttachment.IndmAttachmentId) == null)
                            {
                                var coworkerModel = _GetCoworker(coworkerView);
                                coworkerModel.Attachment = localAttachment;
                                // For a not-yet-uploaded attachment this id is empty, and the file
                                // URI is the local attachment's online storage URL.
                                coworkerModel.AttachmentId = localAttachment.IndmAttachmentId;
                                coworkerModel.AttachmentFileUri = localAttachment.OnlineStorageUrl;
                                coworkerModel.AttachmentName = localAttachment.Name;
                                coworkerModel.CreatorId = localAttachment.CreatorId;

                                coworkers.Add(coworkerModel);
                            }
                        }
                    }

                }
            }
            return coworkers;
        }

        /// <summary>
        /// Returns null when there is no coworker or no contact id; otherwise the lookup is
        /// delegated to the contact service.
        /// </summary>
        public async Task<IContact> GetContactAsync(ICoworker coworker)
        {
            if(coworker == null || coworker.ContactId.IsNullOrEmpty())
            {
                return null;
            }
            
            return await ContactService.GetContactAsync(coworker.ContactId);
        }

        /// <summary>
        /// Syncs both views and then every attachment referenced by any coworker attachment row,
        /// across all order items. Ids the attachment service cannot resolve are skipped.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSyncSettings = false, bool forceSyncContent = false)
        {
            await _SyncBaseRepositories(forceSyncSettings);

            var coworkerAttachments = await DataContext.CoworkerAttachmentDataView.GetAllAsync();
            var attachments = new List<IAttachment>();
            foreach (var coworkerAttachment in coworkerAttachments)
            {
                var attachment = await AttachmentService.GetAttachmentAsync(coworkerAttachment.AttachmentId);
                if (attachment != null)
                {
                    attachments.Add(attachment);
                }
            }

            await _SyncAttachments(forceSyncSettings, forceSyncContent, attachments);
        }

        public async Task SynchronizeAsync(
            ICollection<ICoworker> coworkers,
            bool forceSyncSettings = false,
            bool forceSyncContent = false)
        {
            await _SyncBaseRepositories(forceSyncSettings);
            // Attachment objects must be filled in before filtering, or coworkers that carry only
            // an id would be left out of the sync.
            await _TryFixNullAttachments(coworkers);

            var signatures = coworkers.Where(t => t.Attachment != null).Select(x => x.Attachment).ToList();
            await _SyncAttachments(forceSyncSettings, forceSyncContent, signatures);
        }

        /// <summary>
        /// Unlike the overload above, this one does not sync the data views. It only syncs
        /// attachments of coworkers with IsSelected set.
        /// </summary>
        public async Task SynchronizeSelectedAttachmentsAsync(
            ICollection<ICoworker> coworkers,
            bool forceSyncSettings = false,
            bool forceSyncContent = false)
        {
            await _TryFixNullAttachments(coworkers);

            var signatures = coworkers.Where(t => t.IsSelected && t.Attachment != null).Select(x => x.Attachment).ToList();
            await _SyncAttachments(forceSyncSettings, forceSyncContent, signatures);
        }
        #endregion
        #region Private properties
        private IAppDataContext DataContext { get; }
        private IAttachmentService AttachmentService { get; }
        private IContactService ContactService { get; }
        private ILocalizer Localizer { get; }
        #endregion
        #region Private methods

        private async Task _SyncBaseRepositories(bool forceSyncSettings = false)
        {
            await DataContext.CoworkerDataView.SyncAsync(forceSyncSettings);
            await DataContext.CoworkerAttachmentDataView.SyncAsync(forceSyncSettings);
        }

        private async Task _SyncAttachments(
            bool forceSyncSettings,
            bool forceSyncContent,
            ICollection<IAttachment> attachments)
        {
            if (!attachments.IsNullOrEmpty())
            {
                // Null or empty lists make no call to the attachment service.
                await AttachmentService.SyncAttachmentsAsync(attachments, forceSyncSettings, forceSyncContent);
            }
        }

        /// <summary>
        /// Mutates the given coworkers in place. A coworker whose id the attachment service cannot
        /// resolve keeps a null Attachment, and the callers' filters then exclude it.
        /// </summary>
        private async Task _TryFixNullAttachments(ICollection<ICoworker> coworkers)
        {
            var attachmentIdIsValidAttachmentIsNull = coworkers
                    .Where(t => !t.AttachmentId.IsNullOrEmpty() && t.Attachment == null)
                    .Select(x => x);

            if (!attachmentIdIsValidAttachmentIsNull.IsNullOrEmpty())
            {
                foreach (var coworker in attachmentIdIsValidAttachmentIsNull)
                {
                    var attachment = await AttachmentService.GetAttachmentAsync(coworker.AttachmentId);
                    coworker.Attachment = attachment;
                }
            }
        }

        /// <summary>
        /// The full name joins first and last name with one space, so "A" and "B" give "A B". An
        /// empty resource allocation name is replaced by the localized placeholder text.
        /// </summary>
        private Coworker _GetCoworker(WELDAVIK.DataModel.View.CoworkerView dataViewRecord)
        {
            return new Coworker()
            {
                EmployeeId = dataViewRecord.EmployeeId,
                ContactId = dataViewRecord.ContactId,
                EmployeeFullName = dataViewRecord.EmployeeFirstName + " " + dataViewRecord.EmployeeLastName,
                OrderId = dataViewRecord.OrderId,
                OrderItemId = dataViewRecord.OrderItemId,
                OrderItemName = dataViewRecord.OrderItemName,
                OrderReference = dataViewRecord.OrderReference,
                ResourceAllocationId = dataViewRecord.ResourceAllocationId,
                ResourceAllocationName = string.IsNullOrEmpty(dataViewRecord.ResourceAllocationName) ? Localizer.GetText("Phr_CoworkerEmptyResourceAllocationName") : dataViewRecord.ResourceAllocationName,
                ResourceAllocationStart = dataViewRecord.ResourceAllocationStart,
                Status = dataViewRecord.ResourceAllocationStatus,
            };
        }
        #endregion
    }
}
