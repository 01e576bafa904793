/*
 * Hosts a Syncfusion list of materials, letting action-bar taps select or clear all items, and
 * releases the list's data when Prism destroys the view, with separate teardown steps for iOS and
 * other platforms.
 */
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialListContentView : ContentView, Prism.Navigation.IDestructible
    {
        public MaterialListContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects every item only in Multiple mode; in Single or None mode the tap does nothing.
        /// </summary>
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            if (this.MaterialListView.SelectionMode == SelectionMode.Multiple)
            {
                this.MaterialListView.SelectAll();
            }
        }

        /// <summary>
        /// Clears the selection in any mode except None, so a single selected item is also cleared.
        /// </summary>
        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            if (this.MaterialListView.SelectionMode != SelectionMode.None)
            {
                this.MaterialListView.SelectedItems.Clear();
            }
        }


        public void Destroy()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // Any exception during iOS teardown is caught and ignored.
                try
                {
                    if (MaterialListView != null)
                    {
                        MaterialListView.DataSource.Items.Clear();
                        MaterialListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    // Removes the list from the grid after its items and binding are cleared.
                    mainGrid.Children.Remove(MaterialListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Other platforms drop the data source itself rather than emptying it, and leave
                // the list in the grid.
                MaterialListView.DataSource = null;
                MaterialListView.ItemsSource = null;
            }
        }
    }
}
