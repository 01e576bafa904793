/*
 * Loads the current stock list through the stock service, using the active filter, and narrows it
 * by search text across material name, material number, and each warehouse's batch numbers and
 * serial-number strings. Navigating to the page runs the load command, which calls _LoadData
 * inside RunSafe with a busy message and an error message. A failed result is shown to the user
 * and leaves Items untouched. Otherwise Items is refilled and the filter is passed to
 * LoadCurrentFilter. While the page is visible, every data-sync-ended event reloads the list on
 * the UI thread. The filter command only opens the filter page; the filter is read nowhere but
 * _LoadData.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Navigation;
using System;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ActualStockListViewModel : BaseListViewModel<IActualStockInfo>
    {
        #region Fields

        private readonly IActualStockListFilterService _filterService;
        private readonly IStockSettings _stockSettings;
        private DataSyncEndedEvent _dataSyncEndedEvent;

        private ObservableCollectionExt<IActualStockInfo> _items = new ObservableCollectionExt<IActualStockInfo>();
        private ObservableCollectionExt<IWareHouseInfo> _selectedWarehouses = new ObservableCollectionExt<IWareHouseInfo>();

        private DelegateCommand _filterStockListCommand;
        private bool _isGroupedByMyTask;
        private string _selectedWarehousesInfo;

        #endregion Fields

        #region Init

        public ActualStockListViewModel(BaseServices baseServices, IStockService stockService, IStockSettings stockSettings,
            IActualStockListFilterService filterService, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            // stockService is checked here without a name and assigned below, while the other two
            // dependencies are stored from the value Ensure.NotNull returns.
            Ensure.NotNull(stockService);
            _filterService = Ensure.NotNull(filterService, nameof(filterService));
            _stockSettings = Ensure.NotNull(stockSettings, nameof(stockSettings));

            StockService = stockService;

            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            SortGroupId = PredefinedSortGroup.SortGroupStockListId;

            // A null or empty SearchText matches every item. Otherwise a field matches if its
            // lowered text contains the lowered SearchText, so "AB-12" matches batch "ab-120".
            // Null fields and null warehouse or batch lists are skipped rather than dereferenced.
            SearchPredicate = stockInfo => string.IsNullOrEmpty(SearchText) ||
              ((stockInfo.MaterialName != null && stockInfo.MaterialName.ToLowerSafe().Contains(SearchText.ToLower())) ||
               (stockInfo.MaterialNumber != null && stockInfo.MaterialNumber.ToLowerSafe().Contains(SearchText.ToLower())) ||
               (stockInfo.Warehouses != null && stockInfo.Warehouses.Any(warehouse =>
                   warehouse.Batches != null && warehouse.Batches.Any(batch =>
                       (batch.Number != null && batch.Number.ToLowerSafe().Contains(SearchText.ToLower())) ||
                       (batch.SerialNumbersString != null && batch.SerialNumbersString.ToLowerSafe().Contains(SearchText.ToLower())))))
              );
        }

        #endregion Init

        #region Properties

        private IStockService StockService { get; }

        public override ObservableCollectionExt<IActualStockInfo> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public bool IsGroupedByMyTask
        {
            get { return _isGroupedByMyTask; }
            set { SetProperty(ref _isGroupedByMyTask, value); }
        }

        public ObservableCollectionExt<IWareHouseInfo> SelectedWarehouses
        {
            get { return _selectedWarehouses; }
            set { SetProperty(ref _selectedWarehouses, value); }
        }

        public String SelectedWarehousesInfo
        {
            get { return _selectedWarehousesInfo; }
            set { SetProperty(ref _selectedWarehousesInfo, value); }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// The command is built on first access and cached in the field, so every binding gets the
        /// same instance.
        /// </summary>
        public DelegateCommand FilterStockListCommand
            => _filterStockListCommand ?? (_filterStockListCommand = new DelegateCommand(async () => await _FilterStockListCommandExecute()));

        private async Task _FilterStockListCommandExecute()
        {
            await NavigationService.NavigateToAsync(NavigationConstants.ActualStockListFilterPage);
        }

        #endregion Commands

        #region Overrides

        /// <summary>
        /// The parameters are ignored; every navigation to this page triggers a full reload.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            LoadItemsCommand.Execute();
        }

        private async Task _LoadData()
        {
            // The filter can be null. Assistant material then defaults to hidden (false), and null
            // is passed for the warehouse list.
            var filter = await _filterService.GetActiveFilterAsync();

            var resultWithMaterials = await StockService.GetActualStockList(filter?.CanShowAssistantMaterial ?? false, filter?.Warehouses?.ToList());

            // On failure, the previous Items and the previously loaded filter stay as they were.
            if (resultWithMaterials.IsFailed)
            {
                await ShowResultAsync(resultWithMaterials);
                return;
            }
            // Reset works on the existing collection instance, so no PropertyChanged for Items is
            // raised here.
            Items.Reset(resultWithMaterials.Value);
            LoadCurrentFilter(filter);
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.DataLoad, $"ActualStockListViewModel - Load data");
            // _LoadData() has already started when RunSafe receives its task. RunSafe shows the
            // localized busy text and reports failures with the data-load error text.
            await RunSafe(_LoadData(), busyMessage: Localizer.GetText("Bsy_Loading"), errorMessage: Localizer.GetText("Err_DataLoadFailed"));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription is registered through StoreSubscribedEvent on every appearance, and
            // it executes the load command on the UI thread each time a sync ends.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, ThreadOption.UIThread));
        }


        #endregion Overrides
    }
}
