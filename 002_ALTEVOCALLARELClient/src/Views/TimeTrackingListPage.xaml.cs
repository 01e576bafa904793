/*
 * Detaches the page's time-tracking list from its data when Prism destroys the page. On iOS it
 * empties the list's items, unbinds the page and removes the list from mainGrid, ignoring any
 * exception; other platforms only null the list's DataSource and ItemsSource.
 */
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeTrackingListPage : ContentPage, IDestructible
    {
        public TimeTrackingListPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (TimeTrackingListView != null)
                    {
                        // The data source's items are emptied before ItemsSource is cleared, and
                        // any exception from these steps is caught and ignored.
                        TimeTrackingListView.DataSource.Items.Clear();
                        TimeTrackingListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(TimeTrackingListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Here the page's BindingContext and the grid's children stay as they are.
                TimeTrackingListView.DataSource = null;
                TimeTrackingListView.ItemsSource = null;
            }
        }
    }
}
