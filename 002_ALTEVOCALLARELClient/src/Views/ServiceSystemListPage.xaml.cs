/*
 * Xamarin.Forms page whose XAML layout holds SystemListContentView; when Prism destroys the page,
 * teardown is forwarded to that view.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ServiceSystemListPage : ContentPage, IDestructible
    {
        public ServiceSystemListPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            // Prism calls Destroy on the page, so the child view's cleanup runs only through this
            // call.
            SystemListContentView.Destroy();
        }
    }
}
