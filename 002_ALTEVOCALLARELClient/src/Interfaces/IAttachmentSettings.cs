/*
 * Declares attachment settings: the connection types that uploads and downloads sync by, library
 * deletion, thumbnail size, an upload size cap, local storage base folders and a default
 * attachment usage type.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IAttachmentSettings : IBaseSettings
    {    
        SyncByConnectionType UploadAttachmentsBy { get; set; }
        SyncByConnectionType DownloadAttachmentsBy { get; set; }
        bool DeleteMediaFromLibrary { get; set; }
        /// <summary>
        /// This and the other get-only members cannot be changed through this interface; only the
        /// two sync modes, DeleteMediaFromLibrary and DefaultAttachmentUsageType are settable.
        /// </summary>
        MediaSize ThumbnailDefaultSize { get; }
        long MaxUploadFileSize { get; }        
        string LocalStorageAttachmentBaseFolder { get; }
        string LocalStorageServiceRequestBaseFolder { get; }
        string LocalStorageSystemAttachmentBaseFolder { get; }
        string LocalStorageActivityAttachmentBaseFolder { get; }        
        IndmAttachmentUsageType DefaultAttachmentUsageType { get; set; }
        int MaxFilePathLimitedByUWP { get; }
    }
}
