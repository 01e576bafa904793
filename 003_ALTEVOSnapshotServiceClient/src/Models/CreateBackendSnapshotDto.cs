/*
 * Request body for a backend snapshot, serialized to JSON by CreateBackendDataSnapshotAsync using
 * these property names.
 */
using System;

namespace ALTEVO.SnapshotService.Client.Models {

    public class CreateBackendSnapshotDto {
        public DateTime TimeStamp { get; set; }
        public string ScopeId { get; set; }
        public string ClientId { get; set; }
        public string DeviceInfo { get; set; }
        public string SqlDbName { get; set; }
        public string MobileClientDataFilePath { get; set; }
    }
}
