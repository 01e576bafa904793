/*
 * Application, tenant and UpnHash, shared by DeviceAccessLicense and RevokeDeviceAccessLicense.
 */
namespace WELDAVIK.Licensing.Shared.SyncData.Messages.Bases
{
    public interface IDeviceAccessMessage
    {
        string ApplicationId { get; set; }

        string TenantId { get; set; }

        string UpnHash { get; set; }
    }
}
