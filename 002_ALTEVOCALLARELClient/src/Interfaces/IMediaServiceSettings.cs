/*
 * Media settings extending IBaseSettings: file name prefixes per media kind, camera reopen and
 * copy-to-library flags, photo compression and size percentages, video quality, default pick and
 * capture options, and document file name format strings for tasks, checklist items, expenses,
 * service requests and activities.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Plugin.Media.Abstractions;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMediaServiceSettings : IBaseSettings
    {
        string PhotoFileNamePrefix { get; set; }
        string VideoFileNamePrefix { get; set; }
        string AudioFileNamePrefix { get; set; }
        string DocumentFileNamePrefix { get; set; }
        bool ReopenCameraWhenPhotoTaken { get; set; }
        bool CopyMediaToLibrary { get; set; }
        /// <summary>
        /// Both percentages are plain ints.
        /// </summary>
        int PhotoCompressionQualityPercent { get; set; }
        int PhotoSizePercent { get; set; }
        VideoQualityType VideoCustomQuality { get; set; }
        /// <summary>
        /// The default option objects and all format strings are get-only; every other member is
        /// settable.
        /// </summary>
        PickMediaOptions DefaultPickMediaOptions { get; }
        StoreCameraMediaOptions DefaultStoreCameraOptions { get; }
        StoreVideoOptions DefaultStoreVideoOptions { get; }
        string TaskDocumentFileNameFormatString { get; }
        string CheckListItemDocumentFileNameFormatString { get; }
        string ExpenseDocumentFileNameFormatString { get; }
        string ServiceRequestDocumentFileNameFormatString { get; }
        string ActivityDocumentFileNameFormatString { get; }
    }
}
