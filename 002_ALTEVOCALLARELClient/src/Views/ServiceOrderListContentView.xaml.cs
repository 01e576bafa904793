/*
 * Hosts the XAML-defined service order list and implements Prism's IDestructible so that Destroy
 * can release the list's data, with teardown that differs on iOS.
 */
namespace ALTEVO.CALLAREL.Client.Views
{
    using Prism.Navigation;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents the <see cref="ALTEVO.CALLAREL.Client.Views.ServiceOrderListContentView"/> class.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceOrderListContentView : ContentView, IDestructible
    {
        public ServiceOrderListContentView()
        {
            this.InitializeComponent();
        }

        public void Destroy()
        {
            // On iOS the list is emptied, the view's bindings are dropped and the list is taken
            // out of mainGrid, and any exception along the way is swallowed.
            if (Device.RuntimePlatform == "iOS")
            {
                try
                {
                    if (this.ServiceOrderListView != null)
                    {
                        this.ServiceOrderListView.DataSource.Items.Clear();
                        this.ServiceOrderListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    this.mainGrid.Children.Remove(this.ServiceOrderListView);
                }
                catch
                {
                }
            }
            else
            {
                // Other platforms leave the list in the grid and keep the binding context,
                // detaching only the data source and items source.
                this.ServiceOrderListView.DataSource = null;
                this.ServiceOrderListView.ItemsSource = null;
            }
        }
    }
}
