/*
 * Models a file attachment that is linked by string ids to one or more work records: an expense,
 * working time, material, order item, service request, checklist item or resource allocation. It
 * also carries a list of signatures, and two flags are read from that list. Each setter goes
 * through SetProperty, so bound views get a change notice only when the stored value differs.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Attachment : BaseAttachment, IAttachment
    {
        private string _indmAttachmentId;
        private string _expenseId;
        private string _workingTimeId;
        private string _materialId;
        private string _orderItemId;
        private List<ISignature> _signatures;
        private string _serviceRequestId;
        private string _serviceRequestAttachmentId;
        private string _checkListItemId;
        private string _resourceAllocationId;

        public string IndmAttachmentId
        {
            get => _indmAttachmentId;
            set => SetProperty(ref _indmAttachmentId, value);
        }

        public string ExpenseId
        {
            get => _expenseId;
            set => SetProperty(ref _expenseId, value);
        }
        public string WorkingTimeId
        {
            get => _workingTimeId;
            set => SetProperty(ref _workingTimeId, value);
        }
        public string MaterialId
        {
            get => _materialId;
            set => SetProperty(ref _materialId, value);
        }
        public string OrderItemId
        {
            get => _orderItemId;
            set => SetProperty(ref _orderItemId, value);
        }

        /// <summary>
        /// SetProperty compares list references, so adding or removing signatures inside the same
        /// list raises no notice; only assigning a different list does.
        /// </summary>
        public List<ISignature> Signatures
        {
            get => _signatures;
            set => SetProperty(ref _signatures, value);
        }

        public string ServiceRequestId
        {
            get => _serviceRequestId;
            set => SetProperty(ref _serviceRequestId, value);
        }

        public string ServiceRequestAttachmentId
        {
            get => _serviceRequestAttachmentId;
            set => SetProperty(ref _serviceRequestAttachmentId, value);
        }
        public string CheckListItemId
        {
            get => _checkListItemId;
            set => SetProperty(ref _checkListItemId, value);
        }

        /// <summary>
        /// A null list and an empty list both count as unsigned, because Any returns false on
        /// empty. Neither flag raises its own change notice, so a binding sees a new value only
        /// when it reads the flag again.
        /// </summary>
        public bool IsSignedByUser => Signatures != null && Signatures.Any(t => t.SignerRole == SingerRoleType.User);
        public bool IsSignedByCustomer => Signatures != null && Signatures.Any(t => t.SignerRole == SingerRoleType.Customer);

        public string ResourceAllocationId
        {
            get => _resourceAllocationId;
            set => SetProperty(ref _resourceAllocationId, value);
        }
    }
}
