using System;
using ALTEVO.CALLAREL.Client.DataAccess;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Stored fields shared by the attachment rows; their names match the attachment models so
    /// CopyPropertiesTo maps them both ways.
    /// </summary>
    public abstract class LocalBaseAttachment : EntityData
    {
        public AttachmentCloudStatus CloudStatus { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public string CreatorId { get; set; }
        public string FileCategoryId { get; set; }
        public IndmAttachmentType AttachmentType { get; set; }
        public IndmAttachmentUsageType UsageType { get; set; }
        public string MimeType { get; set; }
        /// <summary>
        /// A long, so sizes beyond int's limit of about 2.1 billion bytes still fit.
        /// </summary>
        public long FileSize { get; set; }
        public string Md5 { get; set; }
        public string LocalStoragePath { get; set; }
        public string LocalLibraryStoragePath { get; set; }
        public string OnlineStorageUrl { get; set; }
        public string UploadFilePath { get; set; }
        public DateTimeOffset? LastUpdatedAt { get; set; }
        public bool SynchronizeChanges { get; set; }
    }
}
