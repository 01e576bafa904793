/*
 * Extends the licensing status with the allowed features and a settings timestamp.
 */
using System;
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared
{
    public class DeviceLicenseResponse : LicensingResponse
    {
        public List<string> AllowedFeatures { get; set; }

        /// <summary>
        /// CreatedAt Timestamp of App Settings for the requested application id
        /// </summary>
        public DateTime AppSettingsCreatedAt { get; set; }
        /// <summary>
        /// None of the constructors sets AppSettingsCreatedAt, which stays DateTime.MinValue until
        /// assigned.
        /// </summary>
        public DeviceLicenseResponse() { }
        public DeviceLicenseResponse(List<string> allowedFeatures, LicenseStatus statusCode) : base(statusCode)
        {
            AllowedFeatures = allowedFeatures;
        }

        /// <summary>
        /// Copies only the status from licensingResponse; the StatusCode setter recomputes its
        /// text.
        /// </summary>
        public DeviceLicenseResponse(List<string> allowedFeatures, LicensingResponse licensingResponse) : base(licensingResponse)
        {
            AllowedFeatures = allowedFeatures;
        }
    }
}
