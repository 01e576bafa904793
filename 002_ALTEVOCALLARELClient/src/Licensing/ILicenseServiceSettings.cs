/*
 * Exposes the application identifier, a retry count, and separate retry delays for device
 * registration and unregistration.
 */
namespace ALTEVO.CALLAREL.Client.Licensing
{
    public interface ILicenseServiceSettings
    {
        string ApplicationId { get; }

        int LicenseServiceRetryCount { get; }

        int RegisterDeviceRetryDelay { get; }

        int UnregisterDeviceRetryDelay { get; }
    }
}
