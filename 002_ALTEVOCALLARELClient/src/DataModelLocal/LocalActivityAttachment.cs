namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Stored attachment row for an activity, linked by its two id fields.
    /// </summary>
    public class LocalActivityAttachment : LocalBaseAttachment
    {
        public string IndmActivityAttachmentId { get; set; }
        public string IsdmActivityId { get; set; }
    }
}
