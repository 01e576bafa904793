/*
 * Registers or unregisters the device with the licensing service client and turns the response
 * into a LicenseInfo. Each request is rebuilt from the lazily resolved settings and device info,
 * so neither is read before the first call. Registration is repeated while the service reports
 * that registration has started, and unregistration is repeated until the service reports that
 * removal has started, each up to the configured retry count with a delay between attempts.
 */
using WELDAVIK.Licensing.Client;
using WELDAVIK.Licensing.Shared;

using System;
using System.Threading.Tasks;

using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Licensing
{
    /// <summary>
    /// Provide licensing services for the device
    /// </summary>
    public class LicenseService : ILicenseService
    {
        private readonly Lazy<ILicenseServiceClient> _licenseServiceClient;
        private readonly Lazy<ILicenseServiceSettings> _licenseServiceSettings;
        private readonly Lazy<IDeviceInfo> _deviceInfo;
        /// <summary>
        /// Sent in place of any device name, model, manufacturer or OS version that is null or
        /// empty.
        /// </summary>
        private const string UnkownDeviceInfoValue = "Unknown";

        /// <summary>
        /// Ctor
        /// </summary>
        public LicenseService(Lazy<ILicenseServiceClient> licenseServiceClient, Lazy<ILicenseServiceSettings> licenseServiceSettings, Lazy<IDeviceInfo> deviceInfo)
        {
            // Only the Lazy wrappers are checked here; their values are resolved on first use, so
            // a failing resolution surfaces during a license call rather than here.
            _licenseServiceClient = licenseServiceClient ?? throw new ArgumentNullException(nameof(licenseServiceClient));
            _licenseServiceSettings = licenseServiceSettings ?? throw new ArgumentNullException(nameof(licenseServiceSettings));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
        }

        /// <summary>
        /// Returns <see cref="LicenseInfo"/>
        /// </summary>
        public async Task<LicenseInfo> LicenseAsync(string deviceAppId)
        {
            // An empty id is rejected with ArgumentNullException as well as a null one.
            if (string.IsNullOrEmpty(deviceAppId))
                throw new ArgumentNullException(nameof(deviceAppId));

            var info = new LicenseInfo
            {
                IsLicensed = false,
                LicenceStatus = LicenseStatus.InternalError
            };

            var response = await _SendRegisterRequest(deviceAppId);
            info.LicenceStatus = response.StatusCode;

            var i = 0;
            // With the LicenseSettings values (3 retries, 2000 ms) a registration still in
            // progress leads to at most 4 requests and about 6 seconds of waiting, after which the
            // last status is returned as is.
            while (info.LicenceStatus == LicenseStatus.DeviceRegistration_Started && i < _licenseServiceSettings.Value.LicenseServiceRetryCount)
            {
                await Task.Delay(_licenseServiceSettings.Value.RegisterDeviceRetryDelay);
                response = await _SendRegisterRequest(deviceAppId);
                info.LicenceStatus = response.StatusCode;
                i++;
            }

            // Only a DeviceLicenseResponse carries features; for any other response
            // AllowedFeatures stays null.
            if (response is DeviceLicenseResponse)
                info.AllowedFeatures = (response as DeviceLicenseResponse).AllowedFeatures;

            // Only a Valid status marks the device as licensed; every other status leaves
            // IsLicensed false.
            switch (info.LicenceStatus)
            {
                case LicenseStatus.Valid:
                    info.IsLicensed = true;
                    break;
                default:
                    if (!info.IsLicensed)
                        info.IsLicensed = false;
                    break;
            }

            // Falls back to DateTime.MinValue when the response is not a DeviceLicenseResponse.
            info.AppSettingsCreatedAt = (response as DeviceLicenseResponse)?.AppSettingsCreatedAt ?? DateTime.MinValue;

            return info;
        }

        /// <summary>
        /// Returns <see cref="LicenseInfo"/>
        /// </summary>
        public async Task<LicenseInfo> DetachLicenseAsync(string deviceAppId)
        {
            if (string.IsNullOrEmpty(deviceAppId))
                throw new ArgumentNullException(nameof(deviceAppId));

            var info = new LicenseInfo
            {
                IsLicensed = false,
                LicenceStatus = LicenseStatus.InternalError
            };

            var response = await _SendUnregisterRequest(deviceAppId);
            var result = response.StatusCode;

            var i = 0;
            // Retries on any status other than removal started, so with 3 retries and the 10000 ms
            // delay of LicenseSettings this can take 4 requests and about 30 seconds.
            while (result != LicenseStatus.DeviceRegistration_RemovalStarted && i < _licenseServiceSettings.Value.LicenseServiceRetryCount)
            {
                await Task.Delay(_licenseServiceSettings.Value.UnregisterDeviceRetryDelay);
                response = await _SendUnregisterRequest(deviceAppId);
                result = response.StatusCode;
                i++;
            }

            // If removal never started, the InternalError default from above is returned.
            if (result == LicenseStatus.DeviceRegistration_RemovalStarted)
            {
                info.IsLicensed = false;
                info.LicenceStatus = result;
            }

            return info;
        }

        /// <summary>
        /// Platform and Idiom are sent as their ToString text.
        /// </summary>
        private DeviceLicenseRequest _GetDeviceLicenseRequest(string deviceAppId)
        {
            return new DeviceLicenseRequest() {
                ApplicationId = _licenseServiceSettings.Value.ApplicationId,
                DeviceId = deviceAppId,
                Name = string.IsNullOrEmpty(_deviceInfo.Value.Name) ? UnkownDeviceInfoValue : _deviceInfo.Value.Name,
                Model = string.IsNullOrEmpty(_deviceInfo.Value.Model) ? UnkownDeviceInfoValue : _deviceInfo.Value.Model,
                Manufacturer = string.IsNullOrEmpty(_deviceInfo.Value.Manufacturer) ? UnkownDeviceInfoValue : _deviceInfo.Value.Manufacturer,
                OsVersion = string.IsNullOrEmpty(_deviceInfo.Value.VersionString) ? UnkownDeviceInfoValue : _deviceInfo.Value.VersionString,
                Platform = _deviceInfo.Value.Platform.ToString(),
                Idiom = _deviceInfo.Value.Idiom.ToString()
            };
        }

        private async Task<LicensingResponse> _SendRegisterRequest(string deviceAppId)
        {
            return await _licenseServiceClient.Value.GetDeviceLicenseAsync(_GetDeviceLicenseRequest(deviceAppId));
        }

        private async Task<LicensingResponse> _SendUnregisterRequest(string deviceAppId)
        {
            return await _licenseServiceClient.Value.UnregisterDeviceAsync(_GetDeviceLicenseRequest(deviceAppId));
        }
    }
}
