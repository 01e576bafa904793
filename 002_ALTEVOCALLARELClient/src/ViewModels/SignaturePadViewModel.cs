/*
 * Backs a signature capture page. InitializeAsync takes SignatureParams from the navigation
 * parameters and builds a caption containing the signer's name. SaveImageCommand reads a signature
 * image stream into SignatureParameters.SignatureImage and then navigates back with those
 * parameters, including when reading fails. The two vector commands copy points between
 * CurrentSignature and SavedSignature, holding a drawing in memory so it can be restored later.
 * Cancel navigates back without passing the parameters.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SignaturePadViewModel : BaseViewModel
    {
        #region Fields

        #region Signature

        /// <summary>
        /// Points of the current drawing; LoadVectorCommand overwrites it with the saved points.
        /// </summary>
        private IEnumerable<Point> _currentSignature;

        /// <summary>
        /// This is filled by ToArray, so it is a separate array that does not follow later changes
        /// to CurrentSignature's sequence.
        /// </summary>
        private Point[] _savedSignature;

        /// <summary>
        /// Public backing field for SignatureParameters; assigning it directly raises no property
        /// change.
        /// </summary>
        public SignatureParams _signatureParameters;

        private bool _isSignatureChanged;

        private string _captionText;

        #endregion Signature

        #region Commands

        private DelegateCommand _cancelCommand;
        private DelegateCommand _loadVectorCommand;
        private DelegateCommand _saveVectorCommand;
        private DelegateCommand<Stream> _saveImageCommand;

        #endregion Commands

        #endregion Fields

        #region Init

        public SignaturePadViewModel(BaseServices baseServices) :
            base(baseServices)
        {
        }
        #endregion Init

        #region Properties

        #region Signature

        public IEnumerable<Point> CurrentSignature
        {
            get
            {
                return this._currentSignature;
            }
            set
            {
                SetProperty(ref this._currentSignature, value);
            }
        }

        public Point[] SavedSignature
        {
            get
            {
                return this._savedSignature;
            }
            set
            {
                // The callback runs only when the value actually changes, so bindings to
                // HasSavedSignature refresh together with SavedSignature.
                SetProperty(ref this._savedSignature, value, () => RaisePropertyChanged(nameof(this.HasSavedSignature)));
            }
        }

        public bool HasSavedSignature
        {
            // A null array compares as false here, so both null and empty mean no saved signature.
            get { return this.SavedSignature?.Length > 0; }
        }

        public ImageConstructionSettings ImageConstructionSettings
        {
            get
            {
                // A new settings object is built on every read: blue strokes of width 1 on a white
                // background.
                return new ImageConstructionSettings
                {
                    StrokeColor = Color.Blue,
                    BackgroundColor = Color.White,
                    StrokeWidth = 1
                };
            }
        }

        public SignatureParams SignatureParameters
        {
            get
            {
                return this._signatureParameters;
            }
            set
            {
                SetProperty(ref this._signatureParameters, value);
            }
        }

        public bool IsSignatureChanged
        {
            get
            {
                return _isSignatureChanged;
            }
            set
            {
                SetProperty(ref _isSignatureChanged, value);
            }
        }

        #endregion Signature

        public string CaptionText
        {
            get
            {
                return this._captionText;
            }
            set
            {
                SetProperty(ref this._captionText, value);
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// The caller receives no SignatureParams on cancel, so no image is returned.
        /// </summary>
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"SignaturePadViewModel - Sign canceled");
            await NavigationService.NavigateBackAsync();
        }));

        public DelegateCommand LoadVectorCommand => _loadVectorCommand ?? (_loadVectorCommand = new DelegateCommand(() =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"SignaturePadViewModel - Signature vector load");
            this._LoadVectorCommandExecute();
        }));

        public DelegateCommand SaveVectorCommand => _saveVectorCommand ?? (_saveVectorCommand = new DelegateCommand(() =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"SignaturePadViewModel - Signature vector save");
            this._SaveVectorCommandExecute();
        }));

        public DelegateCommand<Stream> SaveImageCommand => _saveImageCommand ?? (_saveImageCommand = new DelegateCommand<Stream>(async (s) =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"SignaturePadViewModel - Signature image save");
            await _SaveImageCommandExecute(s);
        }));


        #endregion Commands

        #region Private methods

        private void _LoadVectorCommandExecute()
        {
            // The saved array is assigned by reference; if nothing was saved, CurrentSignature
            // becomes null.
            this.CurrentSignature = this.SavedSignature;
        }
        private void _SaveVectorCommandExecute()
        {
            // ToArray throws if CurrentSignature is null, for example before anything has been
            // drawn or loaded.
            this.SavedSignature = CurrentSignature.ToArray();
        }

        private async Task _SaveImageCommandExecute(Stream signatureStream)
        {
            Logger.LogActivity(AnalyticsName.Command, $"SignaturePadViewModel - Accept signature");

            try
            {
                // If InitializeAsync received no parameters, SignatureParameters is null here. The
                // assignment then throws, the error is shown, and navigation back still passes
                // null.
                this.SignatureParameters.SignatureImage = signatureStream.ToByteArray(true);
            }
            catch (Exception ex)
            {
                await this.ShowExceptionAsync(ex, Localizer.GetText("Err_ProtocolSigningFailed"));
            }
            finally
            {
                // Navigation back happens on success and on failure. After a failure,
                // SignatureImage keeps whatever value it had before.
                await this.NavigationService.NavigateBackAsync(this.SignatureParameters);
            }
        }

        #endregion Private methods

        #region Overrides

        public override Task InitializeAsync(INavigationParameters parameters)
        {
            // When no SignatureParams is found, both SignatureParameters and the caption stay
            // unset.
            SignatureParams signatureParams = NavigationService.GetParameterValue<SignatureParams>(parameters);

            if (signatureParams != null)
            {
                this.SignatureParameters = signatureParams;
                // The signer name is passed as the argument to the localized caption text.
                this.CaptionText = Localizer.GetText("Lbl_SignatureCaptionText", this.SignatureParameters.SignerName);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The cached load-vector, save-vector and save-image commands are dropped, so accessing
        /// those properties builds new instances; _cancelCommand is kept.
        /// </summary>
        public override void Destroy()
        {
            _loadVectorCommand = null;
            _saveVectorCommand = null;
            _saveImageCommand = null;

            base.Destroy();
        }

        #endregion Overrides
    }
}
