/*
 * Edits a saved or new filter for the actual-stock list: search text, whether assistant material
 * is shown, and which warehouses are selected. The base class drives the flow through the
 * overrides: InitNewFilter creates an empty filter, SetActiveFilterProperties copies a filter into
 * the bindable properties, and UpdateActiveFilterProperties writes them back. The warehouse
 * choices come from the stock service, and the flag is passed in with the request. Each reload
 * builds new warehouse objects, so the filter's earlier selection is matched back to them by
 * display value.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class ActualStockListFilterViewModel : BaseFilterViewModel<IActualStockListFilter, IActualStockInfo>
	{
		private readonly IStockSettings _stockSettings;
		private readonly ILocalEnvironmentService _localEnvironmentService;
		public string _searchText;
		private bool _canShowAssistantMaterial;
		public ObservableCollectionExt<WareHouseInfo> _warehouses = new ObservableCollectionExt<WareHouseInfo>();
		public ObservableCollectionExt<WareHouseInfo> _selectedWarehouses = new ObservableCollectionExt<WareHouseInfo>();

		public ActualStockListFilterViewModel(
			BaseServices baseServices,
			IActualStockListFilterService filterService,
			IStockService stockService,
			IStockSettings stockSettings,
			ILocalEnvironmentService localEnvironmentService)
			: base(baseServices, filterService)
		{
			Ensure.NotNull(stockService);
			_stockSettings = Ensure.NotNull(stockSettings, nameof(stockSettings));
			_localEnvironmentService = Ensure.NotNull(localEnvironmentService, nameof(localEnvironmentService));
			_stockService = stockService;
		}

		IStockService _stockService { get; }

		public string SearchText
		{
			get { return _searchText; }
			set { SetProperty(ref _searchText, value); }
		}
		public ObservableCollectionExt<WareHouseInfo> Warehouses
		{
			get { return _warehouses; }
			set { SetProperty(ref _warehouses, value); }
		}
		public ObservableCollectionExt<WareHouseInfo> SelectedWarehouses
		{
			get { return _selectedWarehouses; }
			set { SetProperty(ref _selectedWarehouses, value); }
		}
		/// <summary>
		/// Read from the environment service on every access, and no change notification is raised
		/// for it.
		/// </summary>
		public bool IsAssistantFeatureAvailable => _localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants);
		public bool CanShowAssistantMaterial
		{
			get { return _canShowAssistantMaterial; }
			set { SetProperty(ref _canShowAssistantMaterial, value); }
		}

		public override async Task InitializeAsync(Prism.Navigation.INavigationParameters parameters)
		{
			await GetAvailableWarehouses();
		}

		/// <summary>
		/// Replaces the choice list with a fresh one, where a null result gives an empty list, and
		/// then rebuilds SelectedWarehouses from the active filter.
		/// </summary>
		public async Task GetAvailableWarehouses()
		{
			var resultWarehouses = await _stockService.GetAvailableWarehouses(CanShowAssistantMaterial);
			Warehouses = resultWarehouses != null ? new ObservableCollectionExt<WareHouseInfo>(resultWarehouses) : new ObservableCollectionExt<WareHouseInfo>();
			RaisePropertyChanged(nameof(Warehouses));

			SelectedWarehouses.Clear();

			if (ActiveFilter != null)
			{
				// Matching by DisplayValue, not by reference, links the filter's stored entries to
				// the newly loaded objects. A filter holding "North" selects the new "North"
				// instance, and an entry the service no longer returns is dropped from the
				// selection.
				foreach (WareHouseInfo warehouse in ActiveFilter.Warehouses)
				{
					WareHouseInfo matchingWarehouse = Warehouses.FirstOrDefault(x => x.DisplayValue == warehouse.DisplayValue);
					if (matchingWarehouse != null)
					{
						SelectedWarehouses.Add(matchingWarehouse);
					}
				}
			}
		}

		/// <summary>
		/// Starts with an empty warehouse list rather than null, because
		/// UpdateActiveFilterProperties clears and fills that list in place.
		/// </summary>
		protected override void InitNewFilter()
		{
			ActiveFilter = new ActualStockListFilter()
			{
				Warehouses = new System.Collections.Generic.List<WareHouseInfo>(),
				SearchedText = null
			};

			FilterName.Value = null;
		}

		protected override void InitBeforeDataLoad()
		{
		}

		/// <summary>
		/// Only resets the selection, the text and the flag. The loaded warehouse choices stay as
		/// they are.
		/// </summary>
		protected override void ClearSelectedFilterProperties()
		{
			SelectedWarehouses.Clear();
			SearchText = null;
			CanShowAssistantMaterial = false;
		}

		protected override void SetActiveFilterProperties()
		{
			FilterName.Value = ActiveFilter.FilterName;
			SearchText = ActiveFilter.SearchedText;
			// The flag is set before the reload so the warehouse request uses this filter's
			// assistant setting.
			CanShowAssistantMaterial = ActiveFilter.CanShowAssistantMaterial;
			GetAvailableWarehouses();
		}

		protected override void UpdateActiveFilterProperties()
		{
			ActiveFilter.FilterName = FilterName.Value;
			ActiveFilter.SearchedText = SearchText;
			// The existing list is refilled rather than replaced. The ToList snapshot keeps the
			// loop separate from the bound SelectedWarehouses collection.
			ActiveFilter.Warehouses.Clear();
			foreach (var selectedWarehouse in SelectedWarehouses.ToList())
			{
				ActiveFilter.Warehouses.Add(selectedWarehouse);
			}
			ActiveFilter.CanShowAssistantMaterial = CanShowAssistantMaterial;
		}

		/// <summary>
		/// Any combination is accepted, including no warehouses and no search text.
		/// </summary>
		protected override bool IsFilterValid()
		{
			return true;
		}
	}
}
