/*
 * Drives LicenseService with a proxy licence client that records each DeviceLicenseRequest and
 * replays canned responses in order, repeating the last once they run out. The retry count setting
 * is 3, so a status that keeps the service asking gives four requests: the first plus three
 * retries. Device info comes from an empty proxy, and the tests expect the request to carry the
 * name Unknown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Licensing;
using WELDAVIK.Licensing.Client;
using WELDAVIK.Licensing.Shared;
using Xamarin.Essentials.Interfaces;
using Xunit;

namespace Client.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this list starts empty every time
        /// and counts only that test's requests.
        /// </summary>
        private readonly List<DeviceLicenseRequest> _requests = new List<DeviceLicenseRequest>();

        private LicenseService CreateService(params LicensingResponse[] responses)
        {
            var client = Fake.Of<ILicenseServiceClient>((name, args) =>
            {
                _requests.Add((DeviceLicenseRequest)args[0]);
                // With two responses, request 1 gets responses[0] and requests 2 and later get
                // responses[1]; with one response every request gets it.
                return Task.FromResult(responses[Math.Min(_requests.Count, responses.Length) - 1]);
            });
            // Any other settings member answers null, which Fake turns into the value type's
            // default.
            var settings = Fake.Of<ILicenseServiceSettings>((name, args) => name == "get_LicenseServiceRetryCount" ? 3 : null);
            return new LicenseService(new Lazy<ILicenseServiceClient>(client), new Lazy<ILicenseServiceSettings>(settings), new Lazy<IDeviceInfo>(() => Fake.Of<IDeviceInfo>()));
        }

        [Fact]
        public async Task AValidLicenceLicensesTheDeviceWithItsFeatures()
        {
            var createdAt = new DateTime(2026, 1, 5);
            // AppSettingsCreatedAt travels from the server's response into the result unchanged.
            var info = await CreateService(new DeviceLicenseResponse(new List<string> { "CallarelTime" }, LicenseStatus.Valid) { AppSettingsCreatedAt = createdAt }).LicenseAsync("device");
            Assert.True(info.IsLicensed);
            Assert.Equal(new[] { "CallarelTime" }, info.AllowedFeatures);
            Assert.Equal(createdAt, info.AppSettingsCreatedAt);
            Assert.Equal(("device", "Unknown"), (_requests[0].DeviceId, _requests[0].Name));
        }

        [Fact]
        public async Task AStartedRegistrationIsAskedAgainUntilItIsDecided()
        {
            var info = await CreateService(new LicensingResponse(LicenseStatus.DeviceRegistration_Started), new DeviceLicenseResponse(new List<string>(), LicenseStatus.Valid)).LicenseAsync("device");
            Assert.True(info.IsLicensed);
            // The started registration makes the service ask once more, and the valid answer ends
            // the loop.
            Assert.Equal(2, _requests.Count);
        }

        [Fact]
        public async Task ARegistrationStillStartedAfterTheRetriesIsNotLicensed()
        {
            var info = await CreateService(new LicensingResponse(LicenseStatus.DeviceRegistration_Started)).LicenseAsync("device");
            // Four requests: one plus the three retries from the settings; the status of the last
            // answer is kept.
            Assert.Equal((false, LicenseStatus.DeviceRegistration_Started, 4), (info.IsLicensed, info.LicenceStatus, _requests.Count));
        }

        [Fact]
        public async Task ARefusalLeavesTheDeviceUnlicensedWithTheServersStatus()
        {
            var info = await CreateService(new DeviceLicenseResponse(new List<string> { "CallarelTime" }, LicenseStatus.AccessForbidden)).LicenseAsync("device");
            // A refusal ends the call after the first request, and its status is reported as
            // given.
            Assert.Equal((false, LicenseStatus.AccessForbidden, 1), (info.IsLicensed, info.LicenceStatus, _requests.Count));
        }

        [Fact]
        public async Task DetachingEndsUnlicensedOnceTheRemovalStarted()
        {
            // Detaching first gets Valid, then asks again until the server reports that removal
            // has started.
            var info = await CreateService(new LicensingResponse(LicenseStatus.Valid), new LicensingResponse(LicenseStatus.DeviceRegistration_RemovalStarted)).DetachLicenseAsync("device");
            Assert.Equal((false, LicenseStatus.DeviceRegistration_RemovalStarted), (info.IsLicensed, info.LicenceStatus));
        }

        [Fact]
        public async Task DetachingThatNeverStartsReportsAnInternalError()
        {
            var info = await CreateService(new LicensingResponse(LicenseStatus.Valid)).DetachLicenseAsync("device");
            // Valid on every request: after the first request and three retries the service gives
            // up with InternalError.
            Assert.Equal((LicenseStatus.InternalError, 4), (info.LicenceStatus, _requests.Count));
        }
    }
}
