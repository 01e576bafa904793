/*
 * Shows a searchable list of service orders. InitializeAsync keeps any list passed as a navigation
 * parameter, and OnNavigatedTo then shows that list or, if none was passed, runs LoadItemsCommand.
 * The load path synchronizes through the order service and then fills Items from it. A passed list
 * is only used if InitializeAsync has run before OnNavigatedTo.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class ServiceOrderListViewModel : BaseListViewModel<ServiceOrder>
	{
		private List<ServiceOrder> _serviceOrders;
		private readonly IServiceOrderService _orderService;

		private ObservableCollectionExt<ServiceOrder> _items = new ObservableCollectionExt<ServiceOrder>();

		private DelegateCommand<ServiceOrder> _itemTappedCommand;

		public ServiceOrderListViewModel(Services.BaseServices baseServices, IServiceOrderService orderService, ISortSettings sortSettings)
			: base(baseServices, sortSettings)
		{
			_orderService = orderService ?? throw new ArgumentNullException(nameof(orderService));

			SortGroupId = PredefinedSortGroup.SortGroupServiceSystemsId;

			// The search text is matched case-insensitively against Name followed directly by
			// Reference. For example, Name "Pump" and Reference "42" give "pump42", which matches
			// "p4". A null item or a non-ServiceOrder gives an empty string, so it never matches a
			// non-empty search.
			SearchPredicate = obj =>
			{
				if (string.IsNullOrEmpty(SearchText))
				{
					return true;
				}
				var i = obj as ServiceOrder;
				return (i?.Name + i?.Reference).ToLower().Contains(SearchText.ToLower());
			};
		}

		public override sealed ObservableCollectionExt<ServiceOrder> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		public DelegateCommand<ServiceOrder> ItemTappedCommand
		{
			get => _itemTappedCommand ??= new DelegateCommand<ServiceOrder>(async (m) => await _Open(m));
			set => SetProperty(ref _itemTappedCommand, value);
		}

		private Task _Open(ServiceOrder serviceOrder)
		{
			// A tap only logs an activity, and only in Multiple selection mode. In every mode
			// nothing is opened.
			if (SelectMode != SelectionMode.Multiple)
			{
				return Task.CompletedTask;
			}

			Logger.LogActivity(AnalyticsName.Command, nameof(ServiceOrderListViewModel) + " - Open");

			return Task.CompletedTask;
		}

		public async override Task LoadItemsCommandExecuteAsync()
		{
			await RunSafe(_LoadServiceOrders());

		}

		private async Task _LoadServiceOrders()
		{
			// The synchronization finishes before the orders are read, so the list is read after
			// it.
			await _orderService.SynchronizeAsync(false);

			var serviceOrders = await _orderService.GetServiceOrders();
			// A null result leaves the current Items untouched.
			if (serviceOrders is { })
			{
				Items.Reset(serviceOrders);
				Logger.Log(AnalyticsName.DataLoad, $"{Items.Count} Service orders loaded.");
			}
		}

		public override async Task InitializeAsync(INavigationParameters parameters)
		{
			var serviceOrders = NavigationService.GetParameterValue<List<ServiceOrder>>(parameters);
			// A missing parameter leaves any previously stored list in place.
			if (serviceOrders is { })
			{
				_serviceOrders = serviceOrders;
			}
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// A list passed in takes priority, and the service is queried only when none was
			// given.
			if (_serviceOrders is { })
			{
				Items.Reset(_serviceOrders);
			}
			else
			{
				LoadItemsCommand.Execute();
			}
		}

		public override void Destroy()
		{
			// Drops the lazily created command so its delegate, which captures this instance, is
			// released.
			_itemTappedCommand = null;
			base.Destroy();
		}

	}
}
