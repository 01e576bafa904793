/*
 * Marks an attachment's cloud state: pending or finished download, upload and delete, or Local.
 */
namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    public enum AttachmentCloudStatus
    {
        ToDownload,
        Downloaded,
        ToUpload,
        Uploaded,
        ToDelete,
        Deleted,
        Local
    }
}
