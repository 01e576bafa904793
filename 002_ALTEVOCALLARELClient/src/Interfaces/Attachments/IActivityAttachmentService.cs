/*
 * Extends the generic attachment service for activity attachments, adding creation from an
 * activity plus media info, and listing an activity's attachments.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Activities;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IActivityAttachmentService : IBaseAttachmentService<IActivityAttachment>
    {
        Task<IActivityAttachment> CreateAttachmentAsync(IActivity activity, IMediaInfo mediaInfo);
        Task<ICollection<IActivityAttachment>> GetAttachmentsAsync(IActivity activity);
    }
}
