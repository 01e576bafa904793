/*
 * Exports local data to a snapshot, uploads it, and checks a code before a snapshot is taken,
 * reporting outcomes as FluentResults instead of throwing. CreateSnapshot returns the string
 * produced by the environment export. UploadSnapshot streams the file at a given path to the
 * snapshot client, tagged with the current scope and client ids. It then posts the returned data
 * path and a device description to the mobile API. CanDoSnapshot compares a supplied code with a
 * freshly generated one.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.SnapshotService.Client.Contracts;
using WELDAVIK.Cloud.Configuration.Shared.Helpers;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class SnapshotService : ISnapshotService
    {
        /// <summary>
        /// Each dependency is wrapped in Lazy, so it is resolved only when its Value is first read,
        /// not when this service is constructed.
        /// </summary>
        private readonly Lazy<ISnapshotServiceClient> _snapshotService;
        private readonly Lazy<IMobileServiceClientFactory> _clientFactory;
        private readonly Lazy<ILocalEnvironmentService> _environmentService;
        private readonly Lazy<IDeviceInfo> _deviceInfo;
        private ILocalizer Localizer { get; }

        public SnapshotService(
            Lazy<ISnapshotServiceClient> snapshotService,
            Lazy<IMobileServiceClientFactory> clientFactory,
            Lazy<ILocalEnvironmentService> environmentService,
            ILocalizer localizer,
            Lazy<IDeviceInfo> deviceInfo)
        {
            _snapshotService = Ensure.NotNull(snapshotService);
            _clientFactory = Ensure.NotNull(clientFactory);
            _environmentService = Ensure.NotNull(environmentService);
            _deviceInfo = Ensure.NotNull(deviceInfo);
            Localizer = Ensure.NotNull(localizer);
        }

        public async Task<Result<string>> CreateSnapshot()
        {
            try
            {
                // An ongoing synchronization gets its own localized message and is not logged,
                // unlike the generic failure below.
                var environmentFile = await _environmentService.Value.ExportEnvironmentAsync();
                return Result.Ok(environmentFile);
            }
            catch (SynchronizationOngoingException)
            {
                return Result.Fail(new Error(Localizer.GetText("Msg_CannotExportDuringSynchronization")));
            }
            catch (Exception ex)
            {
                // The original exception is kept as the cause and logged under the error analytics
                // name at information level.
                return Result.Fail(new Error(Localizer.GetText("Msg_ErrorDuringDataExport")).CausedBy(ex))
                    .Log(AnalyticsName.Error, LogLevel.Information);
            }
        }

        public async Task<Result> UploadSnapshot(string snapshotFilePath)
        {
            try
            {
                // A single UTC timestamp is used for both the file upload and the snapshot record,
                // so the two agree.
                var timestamp = DateTime.UtcNow;

                // The stream stays open until both the upload and the API call have finished.
                using (Stream fileStream = await new FileFromPath(snapshotFilePath)
                    .OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
                {
                    var uploadResult = await _snapshotService.Value.UploadMobileClientDataAsync(
                        timestamp,
                        fileStream,
                        _environmentService.Value.CurrentEnvironment.Scope.Id,
                        _environmentService.Value.CurrentEnvironment.Client.Id);

                    // A failed upload returns early with its status and both messages, so no
                    // snapshot record is created.
                    if (!uploadResult.IsSuccess)
                    {
                        return Result.Fail(new Error($"Upload snapshot file failed. Status: {uploadResult.StatusCode} | Message: {uploadResult.ErrorMessage} | Server message: {uploadResult.ServerErrorMessage}"))
                            .Log(AnalyticsName.Error, LogLevel.Information);
                    }

                    // The upload result carries the stored data path, which the snapshot request
                    // refers to.
                    string mobileClientDataFilePath = uploadResult.Value;

                    var request = new CreateSnapshotDto
                    {
                        MobileClientDataFilePath = mobileClientDataFilePath,
                        DeviceInfo = _deviceInfo.Value.Manufacturer + " " + _deviceInfo.Value.Model + " " + _deviceInfo.Value.Name,
                        Timestamp = timestamp,
                    };

                    JsonConvert.SerializeObject(request);

                    // The DTO is converted to a JToken because InvokeApiAsync takes the JSON body
                    // in that form.
                    JToken tokenRequest = JToken.FromObject(request);

                    var mobileClient = await _clientFactory.Value.GetInstanceAsync();
                    await mobileClient.InvokeApiAsync("Snapshot/CreateSnapshot", tokenRequest, HttpMethod.Post, null);
                }
            }
            catch (Exception ex)
            {
                // Failures while opening the file, uploading or calling the API all end here and
                // are logged under the file-upload analytics name.
                return Result.Fail(new Error(Localizer.GetText("Msg_ErrorDuringDataExport")).CausedBy(ex))
                    .Log(AnalyticsName.FileUpload, LogLevel.Information);
            }

            return Result.Ok();
        }

        /// <summary>
        /// The check does no asynchronous work, so it returns an already completed task.
        /// </summary>
        public Task<Result> CanDoSnapshot(string validationCode)
        {
            // The expected code is generated again on every call and compared with ordinary
            // case-sensitive string equality.
            if (validationCode != _GetValidationCode())
            {
                return Task.FromResult(Result.Fail(new Error(Localizer.GetText("Dlg_ExportInvalidCode"))));
            }

            return Task.FromResult(Result.Ok());
        }

        private string _GetValidationCode()
        {
            return SecurityCodeGenerator.Generate();
        }
    }
}
