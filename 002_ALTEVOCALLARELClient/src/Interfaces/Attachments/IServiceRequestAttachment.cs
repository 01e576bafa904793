/*
 * Declares the service request attachment, which adds its own id and its owning service request id
 * to IBaseAttachment.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IServiceRequestAttachment : IBaseAttachment
    {
        string Name { get; set; }
        string IsdmServiceRequestAttachmentId { get; set; }
        string ServiceRequestId { get; set; }
    }
}
