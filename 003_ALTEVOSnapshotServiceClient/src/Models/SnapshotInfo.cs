/*
 * One entry in the lists that the four listing calls deserialize from the service. The client
 * never filters these lists itself, so whether only completed entries arrive depends on which
 * endpoint was called.
 */
using System;

namespace ALTEVO.SnapshotService.Client.Models {

    public class SnapshotInfo {
        public string MobileClientDataSasUri { get; set; }
        public string BacpacSasUri { get; set; }
        public string TenantId { get; set; }
        public string ScopeId { get; set; }
        public string ClientId { get; set; }
        public DateTime Timestamp { get; set; }
        public string SqlDbName { get; set; }
        public string Upn { get; set; }
        public string DeviceInfo { get; set; }
        public bool IsCompleted { get; set; }
        public string MetadataPath { get; set; }
    }
}
