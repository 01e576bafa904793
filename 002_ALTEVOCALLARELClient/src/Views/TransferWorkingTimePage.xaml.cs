using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferWorkingTimePage : ContentPage, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Page holding a multi-select task list; Prism calls Destroy when the page is removed from
        /// navigation.
        /// </summary>
        public TransferWorkingTimePage()
        {
            InitializeComponent();

            // Multiple selection is set in code after InitializeComponent, so it overrides any
            // mode set in XAML.
            TaskListView.SelectionMode = SelectionMode.Multiple;
        }       

        void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            if (TaskListView.SelectionMode == SelectionMode.Multiple)
            {
                TaskListView.SelectAll();
            }
        }

        void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            if (TaskListView.SelectionMode != SelectionMode.None)
            {
                TaskListView.SelectedItems.Clear();
            }
        }

        #region Destructible

        public void Destroy()
        {
            // Failures during teardown on non-UWP platforms are swallowed so page destruction
            // always completes.
            if (Device.RuntimePlatform != "UWP")
            {
                try
                {
                    if (TaskListView != null)
                    {
                        // Items are cleared before ItemsSource is reset, so the list is emptied
                        // before its source is detached.
                        TaskListView.DataSource.Items.Clear();
                        TaskListView.ItemsSource = null;
                    }

                    if (Device.RuntimePlatform == "iOS")
                    {
                        // Only iOS drops the binding context here; other platforms keep it.
                        BindingContext = null;
                    }

                    mainGrid.Children.Remove(TaskListView);
                }
                catch (Exception) { }
            }
            else
            {
                TaskListView.DataSource = null;
                TaskListView.ItemsSource = null;
            }
        }
        #endregion
    }
}
