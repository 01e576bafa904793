/*
 * Lists the expenses of one working time and handles adding, opening, searching and deleting them.
 * The working time comes from the navigation parameters in InitializeAsync. Loading happens on
 * each navigation to the page and again whenever a DataSyncEndedEvent arrives after the page has
 * appeared. Adding and opening both navigate to ExpenseEditPage, while deleting goes through the
 * expense service one item at a time.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class ExpenseListViewModel : BaseListViewModel<Expense>
	{
		private readonly Lazy<IExpenseService> _expenseService;
		DataSyncEndedEvent _dataSyncEndedEvent;
		private ObservableCollectionExt<Expense> _items = new ObservableCollectionExt<Expense>();
		private Expense _selectedItem;
		private WorkingTime _workingTime;

		public ExpenseListViewModel(BaseServices baseServices, Lazy<IExpenseService> expenseService, ISortSettings sortSettings) : base(baseServices, sortSettings)
		{
			_expenseService = expenseService ?? throw new ArgumentNullException(nameof(expenseService));

			_dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();

			SortGroupId = PredefinedSortGroup.SortGroupExpensesId;

			// An empty search matches everything. Otherwise the name is compared in lower case,
			// and the price's current-culture text is checked for the search text. For example,
			// "tax" matches "Taxi", and "2.5" matches a price of 12.5 where the culture uses a dot
			// as the separator.
			SearchPredicate = exp => string.IsNullOrEmpty(SearchText) ||
									exp.Name.ToLowerSafe().Contains($"{SearchText.ToLower()}") ||
									(exp.Price.HasValue && exp.Price.Value.ToString().Contains($"{SearchText.ToLower()}"));
		}

		public override ObservableCollectionExt<Expense> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		public Expense SelectedItem
		{
			get { return _selectedItem; }
			set { SetProperty(ref _selectedItem, value); }
		}

		public override async Task InitializeAsync(INavigationParameters parameters)
		{
			await base.InitializeAsync(parameters);

			// Stored for every later load and add. Without it, _LoadData does nothing.
			_workingTime = NavigationService.GetParameterValue<WorkingTime>(parameters);
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			LoadItemsCommand.Execute();
		}

		public override void OnAppearing()
		{
			base.OnAppearing();

			//Handling sync ended event for refreshing data propertyly
			StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(() => LoadItemsCommand.Execute()));
		}

		public override async Task LoadItemsCommandExecuteAsync()
		{
			Logger.LogActivity(AnalyticsName.Command, "ExpenseListViewModel - Load data");
			// The load runs through RunSafe from the base class.
			await RunSafe(_LoadData());
		}

		private async Task _LoadData()
		{
			if (_workingTime == null) { return; }

			if (_workingTime != null)
			{
				var expenses = await _expenseService.Value.GetExpensesAsync(_workingTime);
				if (expenses != null)
				{
					// Items is reset in place only when the service returns a list, so a null
					// result keeps the current items.
					Items.Reset(expenses);
				}
			}
		}

		private DelegateCommand _addExpenseCommand;
		private DelegateCommand<Expense> _itemTappedCommand;
		private DelegateCommand _deleteExpensesCommand;

		public DelegateCommand AddExpenseCommand => _addExpenseCommand ?? (_addExpenseCommand = new DelegateCommand(async () => { await _AddExpenseCommandExecute(); }));
		public DelegateCommand<Expense> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<Expense>(async (e) => { await _ItemTappedCommandExecute(e); }));
		/// <summary>
		/// Enabled only while not busy and at least one item is selected, and it re-evaluates when
		/// either value changes.
		/// </summary>
		public DelegateCommand DeleteExpensesCommand => _deleteExpensesCommand ?? (_deleteExpensesCommand = new DelegateCommand(async () => { await _DeleteExpensesCommandExecute(); }, () => !IsBusy && IsAnySelected).ObservesProperty(() => IsBusy).ObservesProperty(() => IsAnySelected));

		private async Task _AddExpenseCommandExecute()
		{
			// The service creates the expense for the current working time, and the editor then
			// opens with it.
			var expense = await _expenseService.Value.CreateExpenseAsync(_workingTime);
			await NavigationService.NavigateToAsync<Expense>("ExpenseEditPage", expense);
		}

		private async Task _DeleteExpensesCommandExecute()
		{
			if (!IsAnySelected)
			{
				return;
			}

			var toRemove = new System.Collections.Generic.List<Expense>();

			SetIsBusy(Localizer.GetText("Bsy_Deleting"));
			try
			{
				// Deletes run one after another over a snapshot of the selected items. Each
				// success is queued for removal, and each failure shows its result and moves on to
				// the next item. An exception ends the loop, but the items already deleted are
				// still removed below.
				foreach (var item in Items.Where(x => x.IsSelected).ToList())
				{
					var result = await _expenseService.Value.DeleteExpenseAsync(item);
					if (result.IsSuccess)
					{
						toRemove.Add(item);
					}
					else
					{
						await ShowResultAsync(result);
					}
				}
			}
			catch
			{
				// ignored
			}
			finally
			{
				SetIsNotBusy();
			}
			// All deleted items are removed in one step with a Reset notification once the busy
			// state has cleared, and the selection is then emptied.
			Items?.RemoveRange(toRemove, System.Collections.Specialized.NotifyCollectionChangedAction.Reset);

			SelectedItem = null;
		}

		private async Task _ItemTappedCommandExecute(Expense expense)
		{
			// The editor opens only while the list is in multiple-selection mode, and a tap in any
			// other mode is ignored.
			if (SelectMode != Syncfusion.ListView.XForms.SelectionMode.Multiple)
			{
				return;
			}

			Logger.LogActivity(AnalyticsName.Command, "ExpenseListViewModel - Open");
			await NavigationService.NavigateToAsync<Expense>("ExpenseEditPage", expense);
		}

		/// <summary>
		/// Clears the cached commands so that a later access to their properties creates new
		/// instances.
		/// </summary>
		public override void Destroy()
		{
			_addExpenseCommand = null;
			_itemTappedCommand = null;
			_deleteExpensesCommand = null;
			base.Destroy();
		}
	}
}
