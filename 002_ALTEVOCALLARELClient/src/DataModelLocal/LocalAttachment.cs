namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// One row type for attachments of several owner kinds. Each kind of owner has its own id
    /// field.
    /// </summary>
    public class LocalAttachment : LocalBaseAttachment
    {
        public string IndmAttachmentId { get; set; }
        public string ExpenseId { get; set; }
        public string WorkingTimeId { get; set; }
        public string MaterialId { get; set; }
        public string OrderItemId { get; set; }
        public string ServiceRequestId { get; set; }
        public string ServiceRequestAttachmentId { get; set; }
        public string CheckListItemId { get; set; }
        public string ResourceAllocationId { get; set; }
    }
}
