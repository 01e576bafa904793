/*
 * Code-behind for a page with a list view that Prism calls Destroy on at teardown, which detaches
 * the list's data, more thoroughly on iOS.
 */
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProtocolTemplateListPage : ContentPage, Prism.Navigation.IDestructible
    {
        public ProtocolTemplateListPage()
        {
            InitializeComponent();
        }
        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the list's items are cleared, its binding context dropped and it is
                // removed from mainGrid; any exception is caught and ignored, so remaining steps
                // are skipped but Destroy still returns.
                try
                {
                    if (ProtocolTemplateListView != null)
                    {
                        ProtocolTemplateListView.DataSource.Items.Clear();
                        ProtocolTemplateListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(ProtocolTemplateListView);
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                // Other platforms only null both data references, with no null check or exception
                // handling.
                ProtocolTemplateListView.DataSource = null;
                ProtocolTemplateListView.ItemsSource = null;
            }
        }
    }
}
