/*
 * Declares the snapshot operations for a caller that names the environment on each call. The
 * operations are uploading a mobile client zip, requesting a backend snapshot, listing a tenant's
 * snapshots or a scope's system snapshots (all or completed only), and fetching restore details
 * for a metadata path. Each method matches ISnapshotServiceClient but takes a leading
 * environmentId. SnapshotServiceClientBasic passes that id to discovery to find the service
 * address and token target before sending the request.
 */
using ALTEVO.SnapshotService.Client.Models;
using WELDAVIK.Cloud.Extention.Client.RestClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ALTEVO.SnapshotService.Client.Contracts {

    public interface ISnapshotServiceClientBasic {
        // Backup mobile client data
        Task<HttpResponseResult<string>> UploadMobileClientDataAsync(string environmentId, DateTime snapshotDt, Stream zipFile, string scopeId, string clientId);

        // Backup backend data
        Task<HttpResponse> CreateBackendDataSnapshotAsync(string environmentId, CreateBackendSnapshotDto createBackendSnapshotDto);

        //Get tenant snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetSnapshotsAsync(string environmentId, string tenantId);

        //Get only completed tenant snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSnapshotsAsync(string environmentId, string tenantId);

        // Get system snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetSystemSnapshotsAsync(string environmentId, string tenantId, string scopeId);

        // Get only completed system snapshots
        Task<HttpResponseResult<List<SnapshotInfo>>> GetCompletedSystemSnapshotsAsync(string environmentId, string tenantId, string scopeId);

        // Restore tenant
        Task<HttpResponseResult<RestoreInfo>> GetRestoreInfoAsync(string environmentId, string tenantId, string metadataPath);
    }
}
