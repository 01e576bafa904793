// Stand-in for the ZXing.Net.Mobile scanner: this device has no camera feed, so the code "seen"
// is input: CALLAREL_SCAN_CODE is read when scanning starts, and the host can hand over a typed
// code with RaiseScanResult. Either reaches OnScanResult while the view is scanning and analyzing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool? AutoRotate { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public const string Variable = "CALLAREL_SCAN_CODE";

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, propertyChanged: (b, o, n) => ((ZXingScannerView)b).OnScanningChanged());

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty HasTorchProperty =
            BindableProperty.Create(nameof(HasTorch), typeof(bool), typeof(ZXingScannerView), false);

        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }

        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }

        public bool IsTorchOn { get => (bool)GetValue(IsTorchOnProperty); set => SetValue(IsTorchOnProperty, value); }

        /// <summary>
        /// This device has no torch.
        /// </summary>
        public bool HasTorch => (bool)GetValue(HasTorchProperty);

        public void AutoFocus()
        {
        }

        /// <summary>
        /// The code in front of the camera; ignored unless the view is scanning and analyzing.
        /// </summary>
        public void RaiseScanResult(Result result)
        {
            if (IsScanning && IsAnalyzing)
            {
                OnScanResult?.Invoke(result);
            }
        }

        private void OnScanningChanged()
        {
            var code = Environment.GetEnvironmentVariable(Variable);
            if (!IsScanning || string.IsNullOrEmpty(code))
            {
                return;
            }

            Console.WriteLine($"[Scanner] sees {code}");
            var format = Options?.PossibleFormats?.Count > 0 ? Options.PossibleFormats[0] : BarcodeFormat.QR_CODE;
            Task.Run(() => RaiseScanResult(new Result(code, null, null, format)));
        }
    }
}
