/*
 * Exposes attachment-related settings: fixed limits and folder names as constant getters, plus
 * four user preferences persisted through the inherited AppSettingsProvider under string keys.
 * Each preference getter falls back to a coded default when nothing is stored, and ResetAsync
 * writes the provider's default for each key back through the property setters.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Services.Settings;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{ 
    public class AttachmentSettings : BaseSettings, IAttachmentSettings
    {
        private readonly IndmAttachmentUsageType _Default_AttachmentUsageType;
        public AttachmentSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {
        }
        /// <summary>
        /// A new MediaSize of 250 by 250 is built on every read, so callers never share one
        /// instance.
        /// </summary>
        public MediaSize ThumbnailDefaultSize
        {
            get
            {
                return new MediaSize(250, 250);
            }
        }
        /// <summary>
        /// 1024 × 1024 × 1024 gives 1,073,741,824 bytes; the L suffixes make the product a long
        /// from its first factor.
        /// </summary>
        public long MaxUploadFileSize
        {
            get
            {
                return 1024L * 1024L * 1024L;
            }
        }
        public int MaxFilePathLimitedByUWP
        {
            get
            {
                return 260;
            }
        }
        public string LocalStorageAttachmentBaseFolder
        {
            get
            {
                return "A";
            }
        }
        public string LocalStorageServiceRequestBaseFolder
        {
            get
            {
                return "S";
            }
        }
        public string LocalStorageSystemAttachmentBaseFolder
        {
            get
            {
                return "D";
            }
        }
        public string LocalStorageActivityAttachmentBaseFolder
        {
            get
            {
                return "C";
            }
        }

        /// <summary>
        /// The key string here must match the one in ResetAsync, since reads, writes and resets all
        /// address the same stored entry by name.
        /// </summary>
        public IndmAttachmentUsageType DefaultAttachmentUsageType
        {
            get { return AppSettingsProvider.GetSettingValue<IndmAttachmentUsageType>("DefaultAttachmentUsageType", _Default_AttachmentUsageType); }
            set { AppSettingsProvider.SetSettingValue<IndmAttachmentUsageType>("DefaultAttachmentUsageType", value); }
        }
        /// <summary>
        /// Upload and download preferences are stored under separate keys, so changing one leaves
        /// the other untouched; both read as ViaWifiOrDesktop when nothing is stored.
        /// </summary>
        public SyncByConnectionType UploadAttachmentsBy
        {
            get { return AppSettingsProvider.GetSettingValue<SyncByConnectionType>("UploadAttachmentsBy", SyncByConnectionType.ViaWifiOrDesktop); }
            set { AppSettingsProvider.SetSettingValue<SyncByConnectionType>("UploadAttachmentsBy", value); }
        }
        public SyncByConnectionType DownloadAttachmentsBy
        {
            get { return AppSettingsProvider.GetSettingValue<SyncByConnectionType>("DownloadAttachmentsBy", SyncByConnectionType.ViaWifiOrDesktop); }
            set { AppSettingsProvider.SetSettingValue<SyncByConnectionType>("DownloadAttachmentsBy", value); }
        }
        /// <summary>
        /// Reads false when no value has been stored.
        /// </summary>
        public bool DeleteMediaFromLibrary
        {
            get { return AppSettingsProvider.GetSettingValue<bool>("DeleteMediaFromLibrary", false); }
            set { AppSettingsProvider.SetSettingValue<bool>("DeleteMediaFromLibrary", value); }
        }
        /// <summary>
        /// Assigns through the property setters rather than the store directly, so every reset
        /// value is persisted with SetSettingValue; the work is synchronous, so an already
        /// completed task is returned.
        /// </summary>
        public override Task ResetAsync()
        {
            // Passes the same fallback as the getter, keeping reset and first read consistent for
            // this key.
            DefaultAttachmentUsageType = AppSettingsProvider.GetSettingDefaultValue<IndmAttachmentUsageType>("DefaultAttachmentUsageType", _Default_AttachmentUsageType);
            UploadAttachmentsBy = AppSettingsProvider.GetSettingDefaultValue<SyncByConnectionType>("UploadAttachmentsBy", SyncByConnectionType.ViaWifiOrDesktop);
            DownloadAttachmentsBy = AppSettingsProvider.GetSettingDefaultValue<SyncByConnectionType>("DownloadAttachmentsBy", SyncByConnectionType.ViaWifiOrDesktop);
            DeleteMediaFromLibrary = AppSettingsProvider.GetSettingDefaultValue<bool>("DeleteMediaFromLibrary", false);
            return Task.CompletedTask;
        }
    }
}
