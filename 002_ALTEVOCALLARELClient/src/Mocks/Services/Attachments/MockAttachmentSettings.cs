/*
 * Supplies fixed attachment limits and local folder names as constants, and keeps four adjustable
 * attachment preferences in the app settings provider. Each preference is read by its property
 * name, with a hard-coded fallback. The provider is resolved lazily, on the first access of any
 * preference or of AppSettingsProvider. ResetAsync writes each preference back to the value the
 * provider reports as its default, using the same fallbacks as the getters.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attachments
{
    public class MockAttachmentSettings : IAttachmentSettings
    {
        /// <summary>
        /// Fallback given to the provider for DefaultAttachmentUsageType in both the getter and
        /// ResetAsync; being readonly and set nowhere in this class, it keeps
        /// default(IndmAttachmentUsageType).
        /// </summary>
        private readonly IndmAttachmentUsageType _Default_AttachmentUsageType;

        private readonly Lazy<IAppSettingsProvider> _appSettingsProvider;

        public MockAttachmentSettings(Lazy<IAppSettingsProvider> appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider ?? throw new ArgumentNullException(nameof(appSettingsProvider));
        }

        public MediaSize ThumbnailDefaultSize => new MediaSize(250, 250);

        /// <summary>
        /// 30 × 1024 × 1024 = 31,457,280 bytes.
        /// </summary>
        public long MaxUploadFileSize => 31_457_280; // 30 MB

        public int MaxFilePathLimitedByUWP => 260;

        public string LocalStorageAttachmentBaseFolder => "DA";
        public string LocalStorageServiceRequestBaseFolder => "DS";
        public string LocalStorageSystemAttachmentBaseFolder => "DD";
        public string LocalStorageActivityAttachmentBaseFolder => "DC";

        public IndmAttachmentUsageType DefaultAttachmentUsageType
        {
            // The stored key is the property name via nameof, so renaming the property changes the
            // key and values saved under the old name are no longer read.
            get => _appSettingsProvider.Value.GetSettingValue(nameof(DefaultAttachmentUsageType), _Default_AttachmentUsageType);
            set => _appSettingsProvider.Value.SetSettingValue(nameof(DefaultAttachmentUsageType), value);
        }

        public SyncByConnectionType UploadAttachmentsBy
        {
            get => _appSettingsProvider.Value.GetSettingValue(nameof(UploadAttachmentsBy), SyncByConnectionType.ViaWifiOrDesktop);
            set => _appSettingsProvider.Value.SetSettingValue(nameof(UploadAttachmentsBy), value);
        }

        public SyncByConnectionType DownloadAttachmentsBy
        {
            get => _appSettingsProvider.Value.GetSettingValue(nameof(DownloadAttachmentsBy), SyncByConnectionType.ViaWifiOrDesktop);
            set => _appSettingsProvider.Value.SetSettingValue(nameof(DownloadAttachmentsBy), value);
        }

        public bool DeleteMediaFromLibrary
        {
            get => _appSettingsProvider.Value.GetSettingValue(nameof(DeleteMediaFromLibrary), false);
            set => _appSettingsProvider.Value.SetSettingValue(nameof(DeleteMediaFromLibrary), value);
        }

        /// <summary>
        /// Nothing to load: every value here is either a constant or read from the provider on
        /// demand.
        /// </summary>
        public Task InitAsync()
        {
            return Task.CompletedTask;
        }

        public Task ResetAsync()
        {
            // Each assignment goes through the property setter, so every reset value is written
            // back with SetSettingValue rather than only returned.
            DefaultAttachmentUsageType = AppSettingsProvider.GetSettingDefaultValue(nameof(DefaultAttachmentUsageType), _Default_AttachmentUsageType);
            UploadAttachmentsBy = AppSettingsProvider.GetSettingDefaultValue(nameof(UploadAttachmentsBy), SyncByConnectionType.ViaWifiOrDesktop);
            DownloadAttachmentsBy = AppSettingsProvider.GetSettingDefaultValue(nameof(DownloadAttachmentsBy), SyncByConnectionType.ViaWifiOrDesktop);
            DeleteMediaFromLibrary = AppSettingsProvider.GetSettingDefaultValue(nameof(DeleteMediaFromLibrary), false);
            return Task.CompletedTask;
        }

        public IAppSettingsProvider AppSettingsProvider => _appSettingsProvider.Value;
    }
}
