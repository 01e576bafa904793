using ALTEVO.CALLAREL.Client.DataAccess;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Row of a system document; the storage address is named OnlineStorageUri here.
    /// </summary>
    public class LocalDocument : EntityData
    {
        public string IndmConfigurationAttachmentId { get; set; }
        public string ConfigurationSystemId { get; set; }
        public IndmAttachmentType DocumentType { get; set; }
        public IndmAttachmentUsageType UsageType { get; set; }
        public AttachmentCloudStatus CloudStatus { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public string CreatorId { get; set; }
        public string FileCategoryId { get; set; }
        /// <summary>
        /// A long, so sizes above 2 GB fit.
        /// </summary>
        public long FileSize { get; set; }
        public string Md5 { get; set; }
        /// <summary>
        /// Can be filled from the file name with FileExtensions.GetMimeType; a file without a known
        /// extension then gets application/octet-stream.
        /// </summary>
        public string MimeType { get; set; }
        public string LocalStoragePath { get; set; }
        public string OnlineStorageUri { get; set; }
    }
}
