/*
 * Code-behind for a XAML page that shows documents in a Syncfusion list view, where action-bar
 * taps select or clear all items and Destroy, run by Prism when the page is torn down, detaches
 * the list's data.
 */
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemAttachmentListPage : ContentPage, IDestructible
    {
        public SystemAttachmentListPage()
        {
            InitializeComponent();
        }

        void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // SelectAll applies only in multiple-selection mode, so a tap in single or
            // no-selection mode does nothing.
            if (DocumentListView.SelectionMode == SelectionMode.Multiple)
            {
                DocumentListView.SelectAll();
            }
        }

        void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Runs in any mode except None, so it also clears a single selection.
            if (DocumentListView.SelectionMode != SelectionMode.None)
            {
                DocumentListView.SelectedItems.Clear();
            }
        }

        public void Destroy()
        {
            // On iOS the list's items are cleared, its bindings nulled and the view removed from
            // the grid, and any exception is ignored so Destroy still returns; other platforms
            // only null the data and items sources.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (DocumentListView != null)
                    {
                        DocumentListView.DataSource.Items.Clear();
                        DocumentListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(DocumentListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                DocumentListView.DataSource = null;
                DocumentListView.ItemsSource = null;
            }
        }
    }
}
