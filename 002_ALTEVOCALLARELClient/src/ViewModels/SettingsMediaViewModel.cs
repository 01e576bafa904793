/*
 * Backs the media settings page: file-name prefixes for photos, videos, audio and documents,
 * camera and library toggles, video quality, photo compression and size percentages, and a test
 * photo that reports its file size. The constructor loads current values through _Init,
 * InitializeAsync attaches the file-name rules, and the prefixes are saved only when the page is
 * left and only if they pass those rules. The other settings are written through as soon as they
 * change, via SetProperty callbacks.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfRangeSlider.XForms;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsMediaViewModel : BaseSettingsViewModel
    {
        #region Private fields

        private readonly IMediaServiceSettings _mediaSettings;
        private readonly IMediaService _mediaService;

        /// <summary>
        /// Each prefix wraps its text with a list of validation rules; the rules are added in
        /// _AddValidations, not here.
        /// </summary>
        private ValidatableObject<string> _photoFileNamePrefix = new ValidatableObject<string>();
        private ValidatableObject<string> _videoFileNamePrefix = new ValidatableObject<string>();
        private ValidatableObject<string> _audioFileNamePrefix = new ValidatableObject<string>();
        private ValidatableObject<string> _documentFileNamePrefix = new ValidatableObject<string>();

        private bool _reopenCameraWhenPhotoTaken;
        private bool _copyMediaToLibrary;
        private VideoQualityType _videoCustomQuality;
        private double _photoCompressionQualityPercent;
        private double _photoSizePercent;
        /// <summary>
        /// End labels for the percentage sliders, filled in _Init with Min at 0 and Max at 100.
        /// </summary>
        private ObservableCollection<Items> _rangeLabels;

        #endregion Private fields

        #region Commands

        private DelegateCommand _validatePrefixCommand;
        private DelegateCommand _takeTestPhotoCommand;

        #endregion Commands

        #region Constructors

        public SettingsMediaViewModel(BaseServices baseServices, IMediaService mediaService, IMediaServiceSettings mediaSettings) : base(baseServices, mediaSettings)
        {
            _mediaSettings = mediaSettings ?? throw new ArgumentNullException(nameof(mediaSettings));
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            // _Init runs before InitializeAsync adds the rules, so loaded prefixes are not
            // validated at construction.
            _Init();
        }

        #endregion Constructors

        #region Properties

        public ValidatableObject<string> PhotoFileNamePrefix
        {
            get => _photoFileNamePrefix;
            set => SetProperty(ref _photoFileNamePrefix, value);
        }
        public ValidatableObject<string> VideoFileNamePrefix
        {
            get => _videoFileNamePrefix;
            set => SetProperty(ref _videoFileNamePrefix, value);
        }

        public ValidatableObject<string> AudioFileNamePrefix
        {
            get => _audioFileNamePrefix;
            set => SetProperty(ref _audioFileNamePrefix, value);
        }

        public ValidatableObject<string> DocumentFileNamePrefix
        {
            get => _documentFileNamePrefix;
            set => SetProperty(ref _documentFileNamePrefix, value);
        }

        public bool ReopenCameraWhenPhotoTaken
        {
            get => _reopenCameraWhenPhotoTaken;
            set => SetProperty(ref _reopenCameraWhenPhotoTaken, value,
                () => _mediaSettings.ReopenCameraWhenPhotoTaken = value);
        }

        /// <summary>
        /// The getter reads the settings; _copyMediaToLibrary only feeds SetProperty change
        /// detection and is brought in line by the assignment in _Init.
        /// </summary>
        public bool CopyMediaToLibrary
        {
            get => _mediaSettings.CopyMediaToLibrary;
            set => SetProperty(ref _copyMediaToLibrary, value,
                () => _mediaSettings.CopyMediaToLibrary = value);
        }

        public VideoQualityType VideoCustomQuality
        {
            get => _mediaSettings.VideoCustomQuality;
            set => SetProperty(ref _videoCustomQuality, value,
                () => _mediaSettings.VideoCustomQuality = value);
        }

        /// <summary>
        /// The field starts at 0 and is not loaded in _Init, so SetProperty compares against the
        /// last value set here, not the stored setting. Convert.ToInt32 rounds ties to even: 72.5
        /// is saved as 72, 73.5 as 74.
        /// </summary>
        public double PhotoCompressionQualityPercent
        {
            get => _mediaSettings.PhotoCompressionQualityPercent;
            set => SetProperty(ref _photoCompressionQualityPercent, value,
                () => _mediaSettings.PhotoCompressionQualityPercent = Convert.ToInt32(value));
        }
        public double PhotoSizePercent
        {
            get => _mediaSettings.PhotoSizePercent;
            set => SetProperty(ref _photoSizePercent, value,
                () => _mediaSettings.PhotoSizePercent = Convert.ToInt32(value));
        }

        public ObservableCollection<Items> RangeLabels
        {
            get => _rangeLabels;
            set => SetProperty(ref _rangeLabels, value);
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Runs every prefix's rules on demand; nothing is saved by this command.
        /// </summary>
        public DelegateCommand ValidatePrefixCommand =>
            _validatePrefixCommand ?? (_validatePrefixCommand = new DelegateCommand(() => _Validate()));

        public DelegateCommand TakeTestPhotoCommand =>
            _takeTestPhotoCommand ?? (_takeTestPhotoCommand = new DelegateCommand(async () => await _TakeTestPhotoCommandExecute()));

        /// <summary>
        /// Takes a photo with fixed sample name options; a failed result is shown and stops the
        /// flow, and a null photo ends it silently.
        /// </summary>
        private async Task _TakeTestPhotoCommandExecute()
        {
            var photoResult = await _mediaService.TakePhotoAsync(
                // sample values for test photo
                new MediaNameOptions { DisplayFileName = "test.png", Counter = 1 });

            if (photoResult.IsFailed)
            {
                await ShowResultAsync(photoResult);
                return;
            }

            var photo = photoResult.Value;
            if (photo == null)
            {
                return;
            }

            // Formats the byte length for display, shows it in a dialog whose button texts are
            // null, then opens the stored file.
            var size = photo.Length.ToPrettyFileSize();

            await ShowDialogAsync(
                "",
                Localizer.GetText("Lbl_TestPhotoSizeResult", size),
                null,
                null);

            await _mediaService.OpenTempFileAsync(photo.AppStoragePath);
        }

        #endregion Commands

        #region Override/Event Functions

        public override Task InitializeAsync(INavigationParameters parameters)
        {
            _AddValidations();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each prefix is written back only if it passes its rules; an invalid prefix leaves the
        /// stored setting as it was.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            _UpdatePhotoPrefix();
            _UpdateVideoPrefix();
            _UpdateAudioPrefix();
            _UpdateDocumentPrefix();
        }

        #endregion Override/Event Functions

        #region Private functions

        /// <summary>
        /// Prefixes are set on Value directly and the camera flag on its field, so none of them
        /// write back; CopyMediaToLibrary and VideoCustomQuality go through their setters, whose
        /// callbacks write the loaded value back only when it differs from the field default.
        /// </summary>
        private void _Init()
        {
            _photoFileNamePrefix.Value = _mediaSettings.PhotoFileNamePrefix;
            _videoFileNamePrefix.Value = _mediaSettings.VideoFileNamePrefix;
            _audioFileNamePrefix.Value = _mediaSettings.AudioFileNamePrefix;
            _documentFileNamePrefix.Value = _mediaSettings.DocumentFileNamePrefix;
            _reopenCameraWhenPhotoTaken = _mediaSettings.ReopenCameraWhenPhotoTaken;
            CopyMediaToLibrary = _mediaSettings.CopyMediaToLibrary;
            VideoCustomQuality = _mediaSettings.VideoCustomQuality;
            RangeLabels = new ObservableCollection<Items>()
            {
                new Items(){Label ="Min",Value = 0.0},
                new Items(){Label ="Max",Value = 100.0},
            };
        }

        /// <summary>
        /// Writes the photo prefix to the settings only when it passes validation; the other three
        /// _Update methods follow the same pattern.
        /// </summary>
        private void _UpdatePhotoPrefix()
        {
            if (_photoFileNamePrefix.Validate())
            {
                _mediaSettings.PhotoFileNamePrefix = _photoFileNamePrefix.Value;
            }
        }
        private void _UpdateVideoPrefix()
        {
            if (_videoFileNamePrefix.Validate())
            {
                _mediaSettings.VideoFileNamePrefix = _videoFileNamePrefix.Value;
            }
        }

        private void _UpdateAudioPrefix()
        {
            if (_audioFileNamePrefix.Validate())
            {
                _mediaSettings.AudioFileNamePrefix = _audioFileNamePrefix.Value;
            }
        }

        private void _UpdateDocumentPrefix()
        {
            if (_documentFileNamePrefix.Validate())
            {
                _mediaSettings.DocumentFileNamePrefix = _documentFileNamePrefix.Value;
            }
        }

        /// <summary>
        /// Gives every prefix the file-name rule with the same localized message; called from
        /// InitializeAsync.
        /// </summary>
        private void _AddValidations()
        {
            _photoFileNamePrefix.Validations.Add(new IsValidFileNameRule { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
            _videoFileNamePrefix.Validations.Add(new IsValidFileNameRule { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
            _audioFileNamePrefix.Validations.Add(new IsValidFileNameRule { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
            _documentFileNamePrefix.Validations.Add(new IsValidFileNameRule { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
        }

        /// <summary>
        /// Return values are ignored here, unlike in the _Update methods, where they decide whether
        /// a prefix is saved.
        /// </summary>
        private void _Validate()
        {
            _photoFileNamePrefix.Validate();
            _videoFileNamePrefix.Validate();
            _audioFileNamePrefix.Validate();
            _documentFileNamePrefix.Validate();
        }

        #endregion Private functions
    }
}
