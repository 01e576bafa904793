/*
 * Code-behind for the working-time edit page: it passes time-zone picks from the combo box to its
 * view model, filters the combo's items as text is typed, and sends the back button to the view
 * model's GoBackCommand. The constructor subscribes to DataLoadedEvent, whose handler re-lays out
 * the content on UWP, and Destroy must run to remove that subscription.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeEditPage : BaseBackNavigationPage, IDestructible
    {
        private readonly PubSubEvent _dataLoadedEvent;
        private readonly SubscriptionToken _dataLoadedToken;

        public WorkingTimeEditPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            ComboBoxTimeZone.ItemTemplate = CreateDisplayNameItemTemplate();

            _dataLoadedEvent = eventAggregator.GetEvent<DataLoadedEvent>();
            // The token is kept so that Destroy can unsubscribe this same handler.
            _dataLoadedToken = _dataLoadedEvent.Subscribe(_LayoutView);
        }

        void _LayoutView()
        {
            if (Device.RuntimePlatform == "UWP")
            {
                Content.Layout(new Rectangle(0, 0, Content.Width - 1, Content.Height));
            }
        }
        public void Destroy()
        {
            _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
        }
        protected override bool OnBackButtonPressed()
        {                       
            // The method always returns true, so the page never performs its own back navigation.
            // The view model's command runs only when the override flag is set and the command can
            // execute.
            if (BindingContext is WorkingTimeEditViewModel vm && NeedOverrideSoftBackButton)
                if (vm.GoBackCommand.CanExecute())
                {                    
                    vm.GoBackCommand.Execute();
                }

            return true;            
        }

        private void ComboBox_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (BindingContext is WorkingTimeEditViewModel vm)
            {
                if (sender is ComboBox cb)
                {
                    // A selection that is not a TimeZoneInfoExt becomes null here, and the command
                    // still runs.
                    vm.SelectedTimeZoneInfo.Value = cb.SelectedItem as Models.MyTasks.TimeZoneInfoExt;
                    vm.OnTimeZoneChangedCommand.Execute();
                }
            }
        }

        private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (BindingContext is WorkingTimeEditViewModel vm)
            {
                // Non-empty text keeps zones whose DisplayName contains it, ignoring case, ordered
                // by base UTC offset. Empty or null text restores the full list.
                if (!e.NewTextValue.IsNullOrEmpty())
                { 
                    this.ComboBoxTimeZone.ItemsSource = vm.TimeZoneInfos.Where(x => x.DisplayName.ToLower().Contains(e.NewTextValue.ToLower())).OrderBy(x => x.ZoneInfo.BaseUtcOffset).ToList();
                }
                else
                {
                    this.ComboBoxTimeZone.ItemsSource = vm.TimeZoneInfos;
                }
            }
        }
    }
}
