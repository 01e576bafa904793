/*
 * Edits how many days the stock list shows and how it is grouped. On arrival both values are read
 * from the stock settings, and Days gets a 1–2000 range rule. On leaving, the grouping mode is
 * always written back, while the day count is written only when it is valid and differs from the
 * stored value. ValidateInputsCommand re-runs the Days rules on demand.
 */
using Prism.Commands;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsStocklistViewModel : BaseSettingsViewModel
    {
        #region Fields

        private ValidatableObject<decimal> _days = new ValidatableObject<decimal>();
        private StocklistGroupingMode _selectedStocklistGroupingMode;
        private DelegateCommand _validateInputsCommand;

        #endregion

        #region Constructors

        public SettingsStocklistViewModel(BaseServices baseServices, IStockSettings stockSettings)
            : base(baseServices, stockSettings)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the same object passed to the base constructor as the application settings,
        /// which is why the cast holds.
        /// </summary>
        IStockSettings _stockSettings => (IStockSettings)AppSettings;

        public ValidatableObject<decimal> Days
        {
            get { return _days; }
            set { SetProperty(ref _days, value); }
        }

        public StocklistGroupingMode SelectedStocklistGroupingMode
        {
            get { return _selectedStocklistGroupingMode; }
            set { SetProperty(ref _selectedStocklistGroupingMode, value); }
        }

        public DelegateCommand ValidateInputsCommand => _validateInputsCommand ?? (_validateInputsCommand = new DelegateCommand(() => _Validate()));

        #endregion

        #region Overrides

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Values are loaded before the rule is attached, so assigning Days.Value does not run
            // against the range rule.
            _InitValues();
            _AddValidations();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // The decimal is truncated for both the comparison and the store, so 12.7 is saved as
            // 12. An out-of-range value such as 0 or 2500 leaves the stored count unchanged.
            if (Days.IsValid && (int)Days.Value != _stockSettings.NumberOfShowedDays)
            {
                _stockSettings.NumberOfShowedDays = (int)Days.Value;
            }

            _stockSettings.StocklistGroupingMode = SelectedStocklistGroupingMode;
        }

        #endregion

        #region Private Methods

        private void _InitValues()
        {
            SelectedStocklistGroupingMode = _stockSettings.StocklistGroupingMode;
            Days.Value = _stockSettings.NumberOfShowedDays;
        }

        private void _AddValidations()
        {
            decimal min = 1;
            decimal max = 2000;

            // The localized message takes min and max as format arguments, so the limits appear in
            // the text.
            Days.Validations.Add(new IsInRangeRule<decimal>(min, max) { ValidationMessage = Localizer.GetText("Vld_NumberShouldBeInRange", min, max) });
        }

        private void _Validate()
        {
            _days.Validate();
        }

        #endregion
    }
}
