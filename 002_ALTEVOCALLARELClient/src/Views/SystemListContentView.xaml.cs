/*
 * Holds a list view loaded from XAML and releases it when Prism calls Destroy through
 * IDestructible. On iOS it empties and unbinds the list, clears the binding context and removes
 * the list from the grid, ignoring any exception. On other platforms it only detaches the data
 * source and the items source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemListContentView : ContentView, IDestructible
    {
        public SystemListContentView()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (this.SystemListView != null)
                    {
                        // The data source's items are cleared while it is still attached, before
                        // the items source is unset.
                        this.SystemListView.DataSource.Items.Clear();
                        this.SystemListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    this.mainGrid.Children.Remove(this.SystemListView);
                }
                catch
                {
                }
            }
            else
            {
                // Unlike the iOS branch, nothing here checks for null or catches errors, and the
                // binding context and grid are left as they are.
                this.SystemListView.DataSource = null;
                this.SystemListView.ItemsSource = null;
            }
        }
    }
}
