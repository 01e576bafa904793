/*
 * Code-behind for a Syncfusion list page that shows the view model's tasks and switches between
 * two card templates taken from the page resources. While the page is visible, it subscribes to a
 * Prism data-loaded event so the list scrolls to the view model's last opened item. The
 * subscription is made in OnAppearing and released on disappearing, on back press and in Destroy.
 * The back button is handled by the view model's home navigation.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskListPage : ContentPage, IDestructible
    {
        private IEventAggregator _ea { get; }
        private readonly PubSubEvent _dataLoadedEvent;
        /// <summary>
        /// Null until the first OnAppearing, which is why every Unsubscribe call checks it first.
        /// </summary>
        private SubscriptionToken _dataLoadedToken;

        private readonly DataTemplate _normalItemTemplate;
        private readonly DataTemplate _detailItemTemplate;
        private DelegateCommand _switchViewCommand;


        public MyTaskListPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _ea = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _dataLoadedEvent = _ea.GetEvent<Client.ViewModels.DataLoadedEvent>();

            // If a template key is missing, its field stays null and the list keeps the template
            // set in XAML.
            if (Resources.TryGetValue("NormalCardItemTemplate", out var o))
            {
                _normalItemTemplate = (DataTemplate)o;
                MyTasksListView.ItemTemplate = _normalItemTemplate;
            }
            if (Resources.TryGetValue("DetailCardItemTemplate", out o))
            {
                _detailItemTemplate = (DataTemplate)o;
            }

        }

        /// <summary>
        /// Only acts when the binding context is MyTaskListViewModel; the scroll is queued on the
        /// main thread and any exception from ScrollToRowIndex is swallowed.
        /// </summary>
        void _AutoScrollList()
        {
            var bc = BindingContext;
            if (bc is ViewModels.MyTaskListViewModel vm)
            {
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                      MyTasksListView.LayoutManager.ScrollToRowIndex(vm.IndexLastOpenedItem, Syncfusion.ListView.XForms.ScrollToPosition.Center, Device.RuntimePlatform == Device.iOS);
                    }
                    catch (Exception)
                    {

                    }
                });

            }
        }

        /// <summary>
        /// Always returns true, so the default back navigation never runs; with no BaseViewModel
        /// bound, pressing back does nothing.
        /// </summary>
        protected override bool OnBackButtonPressed() {
         if (this.BindingContext is ViewModels.BaseViewModel vm) {
             if(_dataLoadedToken != null) _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
             vm.NavigateHomeCommand.Execute();
         }
         return true;
       }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance subscribes again and replaces the stored token.
            _dataLoadedToken = _dataLoadedEvent.Subscribe(_AutoScrollList);
        }

        public DelegateCommand SwitchViewCommand => _switchViewCommand ?? (_switchViewCommand = new DelegateCommand(() => {
            _SwitchViewCommandExecute();
        }));


        void _SwitchViewCommandExecute()
        {
            // Any template other than the normal one switches back to normal; if the detail
            // template was not found, switching from normal sets a null template.
            MyTasksListView.ItemTemplate = MyTasksListView.ItemTemplate == _normalItemTemplate ? _detailItemTemplate : _normalItemTemplate;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_dataLoadedToken != null) _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
        }

        public void Destroy()
        {
            // On iOS the items and binding context are cleared inside a swallowing try; other
            // platforms null the DataSource.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (MyTasksListView != null)
                    {
                        MyTasksListView.DataSource.Items.Clear();
                        MyTasksListView.ItemsSource = null;
                    }
                    BindingContext = null;
                }
                catch (Exception)
                {

                }

            }
            else
            {
                MyTasksListView.DataSource = null;
                MyTasksListView.ItemsSource = null;
            }
            if (_dataLoadedToken != null) _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
        }
    }
}
