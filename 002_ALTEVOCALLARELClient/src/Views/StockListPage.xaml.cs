/*
 * Code-behind for a Syncfusion list page. Toolbar handlers select or clear list items depending on
 * the selection mode. Destroy, called by Prism on teardown, releases the list's data, with a
 * separate iOS path. The back button is redirected to the view model's home navigation.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.ViewModels;


namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockListPage : ContentPage, Prism.Navigation.IDestructible
    {
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Select-all applies only in Multiple mode; taps in other modes do nothing.
            if (StockListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                StockListView.SelectAll();
            }
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing runs in every mode except None.
            if (StockListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
            {
                StockListView.SelectedItems.Clear();
            }
        }

        public StockListPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            // On iOS the items are cleared, the binding context is dropped and the list is
            // detached from mainGrid, and any exception is swallowed. Other platforms only null
            // the sources.
            if (Device.RuntimePlatform == "iOS")
            {
                try
                {
                    // Limpar o datasource
                    if (StockListView != null)
                    {
                        StockListView.DataSource.Items.Clear();

                        StockListView.ItemsSource = null;
                    }

                    BindingContext = null;

                    mainGrid.Children.Remove(StockListView);
                }
                catch (Exception) { }
            }
            else
            {

                StockListView.DataSource = null;
                StockListView.ItemsSource = null;
            }

        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as BaseViewModel;

            if (viewModel != null)
            {
                viewModel.NavigateHomeCommand.Execute();
                // Returning true consumes the back press so the default back navigation does not
                // also run. Without a BaseViewModel, false lets the platform handle it.
                return true;
            }

            return false;
        }
    }
}
