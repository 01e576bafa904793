/*
 * Declares the system attachment service, which adds a lookup of the attachments for one
 * IServiceSystem to the shared base members.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface ISystemAttachmentService : IBaseAttachmentService<ISystemAttachment>
    {
        Task<List<ISystemAttachment>> GetAttachmentsAsync(IServiceSystem servicedSystem);
    }
}
