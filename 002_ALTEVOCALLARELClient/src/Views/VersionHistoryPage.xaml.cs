/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled ahead of time, and whose constructor
 * only loads that markup.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Mvvm;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.Localization;
namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionHistoryPage : ContentPage
    {
        public VersionHistoryPage()
        {
			// Builds the controls declared in the XAML, so named elements are unset until this
			// returns.
			InitializeComponent();
		}
    }
}
