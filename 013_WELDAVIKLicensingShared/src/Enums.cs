/*
 * Numeric codes for licensing actions and license status; the explicit values fix each member's
 * number, so reordering is harmless but renumbering changes what stored or serialized numbers
 * mean.
 */
namespace WELDAVIK.Licensing.Shared
{
    public enum ActionType
    {
        UpdateLicenseInformation = 0,
        ReadLicenseInformation = 1,
        DeviceRemoving = 2,
        DeviceAdding = 3,
        RevokeLicense = 4
    }


    public enum LicenseStatus
    {
        InternalError = -1,
        Valid = 0,
        Invalid = 1,
        NumberOfAllowedDevicesExceed = 2,
        LicenseNotFound = 3,
        DeviceRegistration_Started = 4,
        DeviceRegistration_NotFound = 5,
        DeviceRegistration_RemovalStarted = 6,
        AccessForbidden = 7
    }
}
