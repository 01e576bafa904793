/*
 * Hosts a signature pad and, while the page is visible on non-tablet devices, keeps the screen in
 * landscape through the injected orientation service. When the user finishes, the drawing is
 * exported as a PNG stream and passed to the bound view model's save command.
 */
using ALTEVO.CALLAREL.Client.Behaviors;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.ViewModels;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignaturePadPage : ContentPage
    {
        private readonly IOrientationService _orientaionService;
        public SignaturePadPage(IOrientationService orientaionService)
        {
            Ensure.NotNull(orientaionService, null);
            _orientaionService = orientaionService;
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the BindingContext is a SignaturePadViewModel.
        /// </summary>
        private async void SignatureDoneClicked(object sender, System.EventArgs e)
        {
            var viewModel = BindingContext as SignaturePadViewModel;
            if (viewModel != null)
            {
                // The PNG is built with the view model's construction settings and awaited before
                // the command runs.
                viewModel.SaveImageCommand.Execute(await signaturePadView.GetImageStreamAsync(SignatureImageFormat.Png, viewModel.ImageConstructionSettings));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.Idiom != TargetIdiom.Tablet)
            {
                _orientaionService.LockOrientation(DeviceOrientations.Landscape);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Uses the same idiom test as OnAppearing, so only a lock taken there is released.
            if (Device.Idiom != TargetIdiom.Tablet)
            {
                _orientaionService.UnlockOrientation();
            }
        }
    }
}
