/*
 * Declares the service request variant of IBaseAttachmentService. It adds one call that creates an
 * attachment from media for a service request and one that lists a request's attachments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IServiceRequestAttachmentService : IBaseAttachmentService<IServiceRequestAttachment>
    {
        Task<IServiceRequestAttachment> CreateAttachmentAsync(IServiceRequest serviceRequest, IMediaInfo mediaInfo);
        Task<ICollection<IServiceRequestAttachment>> GetAttachmentsAsync(IServiceRequest serviceRequest);
    }
}
