/*
 * Lets the user reorder menu items within their menu groups and store that order. Arriving on the
 * page loads the item configs into Items, and ItemsDs groups them by the localized group
 * description. A drop moves the item inside Items. Save numbers each group's items from zero in
 * their current Items order, stores them through the menu settings, publishes
 * MenuSettingsChangedEvent and navigates back. Cancel navigates back without storing anything.
 */
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsMenuViewModel : BaseSettingsViewModel
    {
        #region Fields

        private ObservableCollectionExt<MenuItemConfig> _items = new ObservableCollectionExt<MenuItemConfig>();
        /// <summary>
        /// The group descriptor is added in the constructor, before any items exist; OnNavigatedTo
        /// sets SourceType later.
        /// </summary>
        private DataSource _itemsDs = new Syncfusion.DataSource.DataSource();
        private DelegateCommand<ItemDraggingEventArgs> _itemDraggingCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _saveCommand;

        #endregion

        #region Constructors

        public SettingsMenuViewModel(BaseServices baseServices, IMenuSettings menuSettings, IApplicationSettings applicationSettings)
            : base(baseServices, applicationSettings)
        {
            Ensure.NotNull(menuSettings);
            MenuSettings = menuSettings;
            // Grouping is configured once here, so the descriptor is already in place when
            // OnNavigatedTo fills Items.
            _InitGroupingParameters();

        }

        #endregion

        #region Properties

        private IMenuSettings MenuSettings { get; }

        public ObservableCollectionExt<MenuItemConfig> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public DataSource ItemsDs
        {
            get { return _itemsDs; }
            set { SetProperty(ref _itemsDs, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is built on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand<ItemDraggingEventArgs> ItemDraggingCommand => _itemDraggingCommand ?? (_itemDraggingCommand = new DelegateCommand<ItemDraggingEventArgs>(o => _ItemDraggingCommandExecute(o)));
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync()));
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(async () => await _SaveExecute()));

        #endregion

        #region Command execute methods   

        private void _ItemDraggingCommandExecute(ItemDraggingEventArgs e)
        {
            if (e.Action == DragAction.Drop)
            {
                // Only a drop reorders Items; other drag actions leave the collection untouched.
                // The list shows its groups in key order, which need not be their order in Items, so
                // the item moves within its own group.
                var item = (MenuItemConfig)e.ItemData;
                // The returned item's current index in Items becomes the destination of the move.
                // The move itself is posted to the main thread because Items is bound to the list
                // view.
                var target = SfListViewHelper.GetDropTarget(Items, item, t => t.MenuGroup, e.OldIndex, e.NewIndex);

                //Reordering ObservableCollection and the DataSource     
                Device.BeginInvokeOnMainThread(() => Items.Move(Items.IndexOf(item), Items.IndexOf(target)));
            }
        }

        private async Task _SaveExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Save", null, LogLevel.Information);

            // Items has a public setter, so it can be null; nothing is renumbered, stored or
            // published in that case.
            if (Items == null)
            {
                return;
            }

            #region Renumerate menu items

            // GroupBy keeps the order of first appearance and the item order within each group.
            // For example, Items [A(g1), B(g2), C(g1)] gives A=0, C=1, B=0.
            var groupedItems = Items.GroupBy(t => t.MenuGroup);

            foreach (var groupedItem in groupedItems)
            {
                var i = 0;
                foreach (var item in groupedItem)
                {
                    item.Order = i;
                    i++;
                }
            }

            #endregion

            // Storing comes before publishing the event, so listeners that reload the menu read
            // the new order. Navigation comes last.
            await MenuSettings.UpdateMenuItemSettings(Items);
            EventAggr.GetEvent<MenuSettingsChangedEvent>().Publish();
            await NavigationService.NavigateBackAsync();
        }

        #endregion

        /// <summary>
        /// If the load returns null or an empty list, Items keeps whatever it already holds.
        /// Otherwise Reset replaces its contents.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            var items = await MenuSettings.GetMenuItemConfigs();

            if (!items.IsNullOrEmpty())
            {
                Items.Reset(items);
            }

            ItemsDs.SourceType = typeof(MenuItemConfig);
        }

        private void _InitGroupingParameters()
        {
            ItemsDs.GroupDescriptors.Clear();

            ItemsDs.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = nameof(MenuItemConfig.MenuGroup),
                KeySelector = obj =>
                {
                    var item = obj as MenuItemConfig;
                    // Groups are keyed by localized display text rather than by the enum value, so
                    // two groups whose descriptions translate to the same text would merge.
                    return Localizer.GetText(item.MenuGroup.GetDescription());
                }

            });
        }
    }
}
