/*
 * Handles the action bar's select-all and unselect-all taps on the activity list, and tears the
 * page down when it is destroyed. Teardown first calls Destroy on the view model, then releases
 * the list's data in a way that depends on the platform.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using System;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityListPage : ContentPage, IDestructible
    {
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Select-all applies only in multiple-selection mode, but the scroll position is
            // adjusted either way.
            if (ActivityListView.SelectionMode == SelectionMode.Multiple)
            { ActivityListView.SelectAll(); }
            AdjustListViewScrollPosition();
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // In SingleDeselect mode the selection is left as it is.
            if (ActivityListView.SelectionMode != SelectionMode.SingleDeselect)
            { ActivityListView.SelectedItems.Clear(); }
            AdjustListViewScrollPosition();
        }

        /// <summary>
        /// Funzione eseguita quando la pagina viene distrutta.
        /// </summary>
        public void Destroy()
        {
            ((Client.ViewModels.ActivityListViewModel)BindingContext).Destroy();
            // On iOS the list is emptied, unbound and removed from the grid, and any exception is
            // swallowed; other platforms only clear the list's sources.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (ActivityListView != null)
                    {
                        // The items are cleared while the data source still holds them, before
                        // ItemsSource is set to null.
                        ActivityListView.DataSource.Items.Clear();
                        ActivityListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    // Removing the list from mainGrid detaches it from the page's visual tree.
                    mainGrid.Children.Remove(ActivityListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Both the data source and the items source are set to null.
                ActivityListView.DataSource = null;
                ActivityListView.ItemsSource = null;

            }
        }
    }
}
