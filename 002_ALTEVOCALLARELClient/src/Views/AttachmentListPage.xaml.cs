/*
 * Code-behind for an attachment list page: action bar taps select or clear items in the list view,
 * and Destroy, which Prism calls on teardown, releases the list's data.
 */
#nullable disable

using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class AttachmentListPage : ContentPage, IDestructible
    {
        public AttachmentListPage()
        {
            InitializeComponent();
        }

        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Select-all only runs in Multiple mode; in any other mode the tap is ignored.
            if (AttachmentListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                AttachmentListView.SelectAll();
            }
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing works in every mode but None, so a single selection can be cleared too.
            if (AttachmentListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
            {
                AttachmentListView.SelectedItems.Clear();
            }
        }

        public void Destroy()
        {
            // On iOS the list is also removed from mainGrid and the binding context dropped, with
            // exceptions swallowed; other platforms only null the sources.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (AttachmentListView != null)
                    {
                        AttachmentListView.DataSource.Items.Clear();
                        AttachmentListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(AttachmentListView);
                }
                catch (Exception)
                {

                }
            }
            else
            {
                AttachmentListView.DataSource = null;
                AttachmentListView.ItemsSource = null;
            }
        }
    }
}
