/*
 * Loads stock entries from the stock service and shows them in a list that can be searched by text
 * and grouped either by assembly date or by resource allocation id. Each load reads the active
 * filter from the filter service. The filter's days, warehouses and statuses go to
 * GetStockInfosAsync. If there is no filter, the configured number of days is used. The
 * constructor builds both group descriptors once and picks the starting one from the grouping mode
 * the stock service reports. The switch command later swaps between the two descriptors and pushes
 * the choice into ItemsDs. Data is loaded on navigation, and again each time a data sync ended
 * event fires after the page has appeared.
 */
#region Using Directives
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Comparers;
using ALTEVO.CALLAREL.Client.Models.Stock;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Syncfusion.DataSource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ListSortDirection = Syncfusion.DataSource.ListSortDirection;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using WELDAVIK.DataModel.Enums.Confirmation;

#endregion

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class StocklistViewModel : BaseListViewModel<IStockInfo>
    {
        #region Private Fields

        private IStockService StockService { get; }
        private readonly IStockListFilterService _filterService;
        private readonly IStockSettings _stockSettings;

        /// <summary>
        /// Both descriptors are created once in _InitGroupingParameters and then reused. This lets
        /// the switch command find the current one in GroupingParameters and swap it for the other.
        /// </summary>
        GroupDescriptor AssemblyDateGroupDescriptor;
        GroupDescriptor MyTaskGroupDescriptor;
        private DataSyncEndedEvent _dataSyncEndedEvent;
        private DelegateCommand _filterStockListCommand;
        private DelegateCommand _switchGroupCommand;
        /// <summary>
        /// Starts as an empty collection, so the first load can call Reset on it without a null
        /// check. Loads refill this same instance instead of assigning a new one through the
        /// setter.
        /// </summary>
        private ObservableCollectionExt<IStockInfo> _items = new ObservableCollectionExt<IStockInfo>();
        private ObservableCollectionExt<IWareHouseInfo> _selectedWarehouses = new ObservableCollectionExt<IWareHouseInfo>();
        private bool _isGroupedByMyTask;
        private string _selectedWarehousesInfo;

        #endregion Private Fields

        #region Public Constructors

        public StocklistViewModel(BaseServices baseServices, IStockService stockService,
            IStockSettings stockSettings, IStockListFilterService filterService, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            Ensure.NotNull(stockService);
            _filterService = Ensure.NotNull(filterService, nameof(filterService));
            _stockSettings = Ensure.NotNull(stockSettings, nameof(stockSettings));

            StockService = stockService;
            SortGroupId = PredefinedSortGroup.SortGroupStockListId;
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            // An empty search text matches every item. MaterialName, OrderReference and
            // QuantityUnit are compared in lower case, and each is skipped when null. The two
            // quantities are matched through their default ToString without lowercasing, so
            // searching "12" also matches a StockQuantity of 120.
            SearchPredicate = a => string.IsNullOrEmpty(SearchText) 
                                   || (a.MaterialName is {} && a.MaterialName.ToLowerSafe().Contains(SearchText.ToLower()))
                                   || (a.OrderReference is {} && a.OrderReference.ToLowerSafe().Contains(SearchText.ToLower())) 
                                   || (a.QuantityUnit is { } && a.QuantityUnit.ToLowerSafe().Contains(SearchText.ToLower()))
                                   || a.StockQuantity.ToString().Contains(SearchText)
                                   || a.RequiredQuantity.ToString().Contains(SearchText);

            _InitGroupingParameters();
        }

        #endregion Public Constructors

        #region Public Properties

        public DelegateCommand FilterStockListCommand
        {
            get
            {
                // The command is created on first access and cached. Its action awaits navigation
                // to the stock list filter page.
                return _filterStockListCommand ?? (_filterStockListCommand = new DelegateCommand(async () => await _FilterStockListCommandExecute()));
            }
        }

        public DelegateCommand SwitchGroupCommand
        {
            get
            {
                return _switchGroupCommand ?? (_switchGroupCommand = new DelegateCommand(_SwitchGroupCommandExecute));
            }
        }

        private async Task _FilterStockListCommandExecute()
        {
            await NavigationService.NavigateToAsync(NavigationConstants.StockListFilterPage);
        }

        private void _SwitchGroupCommandExecute()
        {
            // The swap depends on which descriptor is active. If the my-task descriptor is active,
            // grouping switches to assembly date; otherwise it switches to my task.
            // IsGroupedByMyTask is kept in step so bindings can show the active mode. The chosen
            // descriptor is then copied into ItemsDs, replacing its old group descriptors, and
            // Refresh is called so the list regroups.
            if (GroupingParameters.Contains(MyTaskGroupDescriptor))
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(AssemblyDateGroupDescriptor);
                IsGroupedByMyTask = false;
            }
            else
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(MyTaskGroupDescriptor);
                IsGroupedByMyTask = true;
            }
            ItemsDs.GroupDescriptors.Clear();
            foreach (GroupDescriptor item in GroupingParameters)
            {
                ItemsDs.GroupDescriptors.Add(item);
            }
            ItemsDs.Refresh();
        }

        public override ObservableCollectionExt<IStockInfo> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, nameof(Items)); }
        }

        public bool IsGroupedByMyTask
        {
            get { return _isGroupedByMyTask; }
            set { SetProperty(ref _isGroupedByMyTask, value, nameof(IsGroupedByMyTask)); }
        }

        public ObservableCollectionExt<IWareHouseInfo> SelectedWarehouses
        {
            get { return _selectedWarehouses; }
            set { SetProperty(ref _selectedWarehouses, value, nameof(SelectedWarehouses)); }
        }

        public string SelectedWarehousesInfo
        {
            get { return _selectedWarehousesInfo; }
            set { SetProperty(ref _selectedWarehousesInfo, value, nameof(SelectedWarehousesInfo)); }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Every navigation to the page runs the load command. The active filter is read again each
        /// time, so a filter changed in the meantime is applied.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            LoadItemsCommand.Execute();
        }

        private async Task _LoadData()
        {
            var filter = await _filterService.GetActiveFilterAsync();
            // Example: with no active filter and NumberOfShowedDays set to 7, the call becomes
            // GetStockInfosAsync(7, null, null).
            var days = filter?.Days ?? _stockSettings.NumberOfShowedDays;
            var stockInfos = await StockService.GetStockInfosAsync(days, filter?.Warehouses?.ToList(), filter?.Statuses?.ToList());
            // Items are reset before LoadCurrentFilter is given the same filter, which may be
            // null.
            Items.Reset(stockInfos);
            LoadCurrentFilter(filter);
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.DataLoad, nameof(StocklistViewModel) + " - Load data");
            // _LoadData() starts running as soon as it is called here, and its task is passed to
            // RunSafe with the busy text and the error text for a failed load.
            await RunSafe(_LoadData(), Localizer.GetText("Bsy_Loading"), Localizer.GetText("Err_DataLoadFailed"));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The handler runs on the UI thread and only re-executes the load command. The token
            // is stored together with the event through StoreSubscribedEvent.
            StoreSubscribedEvent(_dataSyncEndedEvent,
                   _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, ThreadOption.UIThread));
        }

        /// <summary>
        /// Must run after StockService is assigned, because it reads the grouping mode from the
        /// service. Any mode other than AssemblyDate starts the list grouped by my task.
        /// </summary>
        private void _InitGroupingParameters()
        {
            AssemblyDateGroupDescriptor = _GetAssemblyDateGroupDescriptor();
            MyTaskGroupDescriptor = _GetMyTaskGroupDescriptor();
            GroupingParameters = new List<GroupDescriptor>();
            if (StockService.GetStocklistGrouping() == StocklistGroupingMode.AssemblyDate)
            {
                GroupingParameters.Add(AssemblyDateGroupDescriptor);
                IsGroupedByMyTask = false;
            }
            else
            {
                GroupingParameters.Add(MyTaskGroupDescriptor);
                IsGroupedByMyTask = true;
            }
        }

        private GroupDescriptor _GetAssemblyDateGroupDescriptor()
        {
            return new GroupDescriptor
            {
                PropertyName = "AssemblyDate",
                Comparer = new DateTimeGroupComparer(Localizer.CurrentCulture,
                    ListSortDirection.Ascending),
                KeySelector = obj =>
                {
                    var item = obj as StockInfo;
                    // Items that are not StockInfo, or that have no assembly date, get
                    // DateTime.MinValue and so share a single group. The key is the short date
                    // string in the current culture, so entries with different times on the same
                    // day fall into one group. The comparer orders the groups ascending.
                    var key = (item is null || item.AssemblyDate.IsNullOrEmpty())
                        ? DateTime.MinValue
                        : item.AssemblyDate.Value;
                    return key.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture);
                }
            };
        }
        private GroupDescriptor _GetMyTaskGroupDescriptor()
        {
            return new GroupDescriptor
            {
                PropertyName = "ResourceAllocationId",
                KeySelector = obj =>
                {
                    var item = obj as StockInfo;
                    // Items that are not StockInfo, or that have an empty ResourceAllocationId,
                    // are all put in one group whose key is the fixed text returned below.
                    if (item is {} && !item.ResourceAllocationId.IsNullOrEmpty())
                    {
                        return item.ResourceAllocationId;
                    }
                    return "MyTask not specified";
                }
            };
        }

        #endregion Public Methods
    }
}
