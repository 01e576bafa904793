/*
 * Code-behind for a stock list page whose Syncfusion list view is driven by the action bar's
 * select and unselect events, torn down in Destroy and bypassed on back press in favour of home
 * navigation.
 */
using System;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ActualStockListPage:ContentPage,IDestructible
    {
        public ActualStockListPage()
        {
            InitializeComponent();
        }

        void ListActionBar_SelectAllTapped(System.Object sender, System.EventArgs e)
        {
            // Select-all acts only in Multiple mode; other modes leave the selection unchanged.
            if (this.StockListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                this.StockListView.SelectAll();
            }
        }

        void ListActionBar_UnselectAllTapped(System.Object sender, System.EventArgs e)
        {
            // Clearing is skipped only in SingleDeselect mode.
            if (this.StockListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.SingleDeselect)
            {
                this.StockListView.SelectedItems.Clear();
            }
        }

        public void Destroy()
        {
            // The view model is destroyed before the binding context is cleared on iOS.
            if (BindingContext is IDestructible vm)
            {
                vm.Destroy();
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Any exception in the iOS teardown is caught, so Destroy still returns normally.
                try
                {
                    if (StockListView != null)
                    {
                        this.StockListView.DataSource.Items.Clear();
                        this.StockListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    this.mainGrid.Children.Remove(StockListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Off iOS, only the list's sources are detached; the binding context and grid
                // child stay.
                this.StockListView.DataSource = null;
                this.StockListView.ItemsSource = null;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled and skips default back navigation; without a
            // BaseViewModel, false lets it proceed.
            if (this.BindingContext is BaseViewModel viewModel)
            {
                viewModel.NavigateHomeCommand.Execute();
                return true;
            }
            return false;
        }
    }
}
