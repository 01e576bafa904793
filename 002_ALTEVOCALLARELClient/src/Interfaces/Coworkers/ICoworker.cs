/*
 * Declares a coworker entry and an enum that names two info kinds, resource and attachment. The
 * entry links an employee and a contact with a confirmation status. It holds an attachment both as
 * id and name fields and as an IAttachment, a resource allocation with its start, and an order and
 * order item.
 */
using System;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.Coworkers
{
    public enum CoworkerInfoType
    {
        /// <summary>
        /// Resource is 0 and Attachment is 1, by declaration order.
        /// </summary>
        Resource,
        Attachment
    }

    public interface ICoworker : IBaseEntity
    {
        string EmployeeId { get;  set; }
        string EmployeeFullName { get;  set; }
        string CreatorId { get;  set; }
        string ContactId { get;  set; }
        IndmConfirmationStatus Status { get;  set; }
        string AttachmentId { get; set; }
        string AttachmentName { get;  set; } 
        string AttachmentFileUri { get;  set; }
        IAttachment Attachment { get; set; }
        string ResourceAllocationId { get;  set; }
        string ResourceAllocationName { get;  set; }
        DateTimeOffset? ResourceAllocationStart { get; set; }
        string OrderId { get;  set; }
        string OrderReference { get;  set; }
        string OrderItemId { get;  set; }
        string OrderItemName { get;  set; }
    }
}
