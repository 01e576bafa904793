/*
 * Exposes attachment sync and media settings for binding, reading every property straight from the
 * injected attachment settings store and writing changes back to it. Each setter passes a private
 * backing field to SetProperty, so change detection compares against that field while the getter
 * always reports the store. The constructor runs _InitProperties after the store is assigned, so
 * the fields start equal to the stored values.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsAttachmentViewModel : BaseSettingsViewModel
    {
        #region Fields

        /// <summary>
        /// These backing fields are only SetProperty's comparison state; the bound values always
        /// come from AttachmentSettings.
        /// </summary>
        private bool _deleteMediaFromLibrary;
        private SyncByConnectionType _uploadAttachmentsBy;
        private SyncByConnectionType _downloadAttachmentsBy;
        private IndmAttachmentUsageType _defaultAttachmentUsageType;

        #endregion

        #region Services

        /// <summary>
        /// Gets the AttachmentSettings service.
        /// </summary>
        private IAttachmentSettings AttachmentSettings { get; }

        #endregion

        #region Ctors

        public SettingsAttachmentViewModel(BaseServices baseServices, IAttachmentSettings attachmentSettings) : base(baseServices, baseServices.BasicAppSettings)
        {
            // This must be assigned before _InitProperties, which reads the store through every
            // property.
            AttachmentSettings = Ensure.NotNull(attachmentSettings);
            _InitProperties();
        }

        #endregion 

        #region Properties

        public bool DeleteMediaFromLibrary
        {
            get { return AttachmentSettings.DeleteMediaFromLibrary; }
            // The callback writes to the store only when SetProperty treats the value as a change
            // from _deleteMediaFromLibrary, not from the stored value.
            set { SetProperty(ref _deleteMediaFromLibrary, value, () => { AttachmentSettings.DeleteMediaFromLibrary = value; }); }
        }

        public SyncByConnectionType UploadAttachmentsBy
        {
            get { return AttachmentSettings.UploadAttachmentsBy; }
            set { SetProperty(ref _uploadAttachmentsBy, value, () => { AttachmentSettings.UploadAttachmentsBy = value; }); }
        }

        public SyncByConnectionType DownloadAttachmentsBy
        {
            get { return AttachmentSettings.DownloadAttachmentsBy; }
            set { SetProperty(ref _downloadAttachmentsBy, value, () => { AttachmentSettings.DownloadAttachmentsBy = value; }); }
        }

        public IndmAttachmentUsageType DefaultAttachmentUsageType
        {
            get { return AttachmentSettings.DefaultAttachmentUsageType; }
            set { SetProperty(ref _defaultAttachmentUsageType, value, () => { AttachmentSettings.DefaultAttachmentUsageType = value; }); }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Seeds each backing field through its setter. For example, if the store holds true and
        /// the field starts false, the assignment counts as a change and writes true back. Without
        /// this step, a later set to false would match the field, be ignored, and leave true in the
        /// store.
        /// </summary>
        private void _InitProperties()
        {
            DeleteMediaFromLibrary = AttachmentSettings.DeleteMediaFromLibrary;
            UploadAttachmentsBy = AttachmentSettings.UploadAttachmentsBy;
            DownloadAttachmentsBy = AttachmentSettings.DownloadAttachmentsBy;
            DefaultAttachmentUsageType = AttachmentSettings.DefaultAttachmentUsageType;
        }

        #endregion
    }
}
