/*
 * BaseAttachment subclass adding two bindable ids, IsdmServiceRequestAttachmentId and
 * ServiceRequestId. Each setter goes through SetProperty, so bound views are told of changes.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;

namespace ALTEVO.CALLAREL.Client.Models.Attachments
{
    public class ServiceRequestAttachment : BaseAttachment, IServiceRequestAttachment
    {
        private string _isdmServiceRequestAttachmentId;
        private string _serviceRequestId;

        public string IsdmServiceRequestAttachmentId
        {
            get => _isdmServiceRequestAttachmentId;
            set => SetProperty(ref _isdmServiceRequestAttachmentId, value);
        }

        public string ServiceRequestId
        {
            get => _serviceRequestId;
            set => SetProperty(ref _serviceRequestId, value);
        }
    }
}
