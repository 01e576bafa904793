using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Syncfusion.DataSource.Extensions;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferWorkingTimePage : ContentPage, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Page holding a multi-select task list; Prism calls Destroy when the page is removed from
        /// navigation.
        /// Builds the whole page in code; the list, action bar and buttons all bind to the
        /// autowired view model, so property and command names must match it exactly.
        /// </summary>
        public TransferWorkingTimePage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

#if MERGED_ALT_TransferWorkingTimePage_Layout
            // Overrides the localized title binding set during InitializeComponent with a fixed
            // string.
            Title = Localize.Hdr_CopyWorkingTime;
#endif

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
