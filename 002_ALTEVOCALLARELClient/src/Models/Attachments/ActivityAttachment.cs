/*
 * Attachment model that extends BaseAttachment with two bindable id strings,
 * IndmActivityAttachmentId and IsdmActivityId. Each raises change notification through SetProperty
 * when its value changes.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;

namespace ALTEVO.CALLAREL.Client.Models.Attachments
{
    public class ActivityAttachment : BaseAttachment, IActivityAttachment
    {
        private string _indmActivityAttachmentId;
        private string _isdmActivityId;

        public string IndmActivityAttachmentId
        {
            get => _indmActivityAttachmentId;
            set => SetProperty(ref _indmActivityAttachmentId, value);
        }

        public string IsdmActivityId
        {
            get => _isdmActivityId;
            set => SetProperty(ref _isdmActivityId, value);
        }

    }
}
