/*
 * Lets the user draw a new sketch or edit an existing image, and hands the result back to the
 * calling page. InitializeAsync reads the input parameters: a missing image path means a new
 * sketch, otherwise the file at that path becomes the displayed source. It then attaches the
 * file-name rules. The view runs ValidateFileNameCommand to refresh IsValid, which in turn enables
 * DummySaveImageCommand. SaveImageCommand receives the rendered image as a stream and writes a new
 * temp file, overwrites the existing one or writes nothing, then navigates back with an
 * ImageEditorResult only when something was written.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using FFImageLoading;
using FFImageLoading.Forms;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using FileAccess = PCLExt.FileStorage.FileAccess;
using MediaNameOptions = ALTEVO.CALLAREL.Client.Interfaces.MediaNameOptions;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ImageEditorViewModel : BaseViewModel
    {
        private ValidatableObject<string> _imageName = new ValidatableObject<string>();
        /// <summary>
        /// Taken from the input parameters and read by UpdateFileName, which depends on it having
        /// been set there.
        /// </summary>
        private MediaNameOptions _imageNameOptions;
        private string _imagePath;
        private bool _isImageChanged;
        private ImageSource _sourceImage;

        private bool _isValid;
        private DelegateCommand _validateFileNameCommand;
        private DelegateCommand _dummySaveImageCommand;
        private DelegateCommand<Stream> _saveImageCommand;
        private DelegateCommand _exitCommand;

        public ImageEditorViewModel(BaseServices baseServices) : base(baseServices)
        {

        }

        public ValidatableObject<string> ImageName
        {
            get { return _imageName; }
            set { SetProperty(ref _imageName, value); }
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set { SetProperty(ref _imagePath, value); }
        }

        public bool IsImageChanged
        {
            get { return _isImageChanged; }
            set { SetProperty(ref _isImageChanged, value); }
        }

        public ImageSource SourceImage
        {
            get { return _sourceImage; }
            set { SetProperty(ref _sourceImage, value);}
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }

        public DelegateCommand ValidateFileNameCommand =>
            _validateFileNameCommand ?? (_validateFileNameCommand = new DelegateCommand(_Validate));

        /// <summary>
        /// Its action is empty; the command exists for its enabled state, which ObservesCanExecute
        /// re-evaluates whenever IsValid raises a change notification.
        /// </summary>
        public DelegateCommand DummySaveImageCommand =>
                _dummySaveImageCommand ?? (_dummySaveImageCommand = new DelegateCommand(() => { }).ObservesCanExecute(() => IsValid));

        public DelegateCommand<Stream> SaveImageCommand =>
            _saveImageCommand ?? (_saveImageCommand = new DelegateCommand<Stream>(async a=> await _SaveImageCommandExecute(a)));

        public DelegateCommand ExitCommand =>
            _exitCommand ?? (_exitCommand = new DelegateCommand(async () => await _ExitCommandExecute()));

        private async Task _ExitCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ImageEditorViewModel)} - Exit editor", null, LogLevel.Information);

            bool goBack = false;
            // An unchanged image leaves without asking; a changed one leaves only if the warning
            // dialog returns true.
            if (IsImageChanged)
            {
                goBack = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_ImagaHasChanges"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));
            }
            else
            {
                goBack = true;
            }

            if (goBack)
            {
                SourceImage = null;  // if we don't set to null the transcoding fails (why?)
                await NavigationService.NavigateBackAsync();
            }
        }

        private async Task _SaveImageCommandExecute(Stream sketchStream)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ImageEditorViewModel)} - Save", null, LogLevel.Information);

            // No path means a new sketch, so the image goes into a new temp file instead of
            // overwriting anything.
            if (ImagePath.IsNullOrEmpty())
            {
                // The sketch is stored as PNG on UWP and as JPG elsewhere, and the display name
                // takes that extension in place of its own. For example, a cleaned name Plan.jpg
                // on UWP becomes Plan plus the PNG extension.
                string ext = (Device.RuntimePlatform == "UWP") ? AppConstants.FileExtensionPng : AppConstants.FileExtensionJpg;
                string sketchFileName = Path.GetFileNameWithoutExtension(ImageName.Value.ToCleanFileName()) + ext;

                // A fresh GUID gives each save its own temp file name, so earlier sketches from
                // this editor are not overwritten.
                string tmpFileName = System.Guid.NewGuid().ToString() + ext;
                try
                {
                    IFile tmpImgFile = await new TempRootFolder().CreateFileAsync(tmpFileName, CreationCollisionOption.ReplaceExisting);
                    using (Stream st = await tmpImgFile.OpenAsync(FileAccess.ReadAndWrite))
                    {
                        // Rewound because the stream may arrive positioned at its end, and copying
                        // from there would write nothing.
                        sketchStream.Seek(0, SeekOrigin.Begin);
                        sketchStream.CopyTo(st);
                    }

                    // Path and FileName point to the GUID-named temp file, while ImageName carries
                    // the display name the user chose.
                    ImageEditorResult sketchEditorResult = new ImageEditorResult()
                    {
                        Path = tmpImgFile?.Path,
                        FileName = tmpFileName,
                        ImageName = sketchFileName
                    };
                    await NavigationService.NavigateBackAsync<ImageEditorResult>(sketchEditorResult, animated: true);
                }
                catch (Exception e)
                {
                    // On failure the error is shown and the editor stays open, so saving can be
                    // tried again.
                    await ShowExceptionAsync(e, Localizer.GetText("Err_SaveSketchFailed"));
                }
            }
            else if (IsImageChanged)
            {
                // An existing image is rewritten only when it has changed, and the result keeps
                // the original path.
                try
                {
                    // Overwrites the original file; the stream is copied from the start and the
                    // file is then cut to the new length, so no old tail bytes remain.
                    IFile imageFile = new FileFromPath(ImagePath);
                    using (Stream st = await imageFile.OpenAsync(FileAccess.ReadAndWrite))
                    {
                        sketchStream.Seek(0, SeekOrigin.Begin);
                        sketchStream.CopyTo(st);
                        st.SetLength(st.Position);
                    }

                    ImageEditorResult sketchEditorResult = new ImageEditorResult()
                    {
                        Path = imageFile?.Path,
                        FileName = Path.GetFileName(imageFile.Path),
                        ImageName = ImageName.Value
                    };
                    await NavigationService.NavigateBackAsync<ImageEditorResult>(sketchEditorResult, animated: true);
                }
                catch (Exception e)
                {
                    await ShowExceptionAsync(e, Localizer.GetText("Err_SaveSketchFailed"));
                }
            }
            else
            {
                // An existing, unchanged image goes back without a result, leaving the file
                // untouched.
                await NavigationService.NavigateBackAsync();
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Get ImageEditorInputParams and set control properties / validations accordingly
            ImageEditorInputParams imgParams = NavigationService.GetParameterValue<ImageEditorInputParams>(parameters);
            // Without parameters ImagePath stays empty, which puts the editor into new-sketch
            // mode.
            if(imgParams != null)
            {
                ImagePath = imgParams.ImagePath;
                ImageName.Value = imgParams.ImageName;
                _imageNameOptions = imgParams.MediaNameOptions;
            }

            if (ImagePath.IsNullOrEmpty())
            {
                // Only UWP gets a plain embedded sketch image as its background; on other
                // platforms SourceImage stays null for a new sketch.
                if(Device.RuntimePlatform == "UWP")
                {
                    SourceImage = new EmbeddedResourceImageSource(Images.PlainSketchImg);
                }
            }
            else
            {
                IFile imgFile = new FileFromPath(ImagePath);
                // The factory opens the file for reading each time the image source asks for a
                // stream.
                SourceImage = ImageSource.FromStream(() => imgFile.Open(FileAccess.Read));
            }

            _AddValidations();
        }

        private void _AddValidations()
        {
            // Validate on ImageName checks both rules, so IsValid becomes true only for a name
            // that is non-empty and free of invalid file-name characters.
            ImageName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_FileNameEmpty") });
            ImageName.Validations.Add(new IsValidFileNameRule { ValidationMessage = Localizer.GetText("Vld_FileNameInvalidChars") });
        }

        void _Validate()
        {
            IsValid = ImageName.Validate();
        }

        public override void Destroy()
        {
            // The cached commands are dropped; reading a getter afterwards would create a new
            // command.
            _saveImageCommand = null;
            _exitCommand = null;
            _dummySaveImageCommand = null;
            _validateFileNameCommand = null;

            base.Destroy();
        }

        // Called by code of View after ImageName / SaveAs values are successfully transmitted back from the GetPath View.
        public void UpdateFileName()
        {
            // The display file name from the name options is cleaned and revalidated, so IsValid
            // and the save command's enabled state follow the new name at once.
            ImageName.Value = _imageNameOptions.DisplayFileName.ToCleanFileName();
            _Validate();
        }
    }
}
