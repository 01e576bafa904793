/*
 * Holds the editable state of a stock list filter and copies it to and from an IStockListFilter
 * that serves as the active filter. InitializeAsync loads the warehouse choices from the stock
 * service and keeps only three confirmation statuses as status choices. SetActiveFilterProperties
 * maps the active filter's stored values back onto those choice lists.
 * UpdateActiveFilterProperties writes the user's selections back into the active filter's lists in
 * place. The day count is the only validated field, and IsFilterValid reports its result, so the
 * choice lists must be filled before stored values can be matched against them.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class StockListFilterViewModel : BaseFilterViewModel<IStockListFilter, IStockInfo>
    {
        public string _searchText;
        /// <summary>
        /// Starts as an empty collection so SetActiveFilterProperties and
        /// ClearSelectedFilterProperties can call Clear without a null check; _statuses and
        /// _selectedStatuses start the same way.
        /// </summary>
        public ObservableCollectionExt<WareHouseInfo> _selectedWarehouses = new ObservableCollectionExt<WareHouseInfo>();
        /// <summary>
        /// Null until InitializeAsync assigns it; SetActiveFilterProperties searches it, so calling
        /// that first would throw.
        /// </summary>
        public ObservableCollectionExt<WareHouseInfo> _warehouses;
        private ValidatableObject<int> _days = new ValidatableObject<int>();
        /// <summary>
        /// Built in InitBeforeDataLoad; SetActiveFilterProperties reads it with ?. so while it is
        /// null no chip is selected.
        /// </summary>
        public ObservableCollectionExt<ChipItem<bool>> _isMissingMaterialChipItems;
        public ObservableCollectionExt<IEnumItemDetail> _statuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ChipItem<bool> _selectedIsMissingMaterialChip;

        private readonly IStockSettings _stockSettings;

        public StockListFilterViewModel(BaseServices baseServices, IStockListFilterService filterService,
            IStockService stockService, IStockSettings stockSettings)
            : base(baseServices, filterService)
        {
            Ensure.NotNull(stockService);
            _stockSettings = Ensure.NotNull(stockSettings, nameof(stockSettings));

            _stockService = stockService;
        }

        private IStockService _stockService { get; }
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public ObservableCollectionExt<WareHouseInfo> Warehouses
        {
            get => _warehouses;
            set => SetProperty(ref _warehouses, value);
        }

        public ObservableCollectionExt<WareHouseInfo> SelectedWarehouses
        {
            get => _selectedWarehouses;
            set => SetProperty(ref _selectedWarehouses, value);
        }

        public ValidatableObject<int> Days
        {
            get => _days;
            set => SetProperty(ref _days, value);
        }

        public ObservableCollectionExt<IEnumItemDetail> Statuses
        {
            get => _statuses;
            set => SetProperty(ref _statuses, value);
        }
        public ObservableCollectionExt<IEnumItemDetail> SelectedStatuses
        {
            get => _selectedStatuses;
            set => SetProperty(ref _selectedStatuses, value);
        }
        public ObservableCollectionExt<ChipItem<bool>> IsMissingMaterialChipItems
        {
            get => _isMissingMaterialChipItems;
            set => SetProperty(ref _isMissingMaterialChipItems, value);
        }
        public ChipItem<bool> SelectedIsMissingMaterialChip
        {
            get => _selectedIsMissingMaterialChip;
            set => SetProperty(ref _selectedIsMissingMaterialChip, value);
        }

        public async override Task InitializeAsync(INavigationParameters parameters)
        {
            System.Collections.Generic.List<WareHouseInfo> warehouses = await _stockService.GetAvailableWarehouses(true);
            // A null warehouse list from the service becomes an empty collection, so later
            // searches over Warehouses do not throw.
            Warehouses = warehouses != null ? new ObservableCollectionExt<WareHouseInfo>(warehouses) : new ObservableCollectionExt<WareHouseInfo>();

            System.Collections.Generic.List<IEnumItemDetail> statuses = FilterService.GetFilterEnumItems<IndmConfirmationStatus>().ToList();

            // The existing Statuses instance is cleared and refilled rather than replaced, so
            // anything bound to it keeps the same object. Only Created, Started and Impediment are
            // kept, so a saved filter holding any other status finds no match in
            // SetActiveFilterProperties and loses it on the next UpdateActiveFilterProperties.
            Statuses.Clear();
            foreach (IEnumItemDetail status in statuses)
            {
                if (status.Value == (int)IndmConfirmationStatus.Created ||
                    status.Value == (int)IndmConfirmationStatus.Started ||
                    status.Value == (int)IndmConfirmationStatus.Impediment)
                {
                    Statuses.Add(status);
                }
            }
        }

        protected override void InitNewFilter()
        {
            // Lists start empty and non-null because UpdateActiveFilterProperties clears and
            // refills them in place. Days starts from the stock settings value, and a null
            // IsOnlyWithMissingMaterial means no chip is selected.
            ActiveFilter = new StockListFilter()
            {
                Warehouses = new System.Collections.Generic.List<WareHouseInfo>(),
                Days = _stockSettings.NumberOfShowedDays,
                Statuses = new System.Collections.Generic.List<IndmConfirmationStatus>(),
                IsOnlyWithMissingMaterial=null,
                SearchedText=null
            };

            FilterName.Value = null;
        }

        protected override void InitBeforeDataLoad()
        {
            // True comes first and false second; SetActiveFilterProperties picks the chip whose
            // ItemValue equals the filter's nullable flag.
            IsMissingMaterialChipItems = new ObservableCollectionExt<ChipItem<bool>>()
            {
                new ChipItem<bool>() { Name = Localizer.GetText("Lbl_StockListFilterIsMissingMaterialTrue"), ItemValue = true, },
                new ChipItem<bool>() { Name = Localizer.GetText("Lbl_StockListFilterIsMissingMaterialFalse"), ItemValue = false, }
            };
        }

        protected override void ClearSelectedFilterProperties()
        {
            SelectedWarehouses.Clear();

            SearchText = null;
        }

        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            SearchText = ActiveFilter.SearchedText;
            Days.Value=   ActiveFilter.Days;

            SelectedWarehouses.Clear();
            foreach (WareHouseInfo warehouse in ActiveFilter.Warehouses)
            {
                // Matched by DisplayValue rather than by reference, so a saved warehouse object
                // need not be the same instance as a loaded one; a saved warehouse absent from the
                // loaded list is dropped without notice.
                WareHouseInfo existingWarehouse = Warehouses.FirstOrDefault(x => x.DisplayValue == warehouse.DisplayValue);
                if (existingWarehouse != null)
                {
                    SelectedWarehouses.Add(existingWarehouse);
                }
            }
            SelectedStatuses.Clear();
            foreach (IndmConfirmationStatus status in ActiveFilter.Statuses)
            {
                // Statuses are matched on their integer value, and the Contains check stops a
                // status listed twice in the filter from being selected twice.
                IEnumItemDetail existingStatus = Statuses.FirstOrDefault(t => t.Value == (int)status);
                if (existingStatus != null && !SelectedStatuses.Contains(existingStatus))
                {
                    SelectedStatuses.Add(existingStatus);
                }
            }

            // Example: IsOnlyWithMissingMaterial true selects the first chip, false selects the
            // second, and null equals neither bool, so no chip is selected.
            SelectedIsMissingMaterialChip = IsMissingMaterialChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsOnlyWithMissingMaterial);
        }


        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;
            ActiveFilter.SearchedText = SearchText;
            ActiveFilter.Days = Days.Value;

            // Lists are refilled in place, so ActiveFilter must already hold non-null lists, as
            // InitNewFilter provides; ToList takes a snapshot of the selection before copying.
            ActiveFilter.Warehouses.Clear();
            foreach (WareHouseInfo warehouse in SelectedWarehouses.ToList())
            {
                ActiveFilter.Warehouses.Add(warehouse);
            }

            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail status in SelectedStatuses)
            {
                ActiveFilter.Statuses.Add((IndmConfirmationStatus)status.Value);
            }

            // With no chip selected this writes null, which SetActiveFilterProperties reads back
            // as no chip, so the choice round-trips.
            ActiveFilter.IsOnlyWithMissingMaterial = SelectedIsMissingMaterialChip?.ItemValue;
        }

        protected override bool IsFilterValid()
        {
            // Validate runs the rules added in AddValidations; with Days.Value at 0 or 2001 the 1
            // to 2000 range rule fails and IsFilterValid returns false.
            Days.Validate();

            return Days.IsValid;
        }


        protected override void AddValidations()
        {
            base.AddValidations();
            int min = 1;
            int max = 2000;
            // The same min and max feed both the rule and the localized message, so the message
            // shows the bounds actually checked.
            Days.Validations.Add(new IsInRangeRule<int>(min, max, Range.Closed) { ValidationMessage = Localizer.GetText("Vld_NumberShouldBeInRange", min, max) });
        }
    }
}
