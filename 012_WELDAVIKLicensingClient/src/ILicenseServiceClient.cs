/*
 * Contract for callers that need licensing data without handling tokens or environment ids
 * themselves: listing scopes and their clients, fetching device and application licenses,
 * unregistering devices, reading app settings and storing branding files.
 */
using WELDAVIK.Licensing.Shared;
using WELDAVIK.Licensing.Shared.SyncData;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace WELDAVIK.Licensing.Client
{
    public interface ILicenseServiceClient
    {
        Task<IList<ClientResponse>> GetClientsAsync(string scopeId);

        Task<IList<ScopeResponse>> GetScopesAsync();

        Task<LicensingResponse> GetDeviceLicenseAsync(DeviceLicenseRequest device);

        Task<LicensingResponse> GetLicenseAsync(string applicationId);

        Task<LicensingResponse> UnregisterDeviceAsync(DeviceLicenseRequest device);

        Task<AppSettingsSyncDataDTO> GetAppSettingsAsync();

        /// <summary>
        /// Branding files are addressed only by file name.
        /// </summary>
        Task UploadBrandingAsync(string fileName, Stream fileStream);
        Task<Stream> DownloadBrandingAsync(string fileName);
        Task DeleteBrandingAsync(string fileName);
    }
}
