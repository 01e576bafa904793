/*
 * Lets the user reorder tab items within their tabbed page and save that order. On navigation,
 * items are read from the tab settings into Items and shown through a Syncfusion DataSource
 * grouped by TabbedPageTitle. Each drop from a drag moves the dragged item inside Items. Save
 * renumbers TabOrder separately for each tabbed page, following the current list order. It then
 * writes all items back and navigates back. Cancel navigates back without writing anything.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsTabsViewModel : BaseSettingsViewModel
    {
        #region Fields

        private DelegateCommand<ItemDraggingEventArgs> _itemDraggingCommand;

        private ObservableCollectionExt<ITabItemInfo> _items = new ObservableCollectionExt<ITabItemInfo>();
        private DataSource _itemsDs = new DataSource();

        private DelegateCommand _cancelCommand;
        private DelegateCommand _saveCommand;

        #endregion Fields

        #region Init

        public SettingsTabsViewModel(BaseServices baseServices, ITabSettings tabSettings, IApplicationSettings applicationSettings)
            : base(baseServices, applicationSettings)
        {
            TabSettings = Ensure.NotNull(tabSettings);

            _InitGroupingParameters();
        }

        #endregion Init

        #region Properties

        private ITabSettings TabSettings { get; }

        public ObservableCollectionExt<ITabItemInfo> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public DataSource ItemsDs
        {
            get { return _itemsDs; }
            set { SetProperty(ref _itemsDs, value); }
        }


        #endregion Properties

        #region Commands

        public DelegateCommand<ItemDraggingEventArgs> ItemDraggingCommand => _itemDraggingCommand ?? (_itemDraggingCommand = new DelegateCommand<ItemDraggingEventArgs>(o => _ItemDraggingCommandExecute(o)));


        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync()));

        public DelegateCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new DelegateCommand(async () => await _SaveExecute()));

        #endregion Commands

        #region Private Methods

        private void _ItemDraggingCommandExecute(ItemDraggingEventArgs e)
        {
            // Only the final drop changes the list; drag start and in-progress events return here.
            if (e.Action != DragAction.Drop)
                return;

            // The item moves within its own tabbed page: a drop on another page's tabs leaves it
            // first or last of its page.
            var item = (ITabItemInfo)e.ItemData;
            var target = SfListViewHelper.GetDropTarget(Items, item, t => t.TabbedPage, e.OldIndex, e.NewIndex);

            Device.BeginInvokeOnMainThread(() =>
            {
                // Positions are looked up in Items when the move runs, instead of using the event
                // indexes. The move is queued to the main thread so the change to the bound
                // collection happens on the UI thread.
                Items.Move(Items.IndexOf(item), Items.IndexOf(target));
            });
        }


        private async Task _SaveExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"SettingsTabsViewModel - Save");

            // A null collection skips both saving and navigation.
            if (Items == null) return;

            // GroupBy keeps groups in order of first appearance and items in list order. So Items
            // [A(p1), B(p2), C(p1)] gives A=0, C=1, B=0: numbering restarts at zero for each
            // tabbed page.
            foreach (var item in Items.GroupBy(t => t.TabbedPage))
            {
                var tabOrder = 0;
                foreach (var item2 in item)
                {
                    item2.TabOrder = tabOrder++;
                }
            }

            // Every item is passed, not only the moved ones, and navigation back waits for the
            // write to finish.
            await TabSettings.UpdateTabItemsInfo(Items);
            await NavigationService.NavigateBackAsync();
        }

        #endregion Private Methods

        #region Overrides

        /// <summary>
        /// Loaded items are appended with AddRange to whatever Items already holds. A null or empty
        /// result leaves Items unchanged.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            var items = await TabSettings.GetTabItemsInfo();

            if (!items.IsNullOrEmpty())
            {
                Items.AddRange(items);
            }

            // The source type is set after loading, on the DataSource whose group descriptor was
            // added in the constructor.
            ItemsDs.SourceType = typeof(ITabItemInfo);
        }


        /// <summary>
        /// The cached commands are dropped, so a later access to one of these properties would
        /// build a new command.
        /// </summary>
        public override void Destroy()
        {
            _itemDraggingCommand = null;
            _cancelCommand = null;
            _saveCommand = null;

            base.Destroy();
        }

        private void _InitGroupingParameters()
        {
            // Any earlier descriptors are cleared, so the list has exactly one grouping level.
            ItemsDs.GroupDescriptors.Clear();

            ItemsDs.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = nameof(ITabItemInfo.TabbedPageTitle),
                KeySelector = (obj1) =>
                {
                    // Each grouped item is cast to ITabItemInfo; an item of another type would
                    // make the cast yield null and the property access throw.
                    var tabItem = (obj1 as ITabItemInfo);
                    return tabItem.TabbedPageTitle;
                }
            });
        }

        #endregion Overrides
    }
}
