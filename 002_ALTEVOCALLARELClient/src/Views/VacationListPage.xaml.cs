/*
 * Code-behind for a page built around a Syncfusion list view, with select-all and unselect-all
 * handlers that check the list's selection mode, and a Prism IDestructible teardown that releases
 * the list's data differently on iOS than elsewhere.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VacationListPage : ContentPage, IDestructible
    {
        public VacationListPage()
        {
            InitializeComponent();
        }

        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Selecting everything only runs in Multiple mode.
            if (VacationListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            { VacationListView.SelectAll(); }
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing is skipped only in SingleDeselect mode.
            if (VacationListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.SingleDeselect)
            { VacationListView.SelectedItems.Clear(); }
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                //------------ Ticket #000072:+Problem in destroy method CALLAREL-ios---------------------//
                try
                {
                    // On iOS the list is emptied and detached from its items, binding context and
                    // parent grid, and any exception thrown is ignored.
                    if (this.VacationListView != null)
                    {
                        this.VacationListView.DataSource.Items.Clear();
                        this.VacationListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    this.mainGrid.Children.Remove(this.VacationListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // On other platforms only the data and items sources are nulled, and the view
                // stays in the grid.
                this.VacationListView.DataSource = null;
                this.VacationListView.ItemsSource = null;
            }
        }
    }
}
