/*
 * A popup for choosing warehouses. It loads the available warehouses as chips and preselects those
 * passed in as a List<WareHouseInfo> parameter. It then navigates back modally with the result. OK
 * returns the ItemValue of each selected chip. Cancel returns a one-item list instead of the
 * selection.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class SelectWarehousePopupViewModel : BasePopupViewModel
    {
        public SelectWarehousePopupViewModel(BaseServices baseServices, IStockService stockService)
            : base(baseServices)
        {
            // NotNull is used for its return value here, so the check and the assignment happen in
            // one step.
            StockService = stockService.NotNull();
        }

        private IStockService StockService { get; }

        private ObservableCollectionExt<ChipItem<IWareHouseInfo>> _chipItems = new ObservableCollectionExt<ChipItem<IWareHouseInfo>>();
        public ObservableCollectionExt<ChipItem<IWareHouseInfo>> ChipItems
        {
            get => _chipItems;
            set => SetProperty(ref _chipItems, value);
        }

        private ObservableCollectionExt<ChipItem<IWareHouseInfo>> _selectedChipses = new ObservableCollectionExt<ChipItem<IWareHouseInfo>>();
        public ObservableCollectionExt<ChipItem<IWareHouseInfo>> SelectedChips
        {
            get => _selectedChipses;
            set => SetProperty(ref _selectedChipses, value);
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync(
                new List<WareHouseInfo>() { new WareHouseInfo(null, null) }, useModalNavigation: true)));

        private DelegateCommand _okCommand;
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync(
                SelectedChips?.Select(x => x.ItemValue).ToList(),
                useModalNavigation: true)));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The chip list is rebuilt from the service on every navigation. Each chip's Name
            // comes from DisplayValue, which is the value the preselection below compares against.
            var warehouses = (await StockService.GetAvailableWarehouses(true)).Select(x =>
              new ChipItem<IWareHouseInfo>()
              {
                  Name = x.DisplayValue,
                  ItemValue = x
              }).ToList();

            // The list is cleared and refilled item by item instead of assigning a new collection,
            // so the existing ChipItems instance stays in place.
            ChipItems.Clear();

            foreach (var item in warehouses)
            {
                ChipItems.Add(item);
            }

            var selectedWarehouses = NavigationService.GetParameterValue<List<WareHouseInfo>>(parameters);

            // When no selection is passed, SelectedChips keeps whatever it held before.
            if (selectedWarehouses != null)
            {
                SelectedChips.Clear();
                foreach (var warehouse in selectedWarehouses)
                {
                    // Preselection matches by display name only; a name with no matching chip is
                    // skipped, and duplicate names pick the first match.
                    var chip = ChipItems.FirstOrDefault(x => x.Name == warehouse.DisplayValue);
                    if (chip != null)
                    {
                        SelectedChips.Add(chip);
                    }
                }
            }
        }
    }
}
