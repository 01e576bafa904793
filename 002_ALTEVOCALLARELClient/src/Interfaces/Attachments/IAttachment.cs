/*
 * Declares the attachment record used for task work. It extends IBaseAttachment with ids linking
 * it to an expense, working time, material, order item, checklist item, service request and
 * resource allocation, plus a signature list and two read-only signed flags.
 */
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IAttachment : IBaseAttachment
    {
        string IndmAttachmentId { get; set; }
        string Name { get; set; }
        string ExpenseId { get; set; }
        string WorkingTimeId { get; set; }
        string MaterialId { get; set; }
        string OrderItemId { get; set; }
        List<ISignature> Signatures { get; set; }
        bool IsSignedByUser { get; }
        bool IsSignedByCustomer { get; }
        string ServiceRequestId { get; set; }
        string ServiceRequestAttachmentId { get; set; }
        string CheckListItemId { get; set; }
        string ResourceAllocationId { get; set; }
    }
}
