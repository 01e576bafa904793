using System;

namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsSyncExportDTO
    {
        /// <summary>
        ///  SAS Link of the blob, included in Base64 format
        /// </summary>
        public string BlobSAS { get; set; }

        public string AzADTenantId { get;set;}

        public string AzADApplicationId { get; set;}

        /// <summary>
        /// Compared against DeviceLicenseResponse.AppSettingsCreatedAt to relate an export to a
        /// reply.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public AppSettingsSyncExportDTO() { }
    }
}
