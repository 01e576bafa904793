namespace WELDAVIK.Licensing.Shared.SyncData
{
    /// <summary>
    /// Without ScopeId and TenantId because they are located in Properties
    /// </summary>
    public class DeviceRegistrationDTO
    {
        /// <summary>
        /// Device fields mirror DeviceLicenseRequest.
        /// </summary>
        public string Name { get; set; }

        public string Model { get; set; }

        public string Manufacturer { get; set; }

        public string OsVersion { get; set; }

        public string Platform { get; set; }

        public string Idiom { get; set; }

        public string AdAppId { get; set; }

        public string Upn { get; set; }

        /// <summary>
        /// Device id assigned by the app.
        /// </summary>
        public string AppDeviceID { get; set; }
    }
}
