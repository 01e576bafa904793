/*
 * Bindable coworker record tied to an order context: an employee, a confirmation status, an
 * attachment, and the resource allocation, order item and order it belongs to. Each property
 * writes its own backing field through SetProperty inherited from BaseEntity, with no validation,
 * derived values or equality override in this class.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Coworkers
{
    public class Coworker : BaseEntity, ICoworker
    {
        #region Private Fields

        /// <summary>
        /// Employee identity; EmployeeFullName is held separately and is not derived from
        /// EmployeeId here.
        /// </summary>
        private string _employeeId;
        private string _employeefullName;
        private string _creatorId;
        private string _contactId;
        /// <summary>
        /// Until something sets it, this holds the enum's zero value.
        /// </summary>
        private IndmConfirmationStatus _status;
        /// <summary>
        /// Attachment data is held twice: as loose id, name and file URI strings and as the
        /// IAttachment object in _attachment; nothing in this class keeps the two in step.
        /// </summary>
        private string _attachmentId;
        private string _attachmentName;
        private string _attachmentFileUri;
        private IAttachment _attachment;
        /// <summary>
        /// Resource allocation, order item and order are stored as plain id and name strings, not
        /// as references to those objects, so each must be set on its own.
        /// </summary>
        private string _resourceAllocationId;
        private string _orderItemId;
        private string _orderId;
        private string _orderReference;
        private string _orderItemName;
        private string _resourceAllocationName;
        /// <summary>
        /// Nullable, so the start may be absent; being a DateTimeOffset, it keeps the offset it was
        /// set with.
        /// </summary>
        private DateTimeOffset? _resourceAllocationStart;

        #endregion Private Fields

        #region Public Properties

        public string EmployeeId
        {
            get => _employeeId;
            set
            {
                SetProperty(ref _employeeId, value);
            }
        }

        public string EmployeeFullName
        {
            get => _employeefullName;
            set
            {
                SetProperty(ref _employeefullName, value);
            }
        }

        public string CreatorId
        {
            get => _creatorId;
            set
            {
                SetProperty(ref _creatorId, value);
            }
        }

        public string ContactId
        {
            get => _contactId;
            set
            {
                SetProperty(ref _contactId, value);
            }
        }

        /// <summary>
        /// There are no transition checks: any IndmConfirmationStatus value can be assigned in any
        /// order.
        /// </summary>
        public IndmConfirmationStatus Status
        {
            get => _status;
            set
            {
                SetProperty(ref _status, value);
            }
        }

        public string AttachmentId
        {
            get => _attachmentId;
            set
            {
                SetProperty(ref _attachmentId, value);
            }
        }

        public string AttachmentName
        {
            get => _attachmentName;
            set
            {
                SetProperty(ref _attachmentName, value);
            }
        }

        public string AttachmentFileUri
        {
            get => _attachmentFileUri;
            set
            {
                SetProperty(ref _attachmentFileUri, value);
            }
        }

        /// <summary>
        /// Setting Attachment does not update AttachmentId, AttachmentName or AttachmentFileUri.
        /// </summary>
        public IAttachment Attachment
        {
            get => _attachment;
            set
            {
                SetProperty(ref _attachment, value);
            }
        }

        public string ResourceAllocationId
        {
            get => _resourceAllocationId;
            set
            {
                SetProperty(ref _resourceAllocationId, value);
            }
        }

        public string OrderItemId
        {
            get => _orderItemId;
            set
            {
                SetProperty(ref _orderItemId, value);
            }
        }

        public string OrderId
        {
            get => _orderId;
            set
            {
                SetProperty(ref _orderId, value);
            }
        }

        public string OrderReference
        {
            get => _orderReference;
            set
            {
                SetProperty(ref _orderReference, value);
            }
        }

        public string OrderItemName
        {
            get => _orderItemName;
            set
            {
                SetProperty(ref _orderItemName, value);
            }
        }

        public string ResourceAllocationName
        {
            get => _resourceAllocationName;
            set
            {
                SetProperty(ref _resourceAllocationName, value);
            }
        }

        public DateTimeOffset? ResourceAllocationStart
        {
            get => _resourceAllocationStart;
            set
            {
                SetProperty(ref _resourceAllocationStart, value);
            }
        }
        #endregion Public Properties
    }
}
