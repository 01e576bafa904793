using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServiceRequestListPage : ContentPage, IDestructible
    {
        public ServiceRequestListPage()
        {
           
            InitializeComponent();
        }
        void ListActionBar_SelectAllTapped(object sender, System.EventArgs e)
        {
            // Select all runs only in Multiple mode, because the other modes cannot hold every
            // item at once.
            if (ServiceRequestListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                ServiceRequestListView.SelectAll();
            }
        }
        void ListActionBar_UnselectAllTapped(object sender, System.EventArgs e)
        {
            // Clearing is skipped when selection is turned off, since no item can be selected
            // then.
            if (ServiceRequestListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
            {
                ServiceRequestListView.SelectedItems.Clear();
            }
        }
        /// <summary>
        /// Prism calls this when the page leaves the navigation stack; the list data and bindings
        /// are released here.
        /// </summary>
        public void Destroy()
        {
        
            if (Device.RuntimePlatform == "iOS")
            {
                // Any exception during the iOS teardown is caught and ignored, so Destroy still
                // returns.
                try
                {
                    if (this.ServiceRequestListView != null)
                    {
                        ServiceRequestListView.DataSource.Items.Clear();
                        ServiceRequestListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    this.mainGrid.Children.Remove(this.ServiceRequestListView);
                }
                catch
                {

                }
            }
            else
            {
                // On other platforms only the list sources are detached; the page's BindingContext
                // stays set.
                ServiceRequestListView.DataSource = null;
                ServiceRequestListView.ItemsSource = null;
            }
           
        }
    }
}
