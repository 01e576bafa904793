/*
 * Routes back presses on this XAML page to the VacationEditViewModel command, sets app-wide
 * Android pause and resume behaviour when built, and destroys both date pickers when the page
 * disappears.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms.Xaml;
using XF = Xamarin.Forms.PlatformConfiguration;
using XFAppCompat = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.AppCompat;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VacationEditPage : BaseBackNavigationPage
    {
		public VacationEditPage ()
		{
			InitializeComponent ();
            // This applies to the whole application: pausing and resuming no longer raise
            // disappearing or appearing events, and the keyboard stays open on resume.
            XFAppCompat.Application.ShouldPreserveKeyboardOnResume(XFAppCompat.Application.SendAppearingEventOnResume(XFAppCompat.Application.SendDisappearingEventOnPause(Xamarin.Forms.Application.Current.On<XF.Android>(), false), false), true);
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is VacationEditViewModel vm && NeedOverrideSoftBackButton && vm.GoBackCommand.CanExecute())
            {
                vm.GoBackCommand.Execute();
            }

            // Returning true always blocks the default back navigation, even when the command did
            // not run.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.StartDatePicker?.Destroy();
            this.EndDatePicker?.Destroy();
        }
    }
}
