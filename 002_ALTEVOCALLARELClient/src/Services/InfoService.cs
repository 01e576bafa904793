/*
 * Gathers diagnostic attribute and value rows about the app, user, device, storage folders,
 * current and offline environments and attachment settings. GetReportAsync sorts these rows by
 * group and adds per-table sync statistics with totals to build a text report. SaveReportAsync
 * writes that text to a fixed file name in the temp root folder, replacing any earlier copy.
 * OpenReportAsync and EmailReportAsync both save a fresh report first and then pass its path to
 * the file opener or the email composer. Every dependency is Lazy, so each one is resolved only
 * when a section that uses it is built.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using PCLExt.FileStorage;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class InfoService : IInfoService
    {
        private readonly Lazy<ILocalEnvironmentService> _environmentService;
        private readonly Lazy<ISyncService> _syncService;
        private readonly Lazy<IMediaTools> _mediaTools;
        private readonly Lazy<IEmail> _emailService;
        private readonly Lazy<IConnectivity> _connectivity;
        private readonly Lazy<IDeviceInfo> _deviceInfo;
        private readonly Lazy<IAppInfo> _appInfo;
        private readonly Lazy<IUserService> _userService;
        private readonly Lazy<IApplicationSettings> _settings;
        private readonly Lazy<IAttachmentSettings> _attachmentSettings;
        /// <summary>
        /// Fixed name, so each save replaces the previous report file.
        /// </summary>
        private readonly string _reportFileName = "CALLARELInfoReport.txt";

        public InfoService(
            Lazy<ILocalEnvironmentService> environmentService,
            Lazy<IMediaTools> mediaTools,
            Lazy<ISyncService> syncService,
            Lazy<IEmail> emailService,
            Lazy<IConnectivity> connectivity,
            Lazy<IDeviceInfo> deviceInfo,
            Lazy<IApplicationSettings> settings,
            Lazy<IAttachmentSettings> attachmentSettings,
            Lazy<IAppInfo> appInfo,
            Lazy<IUserService> userService)
        {
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            _mediaTools = mediaTools ?? throw new ArgumentNullException(nameof(mediaTools));
            _emailService = emailService ?? throw new ArgumentNullException(nameof(emailService));
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            _appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
            _userService = userService ?? throw new ArgumentNullException(nameof(userService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _attachmentSettings = attachmentSettings ?? throw new ArgumentNullException(nameof(attachmentSettings));
        }

        /// <summary>
        /// Sections are appended in a fixed order. GetReportAsync re-sorts them by group, and
        /// because OrderBy is stable, rows inside a group keep the order they were added in.
        /// </summary>
        public List<Info> GetGeneralInfos()
        {
            List<Info> infos = new List<Info>();
            infos.AddRange(_GetInfos_App());
            infos.AddRange(_GetInfos_User());
            infos.AddRange(_GetInfos_Device());
            infos.AddRange(_GetInfos_Folders());
            infos.AddRange(_GetInfos_CurrentEnvironment());
            infos.AddRange(_GetInfos_LocalEnvironments());
            infos.AddRange(_GetInfos_AttachementsSettings());
            return infos;
        }

        public async Task<List<SyncTableInfo>> GetSyncTableInfosAsync()
        {
            return await _syncService.Value.GetSyncTableInfosAsync();
        }

        public async Task<string> GetReportAsync()
        {
            StringBuilder report = new StringBuilder();
            report.Append("================= Client info ================= ");
            report.AppendLine();

            report.Append("----------------- General -----------------");
            report.AppendLine();

            // Groups sort as plain strings. "Local Environment 10" therefore comes before "Local
            // Environment 2", and "App" comes before "Device".
            foreach (Info info in GetGeneralInfos().OrderBy(t => t.Group))
            {
                report.Append(info.ToString());
                report.AppendLine();
            };

            report.Append("----------------- Data -----------------");
            report.AppendLine();

            // Fetched once and reused for both the per-table lines and the totals below, so the
            // two always agree.
            List<SyncTableInfo> syncTableInfos = await GetSyncTableInfosAsync();
            foreach (var dataInfo in syncTableInfos.OrderBy(t => t.TableName))
            {
                report.Append(dataInfo.ToString());
                report.AppendLine();
            }

            // Durations are summed in ticks. Only whole minutes and the seconds part are printed,
            // and hours fold into the minutes: 1:30 plus 2:45 gives "04:15", and 75 minutes 5
            // seconds gives "75:05".
            TimeSpan totalSyncDuration = new TimeSpan(syncTableInfos.Sum(t => t.LastSyncDuration.Ticks));
            // Tables with a null RecordsCount add 0 to the total.
            int totalSyncItems = syncTableInfos.Sum(t => t.RecordsCount ?? 0);
            string totalString = "TOTAL Sync Time: " + $"{(int)totalSyncDuration.TotalMinutes:D2}:{totalSyncDuration.Seconds:D2}" +
                "  |  TOTAL Items: " + totalSyncItems;
            report.Append(totalString);
            report.AppendLine();

            // Footer uses the local time with its offset in the current culture's default format,
            // and has no trailing line break.
            report.Append("=================  Generated: " + DateTimeOffset.Now.ToString() + " =================");

            return report.ToString();
        }

        public async Task<string> SaveReportAsync()
        {
            string report = await GetReportAsync();
            PCLExt.FileStorage.Folders.TempRootFolder folder = new PCLExt.FileStorage.Folders.TempRootFolder();
            // ReplaceExisting overwrites the fixed-name file left by an earlier save.
            IFile file = await report.SaveToFile(_reportFileName, folder, CreationCollisionOption.ReplaceExisting);
            // Yields null when SaveToFile returns no file; the open and email paths pass that null
            // on unchanged.
            return file?.Path;
        }

        private List<Info> _GetInfos_App()
        {
            string groupName = "App";
            // The two discovery rows are fixed literals in the code, not values read from
            // settings.
            List<Info> infos_App = new List<Info>
            {
                new Info { Group = groupName, Attribute = "App name (package)", Value = _appInfo.Value.Name + " (" + _appInfo.Value.PackageName + ")"},
                new Info { Group = groupName, Attribute = "Version (Build)", Value = _appInfo.Value.VersionString + " (" + _appInfo.Value.BuildString + ")"},
                new Info { Group = groupName, Attribute = "Theme", Value = $"{_appInfo.Value.RequestedTheme}" },
                new Info { Group = groupName, Attribute = "Culture", Value = CultureInfo.CurrentUICulture.Name},
                new Info { Group = groupName, Attribute = "Session ID", Value = AppConstants.SessionId},

                new Info { Group = groupName, Attribute = "DiscoveryServiceAzureAdAppId", Value = "<discovery-service-azure-ad-app-id>" },
                new Info { Group = groupName, Attribute = "DiscoveryServiceUri", Value = "https://discovery.example/api" }
            };
            return infos_App;
        }

        private List<Info> _GetInfos_User()
        {
            string groupName = "User";
            // A missing current environment or user gives null values instead of throwing.
            List<Info> infos_User = new List<Info>
            {
                new Info { Group = groupName, Attribute = "UPN", Value = _environmentService?.Value.CurrentEnvironment?.UserId},
                new Info { Group = groupName, Attribute = "Full Name", Value = _environmentService.Value.CurrentUser?.FullName},
            };

            // Offline users go into their own group with one row each, written as id, a space,
            // then full name. An empty collection adds no rows.
            string gr = "Users offline";
            foreach (UserInfo u in _userService.Value.OfflineUsers)
            {
                infos_User.Add(new Info { Group = gr, Attribute = "UPN, FullName", Value = u.Id + " " + u.FullName });
            }

            return infos_User;
        }

        private List<Info> _GetInfos_Device()
        {
            string groupName = "Device";
            // Connection profiles are joined with ", ", giving an empty string when there are
            // none.
            List<Info> infos_Device = new List<Info>
            {
                new Info { Group = groupName, Attribute = "Device app ID", Value = _environmentService.Value.CurrentEnvironment?.DeviceAppId },
                new Info { Group = groupName, Attribute = "Name", Value = _deviceInfo.Value.Name },
                new Info { Group = groupName, Attribute = "Model", Value = _deviceInfo.Value.Model },
                new Info { Group = groupName, Attribute = "Manufacturer", Value = _deviceInfo.Value.Manufacturer },
                new Info { Group = groupName, Attribute = "OS version", Value = _deviceInfo.Value.VersionString },
                new Info { Group = groupName, Attribute = "DeviceType", Value = _deviceInfo.Value.DeviceType.ToString()},
                new Info { Group = groupName, Attribute = "Number of cores", Value = Environment.ProcessorCount.ToString() },
                new Info { Group = groupName, Attribute = "Platform", Value = _deviceInfo.Value.Platform.ToString() },
                new Info { Group = groupName, Attribute = "Idiom", Value = _deviceInfo.Value.Idiom.ToString() },

                new Info { Group = groupName, Attribute = "Network Access", Value = _connectivity.Value.NetworkAccess.ToString()},
                new Info { Group = groupName, Attribute = "Connection profiles", Value = string.Join(", ", _connectivity.Value.ConnectionProfiles)}
            };

            return infos_Device;
        }

        private List<Info> _GetInfos_CurrentEnvironment()
        {
            string groupName = "Current Environment";
            // A null current environment still produces the full set of rows, with empty values,
            // through GetEnvironmentInfo.
            List<Info> infos_CurrentEnvironment = GetEnvironmentInfo(_environmentService?.Value.CurrentEnvironment, groupName);

            return infos_CurrentEnvironment;
        }

        private List<Info> _GetInfos_LocalEnvironments()
        {
            string gName = "Local Environment ";
            List<Info> lInfos = new List<Info>();

            int c = 0;
            foreach (ILocalEnvironment env in _environmentService.Value.GetOfflineEnvironments())
            {
                // Pre-increment numbers the groups from 1: "Local Environment 1", "Local
                // Environment 2", and so on.
                string groupName = gName + ++c;
                lInfos.AddRange(GetEnvironmentInfo(env, groupName));
            };

            return lInfos;
        }

        /// <summary>
        /// Always returns twelve rows for the group. With a null environment every value is null
        /// except Allowed features, which becomes an empty string because the null check takes its
        /// first branch.
        /// </summary>
        private List<Info> GetEnvironmentInfo(ILocalEnvironment environment, string group)
        {
            // Allowed features is empty when the list is null or empty; otherwise its items are
            // joined, so ["A", "B"] becomes "A, B".
            List<Info> locInfo = new List<Info>
            {
                new Info { Group = group, Attribute = "Id", Value = environment?.Id},
                new Info { Group = group, Attribute = "Version", Value = environment?.Version?.ToString() },
                new Info { Group = group, Attribute = "UpgradeState", Value = environment?.UpgradeState.ToString() },
                new Info { Group = group, Attribute = "Scope ID", Value = environment?.Scope?.Id},
                new Info { Group = group, Attribute = "Scope name", Value = environment?.Scope?.Name},
                new Info { Group = group, Attribute = "Scope description", Value = environment?.Scope?.Description},
                new Info { Group = group, Attribute = "Client ID", Value = environment?.Client?.Id},
                new Info { Group = group, Attribute = "Client name", Value = environment?.Client?.Name},
                new Info { Group = group, Attribute = "Client description", Value = environment?.Client?.Description},

                new Info { Group = group, Attribute = "Allowed features", Value = environment?.License?.AllowedFeatures == null || environment.License.AllowedFeatures.Count <= 0 ? string.Empty : string.Join(", ", environment?.License?.AllowedFeatures.ToArray())},
                new Info { Group = group, Attribute = "LicenceStatus", Value = environment?.License?.LicenceStatus.ToString() },
                new Info { Group = group, Attribute = "IsLicensed", Value = environment?.License?.IsLicensed.ToString() }
            };
            return locInfo;
        }

        private List<Info> _GetInfos_AttachementsSettings()
        {
            string groupName = "Attachments Sync Settings";
            List<Info> infos_Attachements = new List<Info>
            {
                new Info { Group = groupName, Attribute = "Upload attachments by", Value = _attachmentSettings.Value.UploadAttachmentsBy.ToString()},
                new Info { Group = groupName, Attribute = "Download attachments by", Value = _attachmentSettings.Value.DownloadAttachmentsBy.ToString()}
            };
            return infos_Attachements;
        }

        /// <summary>
        /// Builds nine rows, one per platform root folder. Each folder is created inside its own
        /// try block, so a folder the platform cannot provide leaves that row's value null without
        /// dropping the row or stopping the others.
        /// </summary>
        private List<Info> _GetInfos_Folders()
        {
            string groupName = "Folders";
            List<Info> infos_Folders = new List<Info>();

            Info app_folder = new Info { Group = groupName, Attribute = "Application Folder" };
            try { app_folder.Value = new PCLExt.FileStorage.Folders.ApplicationRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(app_folder);

            Info loc_folder = new Info { Group = groupName, Attribute = "Local Folder" };
            try { loc_folder.Value = new PCLExt.FileStorage.Folders.LocalRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(loc_folder);

            Info cache_folder = new Info { Group = groupName, Attribute = "Cache Folder" };
            try { cache_folder.Value = new PCLExt.FileStorage.Folders.CacheRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(cache_folder);

            Info temp_folder = new Info { Group = groupName, Attribute = "Temp Folder" };
            try { temp_folder.Value = new PCLExt.FileStorage.Folders.TempRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(temp_folder);

            Info roam_folder = new Info { Group = groupName, Attribute = "Roaming Folder" };
            try { roam_folder.Value = new PCLExt.FileStorage.Folders.RoamingRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(roam_folder);


            Info docs_folder = new Info { Group = groupName, Attribute = "Documents Folder" };
            try { docs_folder.Value = new PCLExt.FileStorage.Folders.DocumentsRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(docs_folder);

            Info pics_folder = new Info { Group = groupName, Attribute = "Pictures Folder" };
            try { pics_folder.Value = new PCLExt.FileStorage.Folders.PicturesRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(pics_folder);

            Info vids_folder = new Info { Group = groupName, Attribute = "Videos Folder" };
            try { vids_folder.Value = new PCLExt.FileStorage.Folders.VideosRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(vids_folder);

            Info music_folder = new Info { Group = groupName, Attribute = "Music Folder" };
            try { music_folder.Value = new PCLExt.FileStorage.Folders.MusicRootFolder()?.Path; }
            catch (Exception) { }
            infos_Folders.Add(music_folder);

            return infos_Folders;
        }

        /// <summary>
        /// Writes a fresh report on every call before opening it, so the opened file reflects the
        /// current state.
        /// </summary>
        public async Task OpenReportAsync()
        {
            string file = await SaveReportAsync();
            await _mediaTools.Value.OpenFile(file);
        }

        public async Task EmailReportAsync()
        {
            string file = await SaveReportAsync();
            // Concatenating a null user id gives a subject that ends after "for ", with nothing
            // appended.
            EmailMessage email = new EmailMessage
            {
                Body = "Attached you can find report file.",
                Subject = "CALLAREL Client info report for " + _environmentService?.Value.CurrentEnvironment?.UserId
            };            
            // The saved report file is attached as plain text. The Xamarin.Essentials email
            // composer then lets the user send the message.
            email.Attachments = new List<EmailAttachment>() { new EmailAttachment(file, "text/plain")  };
            await _emailService.Value.ComposeAsync(email);
        }
    }
}
