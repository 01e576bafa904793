/*
 * Result that GetRestoreInfoAsync deserializes from the restore-info POST; the client passes it on
 * without reading any property.
 */
namespace ALTEVO.SnapshotService.Client.Models {

    public class RestoreInfo {
        public string BacpacFullPath { get; set; }
        public string BackpacSas { get; set; }
        public string SrcContainerName { get; set; }
        public string SrcStorageBlobPath { get; set; }
        public string SrcStorageContainerSas { get; set; }
        public string SrcStorageContainerSasUri { get; set; }
    }
}
