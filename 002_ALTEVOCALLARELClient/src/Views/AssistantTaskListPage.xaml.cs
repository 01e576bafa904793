using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Events;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskListPage : ContentPage, IDestructible
    {
        private IEventAggregator _ea { get; }
        private readonly PubSubEvent _dataLoadedEvent;
        private SubscriptionToken _dataLoadedToken;

        /// <summary>
        /// Prism calls Destroy on this page when the user navigates away from it.
        /// </summary>
        public AssistantTaskListPage(IEventAggregator eventAggregator)
        {
            // Builds the XAML controls; must run before any named control is used.
            InitializeComponent();

            this._ea = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            this._dataLoadedEvent = this._ea.GetEvent<DataLoadedEvent>();
        }

        private void _AutoScrollList()
        {
            if (BindingContext is AssistantTaskListViewModel vm)
            {
                // A load notice may arrive off the UI thread, and scrolling touches the list
                // layout, so the scroll is queued on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The last argument turns on scroll animation only on iOS. Any exception,
                        // such as an index outside the loaded rows, is swallowed so a failed
                        // scroll never crashes the page.
                        AssistantTasksListView.LayoutManager.ScrollToRowIndex(vm.IndexLastOpenedItem, Syncfusion.ListView.XForms.ScrollToPosition.Center, Device.RuntimePlatform == Device.iOS);
                    }
                    catch (Exception)
                    {
                    }
                });

            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is BaseViewModel mainMenuViewModel)
            {
                if (this._dataLoadedToken != null)
                {
                    // Unsubscribing before navigating home keeps a pending load notice from
                    // scrolling a page that is leaving.
                    this._dataLoadedEvent.Unsubscribe(this._dataLoadedToken);
                }
                mainMenuViewModel.NavigateHomeCommand.Execute();
            }
            // Returning true always cancels the default back behaviour, even when the binding
            // context is not a BaseViewModel.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The token is replaced on every appearance; OnDisappearing unsubscribes it so each
            // visit keeps a single subscription.
            this._dataLoadedToken = this._dataLoadedEvent.Subscribe(this._AutoScrollList);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (this._dataLoadedToken != null)
            {
                this._dataLoadedEvent.Unsubscribe(this._dataLoadedToken);
            }
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (this.AssistantTasksListView != null)
                    {
                        this.AssistantTasksListView.DataSource.Items.Clear();
                        this.AssistantTasksListView.ItemsSource = null;
                    }
                    BindingContext = null;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                this.AssistantTasksListView.DataSource = null;
                this.AssistantTasksListView.ItemsSource = null;
            }

            // Unsubscribing again on destroy covers a page closed without disappearing first.
            if (this._dataLoadedToken != null)
            {
                this._dataLoadedEvent.Unsubscribe(this._dataLoadedToken);
            }
#if MERGED_ALT_AssistantTaskListPage_Layout
            this.ClearBindings();
            var contentView = this.GetTemplateChild("PART_ContentView") as Syncfusion.SfBusyIndicator.XForms.ContentView;
            if (contentView != null)
                contentView.ClearBindings();
#endif
            // Only iOS drops content, bindings, resources and the list view here; other platforms
            // keep them, so the nulling order must stay: Content and BindingContext first, then
            // dispose the list.
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.Content = null;
                this.BindingContext = null;
                // Disposed and nulled, so nothing may touch AssistantTasksListView after Destroy
                // on iOS.
                this.AssistantTasksListView.Dispose();
                this.AssistantTasksListView = null;
                this.mainGrid.Children.Clear();
                this.mainGrid = null;
                this.Resources.Clear();
                this.Resources = null;
                if (this.ToolbarItems != null)
                    this.ToolbarItems.Clear();
            }
        }
    }
}
