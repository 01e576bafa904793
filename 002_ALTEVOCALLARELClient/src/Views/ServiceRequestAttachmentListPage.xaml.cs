/*
 * Code-behind for an attachment list page: action bar taps select or clear items in a Syncfusion
 * list view, and Prism's IDestructible teardown releases the list's data when the page is
 * destroyed, by a platform-specific path.
 */
using System;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Attachments;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestAttachmentListPage : ContentPage, Prism.Navigation.IDestructible
    {
        public ServiceRequestAttachmentListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Select-all acts only in Multiple selection mode; otherwise the tap does nothing.
        /// </summary>
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            if(ServiceRequestAttachmentListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                ServiceRequestAttachmentListView.SelectAll();
            }
        }
        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing is skipped only in SingleDeselect mode; every other mode clears the
            // selection.
            if (ServiceRequestAttachmentListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.SingleDeselect)
            {
                ServiceRequestAttachmentListView.SelectedItems.Clear();
            }
        }

        public void Destroy()
        {
            // On iOS the items, item source and binding context are cleared and the list is
            // removed from mainGrid, with any exception ignored.
            if (Device.RuntimePlatform == "iOS")
            {
                try
                {
                    if (ServiceRequestAttachmentListView != null)
                    {
                        ServiceRequestAttachmentListView.DataSource.Items.Clear();
                        ServiceRequestAttachmentListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(ServiceRequestAttachmentListView);
                }
                catch (Exception)
                {

                }
            }
            else
            {
                // Other platforms only detach the data source and items source, leaving the
                // binding context and grid unchanged.
                ServiceRequestAttachmentListView.DataSource = null; ;
                ServiceRequestAttachmentListView.ItemsSource = null;
            }
        }
    }
}
