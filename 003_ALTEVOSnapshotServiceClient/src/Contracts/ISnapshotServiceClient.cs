using ALTEVO.SnapshotService.Client.Models;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ALTEVO.SnapshotService.Client.Contracts {

    /// <summary>
    /// Each call looks up the service address and token itself; no extra setup is required.
    /// </summary>
    public interface ISnapshotServiceClient {
        // Backup mobile client data
        Task<HttpResponseResult<string>> UploadMobileClientDataAsync(DateTime snapshotDt, Stream zipFile, string scopeId, string clientId);

        // Backup backend data
        Task<HttpResponse> CreateBackendDataSnapshotAsync(CreateBackendSnapshotDto createBackendSnapshotDto);

        //Get tenant snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetSnapshotsAsync(string tenantId);

        //Get only completed tenant snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSnapshotsAsync(string tenantId);

        // Get system snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetSystemSnapshotsAsync(string tenantId, string scopeId);

        // Get only completed system snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSystemSnapshotsAsync(string tenantId, string scopeId);

        // Restore tenant
        Task<HttpResponseResult<RestoreInfo>> GetRestoreInfoAsync(string tenantId, string metadataPath);
    }
}
