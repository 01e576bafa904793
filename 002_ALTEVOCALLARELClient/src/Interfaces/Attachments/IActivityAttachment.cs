/*
 * Declares an activity attachment with a name and two string ids, IndmActivityAttachmentId and
 * IsdmActivityId.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IActivityAttachment : IBaseAttachment, IBaseEntity, INotifyPropertyChanged
    {
        string Name { get; set; }
        string IndmActivityAttachmentId { get; set; }
        string IsdmActivityId { get; set; }
    }
}
