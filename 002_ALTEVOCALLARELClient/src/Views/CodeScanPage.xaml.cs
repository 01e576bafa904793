/*
 * Hosts a ZXing scanner view and returns one scanned code per appearance of the page. A scan
 * result or Cancel writes Code into the view model's ScanningParams and runs ReturnCodeCommand;
 * with no view model bound, the page pops itself instead. The _isScanning flag is set in
 * OnAppearing and cleared by the first accepted result or by OnDisappearing. That flag both blocks
 * repeat results and ends the line animation loop.
 */
using System;
using System.Linq;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class CodeScanPage : ContentPage
    {
        /// <summary>
        /// True from OnAppearing until the first handled scan result or OnDisappearing.
        /// </summary>
        private volatile bool _isScanning;
        private CodeScanPageViewModel _codePageVm;

        public CodeScanPage()
        {
            InitializeComponent();

            _InitScanner();
        }

        /// <summary>
        /// Formats are copied from the view model only if _codePageVm is already set when this
        /// runs; otherwise the options keep their defaults.
        /// </summary>
        private void _InitScanner()
        {
            var scannerOptions = new ZXing.Mobile.MobileBarcodeScanningOptions();

            if (_codePageVm?.ScanningParams?.PossibleFormats?.Any() == true)
                foreach (var format in _codePageVm.ScanningParams.PossibleFormats)
                    scannerOptions.PossibleFormats.Add(format);

            scannerOptions.AutoRotate = true;
            ScannerViewControl.Options = scannerOptions;

            ScannerViewControl.OnScanResult += OnScanResult;
            ScannerViewControl.PropertyChanged += ScannerViewControl_PropertyChanged;
        }

        private void ScannerViewControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the view model's HasTorch in step whenever the control reports a change.
            if (e.PropertyName == nameof(ScannerViewControl.HasTorch) && _codePageVm != null)
                _codePageVm.HasTorch = ScannerViewControl.HasTorch;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is CodeScanPageViewModel codePageVm)
            {
                _codePageVm = codePageVm;
                // Copied once here because the control may already have reported HasTorch before
                // this view model was attached.
                _codePageVm.HasTorch = ScannerViewControl.HasTorch;
            }
        }

        private void OnScanResult(ZXing.Result result)
        {
            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    // Several results can arrive before analysis stops. This check on the main
                    // thread lets only the first one through.
                    if (!_isScanning)
                        return;

                    _isScanning = false;
                    ScannerViewControl.IsAnalyzing = false;

                    if (_codePageVm != null)
                    {
                        _codePageVm.ScanningParams.Code = result.Text;
                        _codePageVm.ReturnCodeCommand.Execute();
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                });
        }

        private async void OnCancelClicked(object sender, EventArgs e)
        {
            if (_codePageVm != null)
            {
                // Cancel sends an empty string through the same ReturnCodeCommand path that a real
                // scan uses.
                _codePageVm.ScanningParams.Code = string.Empty;
                _codePageVm.ReturnCodeCommand.Execute();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        private void OnFlashClicked(object sender, EventArgs e)
        {
            ScannerViewControl.IsTorchOn = !IsTorchOn;
        }

        public ZXing.Mobile.MobileBarcodeScanningOptions ScanningOptions { get; set; }

        public bool IsScanning => ScannerViewControl.IsScanning;

        public bool IsTorchOn => ScannerViewControl.IsTorchOn;

        public void AutoFocus()
        {
            ScannerViewControl.AutoFocus();
        }

        /// <summary>
        /// Fades LineBox out and back in, taking 400 ms per step. The flag is checked only between
        /// full cycles, so one cycle may still finish after scanning stops.
        /// </summary>
        private async void AnimateLine()
        {
            while (_isScanning)
            {
                await LineBox.FadeTo(0, 400);
                await LineBox.FadeTo(1, 400);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag must be true before AnimateLine starts, or its loop exits at once.
            _isScanning = true;
            ScannerViewControl.IsAnalyzing = true;
            ScannerViewControl.IsScanning = true;
            AnimateLine();
        }

        protected override void OnDisappearing()
        {
            ScannerViewControl.IsAnalyzing = false;
            ScannerViewControl.IsScanning = false;
            _isScanning = false;
            base.OnDisappearing();
        }
    }
}
