/*
 * Shared base for screens that edit a filter of type K over items of type T. On navigation it
 * builds lookup data, loads the saved filters from the filter service, picks the active one and
 * copies it into ActiveFilter. ActiveFilter is the single working object that the form edits and
 * that Apply, Deactivate and Delete pass to the service. Subclasses supply the form-specific steps
 * through the abstract methods: clearing and restoring selections, building a blank filter and
 * writing selections back. Choosing a filter reruns the copy through the SelectedFilter setter,
 * and the filter name check gates the Apply command.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public abstract class BaseFilterViewModel<K, T> : BaseViewModel where K : IEntityFilter<T>
    {
        #region Services

        protected IFilterService<K, T> FilterService { get; }

        #endregion

        #region Fields

        private K _selectedFilter;
        private K _activeFilter;
        private ObservableCollectionExt<K> _filters = new ObservableCollectionExt<K>();
        private ValidatableObject<string> _filterName = new ValidatableObject<string>();
        private bool _isValid;

        private DelegateCommand _addFilterCommand;
        private DelegateCommand _applyCommand;
        private DelegateCommand _clearCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _deactivateCommand;
        private DelegateCommand _validateFilterCommand;

        #endregion

        #region Constructor
        public BaseFilterViewModel(BaseServices baseServices, IFilterService<K, T> filterService) : base(baseServices)
        {
            FilterService = filterService ?? throw new ArgumentNullException(nameof(filterService));
            // Keeps IsFilterPickerVisible in step with the list; Destroy removes this handler.
            Filters.CollectionChanged += Filters_CollectionChanged;
        }
        #endregion

        #region Abstract Methods

        protected abstract void ClearSelectedFilterProperties();
        protected abstract void InitNewFilter();
        protected abstract void InitBeforeDataLoad();
        protected abstract void SetActiveFilterProperties();
        protected abstract void UpdateActiveFilterProperties();
        protected abstract bool IsFilterValid();


        #endregion

        #region NaviProps

        public ObservableCollectionExt<K> Filters
        {
            get => _filters;
            set => SetProperty(ref _filters, value);
        }

        /// <summary>
        /// The callback runs only when the value actually changes, as with Prism's SetProperty.
        /// Null starts a new filter. Otherwise ActiveFilter is created if missing and filled from
        /// the selected filter through CopyPropertiesTo. Selections are cleared first so the
        /// previous filter's values do not linger before SetActiveFilterProperties restores the new
        /// ones.
        /// </summary>
        public K SelectedFilter
        {
            get => _selectedFilter;
            set => SetProperty(ref _selectedFilter, value, () =>
            {
                ClearSelectedFilterProperties();
                if (value is null)
                {
                    InitNewFilter();
                }
                else
                {
                    if (ActiveFilter is null)
                    {
                        InitNewFilter();
                    }

                    SelectedFilter.CopyPropertiesTo(ActiveFilter);
                }
                SetActiveFilterProperties();
                RaisePropertyChanged(nameof(IsActive));
            });
        }

        public K ActiveFilter
        {
            get => _activeFilter;
            set => SetProperty(ref _activeFilter, value);
        }

        public ValidatableObject<string> FilterName
        {
            get => _filterName;
            set => SetProperty(ref _filterName, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public bool IsFilterPickerVisible => Filters.Any();
        /// <summary>
        /// False when there is no ActiveFilter.
        /// </summary>
        public bool IsActive => ActiveFilter?.IsActive == true;
        public bool CanDeleteFilter => SelectedFilter is not null;
        #endregion

        #region Commands

        public DelegateCommand AddFilterCommand =>
            _addFilterCommand ?? (_addFilterCommand = new DelegateCommand(_AddFilterCommandExecute));

        /// <summary>
        /// Enabled only while IsValid is true, which _ValidateFilterCommandExecute sets.
        /// </summary>
        public DelegateCommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new DelegateCommand(async () => await _ApplyCommandExecute())
            .ObservesCanExecute(() => IsValid));

        public DelegateCommand ClearCommand =>
            _clearCommand ?? (_clearCommand = new DelegateCommand(_ClearCommandExecute));

        /// <summary>
        /// Re-evaluated whenever SelectedFilter changes, so Delete needs a filter picked.
        /// </summary>
        public DelegateCommand DeleteCommand => _deleteCommand ?? (_deleteCommand
            = new DelegateCommand(
                async () => await _DeleteCommandExecute(),
                () => CanDeleteFilter)
            .ObservesProperty(() => SelectedFilter));

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await _CancelCommandExecute()));

        /// <summary>
        /// Enabled only while the working filter is marked active.
        /// </summary>
        public DelegateCommand DeactivateCommand => _deactivateCommand ?? (_deactivateCommand
            = new DelegateCommand(async () => await _DeactivateCommandExecute()).ObservesCanExecute(() => IsActive));

        public DelegateCommand ValidateFilterCommand => _validateFilterCommand ?? (_validateFilterCommand = new DelegateCommand(_ValidateFilterCommandExecute));

        #endregion

        #region Methods

        /// <summary>
        /// Going through the setter triggers InitNewFilter. If SelectedFilter is already null,
        /// nothing changes and the form keeps its current values.
        /// </summary>
        private void _AddFilterCommandExecute()
        {
            SelectedFilter = default;
        }

        /// <summary>
        /// Selections must be written into ActiveFilter before the upsert, or the saved filter
        /// would keep the values it was loaded with.
        /// </summary>
        private async Task _ApplyCommandExecute()
        {
            ActiveFilter.IsActive = true;
            UpdateActiveFilterProperties();
            await FilterService.UpsertFilterAsync(ActiveFilter);
            await NavigationService.NavigateBackAsync();
        }

        private void _ClearCommandExecute()
        {
            ClearSelectedFilterProperties();
            ActiveFilter.Reset();
        }

        private async Task _CancelCommandExecute()
        {
            await NavigationService.NavigateBackAsync();
        }

        private async Task _DeleteCommandExecute()
        {
            // Captured first because setting SelectedFilter to default below calls InitNewFilter,
            // which can replace ActiveFilter and clear its name before the confirmation message is
            // built.
            string deletedFilterName = ActiveFilter.FilterName;
            try
            {
                await FilterService.DeleteFilter(ActiveFilter);
                Filters.Remove(SelectedFilter);
                SelectedFilter = default;
                
            }
            catch (Exception ex)
            {
                // On failure, the error is logged and shown, and the method returns before the
                // dialog.
                Logger.Log(AnalyticsName.Error, "Filter delete failed", e: ex, LogPriority.High);
                await ShowErrorAsync(Localizer.GetText("Msg_FilterDeleteFailed", ActiveFilter.FilterName));
                return;
            }
            // The dialog reports the deletion and asks whether to leave the screen; answering yes
            // navigates back.
            bool navigateBack = await ShowDialogAsync(
                                    title: Localizer.GetText("Dlg_Info"),
                                    message: Localizer.GetText("Msg_FilterDeleted", deletedFilterName),
                                    cancellationButtonText: Localizer.GetText("Dlg_No"),
                                    acceptButtonText: Localizer.GetText("Dlg_Yes"));
            if (navigateBack)
            {
                await NavigationService.NavigateBackAsync();
            }
        }

        public async Task _DeactivateCommandExecute()
        {
            ActiveFilter.IsActive = false;
            await FilterService.UpsertFilterAsync(ActiveFilter);
            await NavigationService.NavigateBackAsync();
        }

        private void Filters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(IsFilterPickerVisible));
        }

        /// <summary>
        /// Order matters. Lookup lists are built before loading so restored values can be matched,
        /// and rules are added after loading. The immediate validation then sets IsValid so Apply
        /// starts in the right state.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            InitBeforeDataLoad();
            await _LoadData();
            AddValidations();
            ValidateFilterCommand.Execute();
        }

        /// <summary>
        /// When IsNullOrEmpty reports no filters, a blank filter is started. Otherwise the list is
        /// refreshed and the first filter marked IsActive is selected, which runs the
        /// SelectedFilter setter; if none is active, a blank filter is started.
        /// SetActiveFilterProperties runs at the end in every case, so the form shows whichever
        /// ActiveFilter was chosen.
        /// </summary>
        private async Task _LoadData()
        {
            ICollection<K> filters = await FilterService.GetFiltersAsync();

            ClearSelectedFilterProperties();

            if (filters.IsNullOrEmpty())
            {
                InitNewFilter();
            }
            else
            {
                Filters.Reset(filters);
                SelectedFilter = Filters.FirstOrDefault(t => t.IsActive);
                if (SelectedFilter is null)
                {
                    InitNewFilter();
                }
            }
            SetActiveFilterProperties();
        }

        protected virtual void AddValidations()
        {
            _filterName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Localizer.GetText("Vld_FilterNameEmpty")
            });
        }

        /// <summary>
        /// The name is validated into a local first so its rule always runs and refreshes its
        /// message. IsValid is true only when both checks pass.
        /// </summary>
        private void _ValidateFilterCommandExecute()
        {
            bool isFilterNameValid = _filterName.Validate();
            IsValid = IsFilterValid() & isFilterNameValid;
        }

        /// <summary>
        /// Unsubscribes the constructor's handler before the base cleanup.
        /// </summary>
        public override void Destroy()
        {
            Filters.CollectionChanged -= Filters_CollectionChanged;
            base.Destroy();
        }


        #endregion
    }
}
