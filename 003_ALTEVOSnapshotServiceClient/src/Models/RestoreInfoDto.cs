/*
 * Body posted to the restore-info endpoint, carrying only the caller's metadata path.
 */
namespace ALTEVO.SnapshotService.Client.Models {

    public class RestoreInfoDto {

        public RestoreInfoDto(string metadataPath) {
            MetadataPath = metadataPath;
        }

        public string MetadataPath { get; set; }
    }
}
