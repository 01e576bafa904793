/*
 * Builds the app's master-detail main page; on iOS tablets, the master pane pops over the detail
 * view.
 */
using ALTEVO.CALLAREL.Client.Models;
namespace ALTEVO.CALLAREL.Client.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();

            // This runs after InitializeComponent, so it overrides any behavior the markup set;
            // other devices keep that setting.
            if (Device.RuntimePlatform == Device.iOS)
                if (Device.Idiom == TargetIdiom.Tablet)
                    this.MasterBehavior = MasterBehavior.Popover;
        }
    }
}
