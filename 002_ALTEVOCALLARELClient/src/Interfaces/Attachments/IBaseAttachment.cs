/*
 * Declares the fields that the attachment kinds share: a cloud status and a synchronizing flag,
 * file metadata such as MIME type, size and MD5, a thumbnail, and local, library, online and
 * upload locations. It extends IBaseEntity and INotifyPropertyChanged, so implementations can
 * raise change events for bound views.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IBaseAttachment : IBaseEntity, INotifyPropertyChanged
    {
        AttachmentCloudStatus CloudStatus { get; set; }
        bool IsSynchronizing { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        string CreatorId { get; set; }
        string FileCategoryId { get; set; }
        IFileCategory FileCategory { get; set; }
        IndmAttachmentType AttachmentType { get; set; }
        IndmAttachmentUsageType UsageType { get; set; }
        string MimeType { get; set; }
        /// <summary>
        /// Has no setter through the interface, unlike MimeType above.
        /// </summary>
        MediaTypeEnum MediaType { get; }
        long FileSize { get; set; }
        string FileSizeString { get; }
        string FileInfo { get; }
        byte[] Thumbnail { get; set; }
        string Md5 { get; set; }
        string LocalStoragePath { get; set; }
        string LocalStorageFileName { get; }
        string LocalLibraryStoragePath { get; set; }
        string OnlineStorageUrl { get; set; }
        string PlatformOnlineStorageUrl { get; }
        string UploadFilePath { get; set; }
        DateTimeOffset? LastUpdatedAt { get; set; }
    }
}
