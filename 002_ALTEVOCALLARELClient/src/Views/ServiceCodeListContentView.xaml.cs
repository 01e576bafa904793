/*
 * A Xamarin.Forms view that hosts a Syncfusion list of service codes, handles select-all and
 * unselect-all taps from an action bar, and releases the list when Prism destroys the view. On
 * iOS, Destroy empties the data source, unbinds the list and removes it from mainGrid, ignoring
 * any exception; on other platforms it only clears DataSource and ItemsSource.
 */
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceCodeListContentView : ContentView, IDestructible
    {
        public ServiceCodeListContentView()
        {
            InitializeComponent();
        }

        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Select-all applies only in Multiple mode; in Single or None mode a tap does nothing.
            if (ServiceCodeListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                ServiceCodeListView.SelectAll();
            }
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            if (ServiceCodeListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
            {
                // Clearing the selected-items collection in place deselects everything in both
                // Single and Multiple mode.
                var items = (System.Collections.ObjectModel.ObservableCollection<object>)ServiceCodeListView.SelectedItems;
                items.Clear();
            }
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (ServiceCodeListView != null)
                    {
                        ServiceCodeListView.DataSource.Items.Clear(); //<-- HUGE leaks without this 
                        ServiceCodeListView.ItemsSource = null;
                    }
                    // Clearing BindingContext detaches the view from its view model before the
                    // list leaves the visual tree.
                    BindingContext = null;
                    mainGrid.Children.Remove(ServiceCodeListView);
                }
                catch { }
            }
            else
            {
                ServiceCodeListView.DataSource = null;
                ServiceCodeListView.ItemsSource = null;
            }
        }

    }
}
