/*
 * Edits a single expense: its title, price, currency, cost type, and a label with its document
 * count. OnNavigatedToExecuteAsync takes the expense from the navigation parameters.
 * LoadItemToPropertiesAsync then reloads it when it has an id and fills the lookup lists, and
 * UpdateItemFromPropertiesAsync copies the edited values back before SaveItemAsync stores them.
 * Each edited field is a ValidatableObject, and AddValidations gives it its rules. The combined
 * result goes into IsValid, which gates the documents command.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Range = ALTEVO.CALLAREL.Client.Validations.Range;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class ExpenseEditViewModel : BaseEditViewModel<Expense>
	{
		private readonly Lazy<IAttachmentService> _attachmentService;
		private readonly Lazy<IExpenseService> _expenseService;

		private ObservableCollectionExt<Attachment> _attachments = new ObservableCollectionExt<Attachment>();
		private ValidatableObject<IsdmConfigurationCurrency> _currency = new ValidatableObject<IsdmConfigurationCurrency>();
		private ObservableCollectionExt<IsdmConfigurationCurrency> _currencies = new ObservableCollectionExt<IsdmConfigurationCurrency>();
		private DelegateCommand _editDocumentsCommand;
		private string _relatedResourceId;
		private ValidatableObject<decimal?> _price = new ValidatableObject<decimal?>();
		private string _documents;
		private ValidatableObject<string> _expenseTitle = new ValidatableObject<string>();
		private ObservableCollectionExt<ICostType> _costTypes = new ObservableCollectionExt<ICostType>();
		private ValidatableObject<ICostType> _selectedCostType = new ValidatableObject<ICostType>();

		public ExpenseEditViewModel(BaseServices baseServices,
			Lazy<IExpenseService> expenseService,
			Lazy<IAttachmentService> attachmentService)
			: base(baseServices)
		{
			_expenseService = expenseService ?? throw new ArgumentNullException(nameof(expenseService));
			_attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
		}

		public ObservableCollectionExt<Attachment> Attachments
		{
			get { return _attachments; }
			set { SetProperty(ref _attachments, value); }
		}

		public ValidatableObject<IsdmConfigurationCurrency> Currency
		{
			get { return _currency; }
			set { SetProperty(ref _currency, value); }
		}

		public ObservableCollectionExt<IsdmConfigurationCurrency> Currencies
		{
			get { return _currencies; }
			set { SetProperty(ref _currencies, value); }
		}

		public ValidatableObject<decimal?> Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		public string Documents
		{
			get { return _documents; }
			set { SetProperty(ref _documents, value); }
		}

		public ValidatableObject<string> ExpenseTitle
		{
			get { return _expenseTitle; }
			set { SetProperty(ref _expenseTitle, value); }
		}

		public ObservableCollectionExt<ICostType> CostTypes
		{
			get { return _costTypes; }
			set { SetProperty(ref _costTypes, value); }
		}

		public ValidatableObject<ICostType> SelectedCostType
		{
			get { return _selectedCostType; }
			set { SetProperty(ref _selectedCostType, value); }
		}

		/// <summary>
		/// Created once and cached. It is enabled only while the view model is not busy and the
		/// fields are valid, and it re-evaluates whenever IsBusy or IsValid changes.
		/// </summary>
		public DelegateCommand EditDocumentsCommand => _editDocumentsCommand ?? (_editDocumentsCommand = new DelegateCommand(async () => { await _EditDocumentsCommandExecute(); }, () => !IsBusy && IsValid).ObservesProperty(() => IsValid).ObservesProperty(() => IsBusy));

		private async Task _EditDocumentsCommandExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, "ExpenseEditViewModel - Edit documents");
			// Marks the leave behaviour as AutoSave before opening the attachment list for the
			// current item.
			OnEditLeave = OnEditLeaveBehaviour.AutoSave;
			await NavigationService.NavigateToAsync<Expense>("AttachmentListPage", Item);
		}

		protected override Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
		{
			var expense = NavigationService.GetParameterValue<Expense>(parameters);
			// With no expense in the parameters, the current Item is kept.
			if (expense != null)
			{
				Item = expense;
				_relatedResourceId = Item.ResourceAllocationId;
			}
			return Task.CompletedTask;
		}

		protected override async Task LoadItemToPropertiesAsync()
		{
			int documentsCount = 0;
			// A new expense without an id skips the reload, so its document count stays 0.
			if (Item?.Id != null)
			{
				Item = await _expenseService.Value.GetExpenseAsync(Item.Id);
				documentsCount = await _expenseService.Value.GetExpenseDocumentsCount(Item);
			}

			var currencies = await _expenseService.Value.GetCurrencies();
			Currencies.Reset(currencies);
			// Picks the currency whose GedmLocalId equals the item's CurrencyId, or else the first
			// currency. For example, if CurrencyId matches none of the list, the first currency
			// becomes the default, and with an empty list the value is null.
			Currency.Value = Currencies.FirstOrDefault(x => x.GedmLocalId == Item?.CurrencyId) ?? Currencies.FirstOrDefault();

			var costTypesResult = await _expenseService.Value.GetCostTypesAsync();
			if (costTypesResult != null)
			{
				CostTypes.Reset(costTypesResult);
			}
			// Without any cost types the expense cannot pass the required cost-type rule. The user
			// is told and the page navigates back, and the remaining fields are left unfilled.
			if (!costTypesResult.Any())
			{
				await ShowErrorAsync(Localizer.GetText("Dlg_CostTypesDataMissingInfo"), Localizer.GetText("Dlg_CostTypesDataMissing"));
				await NavigationService.NavigateBackAsync();
				return;
			}

			if (Item.CostType != null)
			{
				// The match is by Id because the item's cost type and the loaded list are separate
				// objects. With no match the selection is null.
				SelectedCostType.Value = CostTypes.FirstOrDefault(t => t.Id == Item.CostType?.Id);
			}
			ExpenseTitle.Value = Item.Name;
			Price.Value = Item.Price;
			Documents = Localizer.GetText("Lbl_DocumentsCount", documentsCount);
		}

		protected override Task UpdateItemFromPropertiesAsync()
		{
			Item.Name = ExpenseTitle.Value;
			Item.Price = Price.Value;
			// With no currency selected, CurrencyId is set to null.
			Item.CurrencyId = Currency?.Value?.GedmLocalId;
			Item.CostType = SelectedCostType?.Value;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns true on success. A failure is logged at high priority and shown to the user, and
		/// the method returns false. The finally block clears the busy state on both paths.
		/// </summary>
		protected override async Task<bool> SaveItemAsync()
		{
			try
			{
				SetIsBusy(Localizer.GetText("Bsy_Saving"));
				await _expenseService.Value.SaveExpenseAsync(Item);
				return true;
			}
			catch (Exception ex)
			{
				Logger.Log(AnalyticsName.DataSave, $"Save {typeof(Expense)} failed.", ex, LogPriority.High);
				await ShowExceptionAsync(ex, Localizer.GetText("Err_DataSaveFailed"));
				return false;
			}
			finally
			{
				SetIsNotBusy();
			}
		}

		protected override Task ValidateItemCommandExecuteAsync()
		{
			// Each Validate call runs on its own line before the results are combined. A single &&
			// chain would stop at the first failure, and the later fields would not get their
			// messages.
			var validateExpenseTitleResult = ExpenseTitle.Validate();
			var validatePriceResult = Price.Validate();
			var validateCurrencyResult = Currency.Validate();
			var validateCostTypeResult = SelectedCostType.Validate();
			IsValid = validatePriceResult && validateCurrencyResult && validateExpenseTitleResult && validateCostTypeResult;

			return Task.CompletedTask;
		}

		protected override void AddValidations()
		{
			// The price is limited to the range from 0 to decimal.MaxValue with Range.Open, and it
			// is also required and checked by a further numeric range rule.
			Price.Validations.Add(new IsInRangeRule<decimal?>(0, decimal.MaxValue, Range.Open) { ValidationMessage = Localizer.GetText("Vld_ExpensePriceGreateThanZero") });
			Price.Validations.Add(new IsNotNullOrEmptyRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_ExpensePriceIsRequired") });
			Price.Validations.Add(new IsInAzureRangeRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange") });

			ExpenseTitle.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_ExpenseTitle") });

			Currency.Validations.Add(new IsNotNullOrEmptyRule<IsdmConfigurationCurrency> { ValidationMessage = Localizer.GetText("Vld_ExpenseCurrency") });

			SelectedCostType.Validations.Add(new IsNotNullOrEmptyRule<ICostType> { ValidationMessage = Localizer.GetText("Vld_CostTypeRequired") });
		}
	}
}
