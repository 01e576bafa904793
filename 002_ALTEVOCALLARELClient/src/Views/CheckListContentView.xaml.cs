/*
 * Keeps a grouped Syncfusion checklist's group headers current when an item's done state changes.
 * The constructor subscribes to IsDoneChangedEvent through the Prism event aggregator, and each
 * event refreshes either one group's header or every group's header, then redraws the list.
 * Tapping an item passes it to the view model's command and refreshes the header of the group that
 * comes before it in display order. Destroy unsubscribes and releases the list's data.
 */
using System;
using Prism.Events;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListContentView : ContentView, IDestructible
    {
        private readonly IEventAggregator _eventAggregator;
        IsDoneChangedEvent _isDoneChangedEvent;
        SubscriptionToken _isDoneChangedToken;

        public CheckListContentView(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            this._eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _isDoneChangedEvent = _eventAggregator.GetEvent<IsDoneChangedEvent>();   // Subscribe (monitor special commands: e.g. isDonechagned-> refreshview)
            // The token is kept so that Destroy can unsubscribe.
            _isDoneChangedToken = _isDoneChangedEvent.Subscribe(_RefreshView);
        }

        private void _RefreshView(GroupResult groupResult)
        {
            // A null group means every group's header is refreshed.
            if (groupResult != null)
                RefreshGroupHeader(groupResult);
            else
            {
                foreach (GroupResult group in CheckListView.DataSource.Groups)
                {
                    RefreshGroupHeader(group);
                }
            }
            CheckListView.RefreshView();
        }

        void IsDone_OnTapped(object sender, EventArgs e)
        {
            CheckListItem item = (sender as Element)?.BindingContext as CheckListItem;
            var vmm = this.BindingContext as CheckListViewModel;
            if(vmm != null && item != null)
                vmm.IsDoneTappedCommand.Execute(item);

            GroupResult group = GetGroup(item);
            if (group != null)
            {
                RefreshGroupHeader(group);
                CheckListView.RefreshView();
            }
        }

        void RefreshGroupHeader(GroupResult group)
        {
            // Only the list's realized visual children are checked, so headers that are not on
            // screen are skipped.
            foreach (var view in CheckListView.GetVisualContainer().Children)
            {

                if (view.BindingContext == group)
                {
                    // Both the header and its content lose their binding context; callers then
                    // call RefreshView so the list redraws them.
                    view.BindingContext = null;
                    (view as GroupHeaderItem).Content.BindingContext = null;
                    
                }
            }
        }

        private GroupResult GetGroup(object itemData)
        {
            GroupResult groupResults = null;
            // Walks the display items in order and remembers the latest group header, so that
            // header is the item's group once itemData is reached. For example, in [G1, a, b, G2,
            // c], c gives G2. If itemData is never found, the last group is returned, or null when
            // there are no groups.
            foreach (var item in CheckListView.DataSource.DisplayItems)
            {

                if (item is GroupResult)
                {
                    groupResults = item as GroupResult;
                }
                if (item == itemData)
                {
                    break;
                }
            }
            return groupResults;
        }

        public void Destroy()
        {
            // Unsubscribing drops the aggregator's reference to this view's handler.
            if (_isDoneChangedToken != null) _isDoneChangedEvent.Unsubscribe(_isDoneChangedToken);
            CancelLastDoneCommand = null;
            // On iOS, items, bindings and the list itself are cleared from the grid, and any
            // exception is ignored. Other platforms only null the data source and items source.
            if(Device.RuntimePlatform == "iOS")
            {
                try
                {
                    if (CheckListView != null)
                    {
                        CheckListView.DataSource.Items.Clear();
                        CheckListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    mainGrid.Children.Remove(CheckListView);
                }
                catch 
                { }
            }
            else
            {
                CheckListView.DataSource = null;
                CheckListView.ItemsSource = null;
            }
        }
    }
}
