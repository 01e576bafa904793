namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Adds to LocalBaseAttachment the two ids that tie a file to a service request.
    /// </summary>
    public class LocalServiceRequestAttachment : LocalBaseAttachment
    {
        public string IsdmServiceRequestAttachmentId { get; set; }
        public string ServiceRequestId { get; set; }
    }
}
