namespace ALTEVO.CALLAREL.Client.Licensing
{
    /// <summary>
    /// Contains configuration setting for <see cref="LicenseService"/>
    /// </summary>
    public class LicenseSettings : ILicenseServiceSettings
    {
        /// <summary>
        /// Application id
        /// </summary>
        public string ApplicationId => "<application-id>";

        /// <summary>
        /// The number of license service retry
        /// </summary>
        public int LicenseServiceRetryCount => 3;

        /// <summary>
        /// Register device retry delay in ms
        /// </summary>
        public int RegisterDeviceRetryDelay => 2000;

        /// <summary>
        /// Unregister device retry delay in ms
        /// </summary>
        public int UnregisterDeviceRetryDelay => 10000;
    }
}
