using ALTEVO.DataModel.Dtos;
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
			// InitializeComponent must run here, or the compiled XAML, including the grouped list
			// and its header template selector, is never built.
			InitializeComponent();
		}
    }
}
