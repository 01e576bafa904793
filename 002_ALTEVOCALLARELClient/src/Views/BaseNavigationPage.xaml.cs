/*
 * Navigation page for Prism that asks for the navigation stack to be cleared on navigation on
 * every platform except UWP; its Destroy cleanup hook does nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class BaseNavigationPage : NavigationPage, INavigationPageOptions, IDestructible
    {
        public BaseNavigationPage()
        {
            InitializeComponent();
        }

        public bool ClearNavigationStackOnNavigation => Device.RuntimePlatform != Device.UWP;

        public void Destroy()
        {
        }
    }
}
