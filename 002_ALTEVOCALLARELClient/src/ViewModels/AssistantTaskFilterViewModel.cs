/*
 * Edits a saved filter over IMyTask items through status and priority multi-selects, operation
 * types loaded from the order service, and three yes/no flags shown as chips. The base class
 * drives the screen and calls the overrides here. SetActiveFilterProperties copies ActiveFilter
 * into the selection collections the view binds to. UpdateActiveFilterProperties copies those
 * selections back before the filter is saved. Both directions match items by integer enum value or
 * by operation type Id, so the option lists must be filled for saved values to be restored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class AssistantTaskFilterViewModel : BaseFilterViewModel<IAssistantTaskFilter, IMyTask>
    {

        #region Fields

        public ObservableCollectionExt<IEnumItemDetail> _statuses;
        public ObservableCollectionExt<IEnumItemDetail> _priorities;

        /// <summary>
        /// Each chip list holds two options, one for true and one for false, built in
        /// InitBeforeDataLoad. The matching selected chip is null when neither is chosen, which
        /// leaves that flag unfiltered.
        /// </summary>
        public ObservableCollectionExt<ChipItem<bool>> _isReadChipItems;
        public ChipItem<bool> _selectedIsReadChip;
        public ObservableCollectionExt<ChipItem<bool>> _isFixedChipItems;
        public ChipItem<bool> _selectedIsFixedChip;

        public ObservableCollectionExt<ChipItem<bool>> _isServiceChipItems;
        public ChipItem<bool> _selectedIsServiceChip;

        #endregion

        #region Services

        private IServiceOrderItemService OrderService { get; }

        #endregion

        /// <summary>
        /// ClearSelectedFilterProperties empties these collections in place rather than replacing
        /// them.
        /// </summary>
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IEnumItemDetail> _selectedPriorities = new ObservableCollectionExt<IEnumItemDetail>();

        /// <summary>
        /// Filled from OrderService in InitializeAsync; SetActiveFilterProperties resolves saved
        /// operation type ids against this list.
        /// </summary>
        public ObservableCollectionExt<IOperationType> _operationTypes = new ObservableCollectionExt<IOperationType>();
        public ObservableCollectionExt<IOperationType> _selectedOperationTypes = new ObservableCollectionExt<IOperationType>();

        public AssistantTaskFilterViewModel(BaseServices baseServices, IAssistantTaskFilterService filterService, IServiceOrderItemService orderService) : base(baseServices, filterService)
        {
            this.OrderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
        }

        #region NaviProps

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

        public ObservableCollectionExt<IEnumItemDetail> Priorities
        {
            get => _priorities;
            set => SetProperty(ref _priorities, value);
        }

        public ObservableCollectionExt<IEnumItemDetail> SelectedPriorities
        {
            get => _selectedPriorities;
            set => SetProperty(ref _selectedPriorities, value);
        }

        public ObservableCollectionExt<IOperationType> OperationTypes
        {
            get => _operationTypes;
            set => SetProperty(ref _operationTypes, value);
        }

        public ObservableCollectionExt<IOperationType> SelectedOperationTypes
        {
            get => _selectedOperationTypes;
            set => SetProperty(ref _selectedOperationTypes, value);
        }

        public ObservableCollectionExt<ChipItem<bool>> IsReadChipItems
        {
            get => _isReadChipItems;
            set => SetProperty(ref _isReadChipItems, value);
        }

        public ChipItem<bool> SelectedIsReadChip
        {
            get => _selectedIsReadChip;
            set => SetProperty(ref _selectedIsReadChip, value);
        }

        public ObservableCollectionExt<ChipItem<bool>> IsFixedChipItems
        {
            get => _isFixedChipItems;
            set => SetProperty(ref _isFixedChipItems, value);
        }

        public ChipItem<bool> SelectedIsFixedChip
        {
            get => _selectedIsFixedChip;
            set => SetProperty(ref _selectedIsFixedChip, value);
        }

        public ObservableCollectionExt<ChipItem<bool>> IsServiceChipItems
        {
            get => _isServiceChipItems;
            set => SetProperty(ref _isServiceChipItems, value);
        }

        public ChipItem<bool> SelectedIsServiceChip
        {
            get => _selectedIsServiceChip;
            set => SetProperty(ref _selectedIsServiceChip, value);
        }
        #endregion



        #region Protected Methods
        /// <summary>
        /// Statuses and priorities come from the filter service's enum item lists, and operation
        /// types from an awaited call to the order service. Until these are set, there are no items
        /// to match saved filter values against.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            Statuses = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmConfirmationStatus>());
            Priorities = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmPriority>());
            var operationTypes = await OrderService.GetOperationTypes();
            OperationTypes = new ObservableCollectionExt<IOperationType>(operationTypes);
        }

        /// <summary>
        /// Builds the chip lists before filters load, so SetActiveFilterProperties can find the
        /// chip matching each saved flag. Each list pairs a localized label with true and another
        /// with false.
        /// </summary>
        protected override void InitBeforeDataLoad()
        {
            IsReadChipItems = new ObservableCollectionExt<ChipItem<bool>>()
            {
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsReadTrue"), ItemValue = true },
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsReadFalse"), ItemValue = false }
            };
            IsFixedChipItems = new ObservableCollectionExt<ChipItem<bool>>()
            {
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsFixedTrue"), ItemValue = true },
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsFixedFalse"), ItemValue = false }
            };
            IsServiceChipItems = new ObservableCollectionExt<ChipItem<bool>>()
            {
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsServiceTrue"), ItemValue = true },
                new ChipItem<bool> { Name = Localizer.GetText("Lbl_MyTaskFilterIsServiceFalse"), ItemValue = false }
            };
        }

        /// <summary>
        /// Starts a blank filter whose three lists are empty but not null, since
        /// UpdateActiveFilterProperties clears and refills them. Setting FilterName.Value to null
        /// makes the base class's name rule fail until a name is entered.
        /// </summary>
        protected override void InitNewFilter()
        {
            ActiveFilter = new AssistantTaskFilter
            {
                Priorities = new System.Collections.Generic.List<IndmPriority>(),
                Statuses = new System.Collections.Generic.List<IndmConfirmationStatus>(),
                OperationTypes = new System.Collections.Generic.List<string>()
            };
            FilterName.Value = null;
        }

        /// <summary>
        /// Adds no rules of its own, so validity rests on the base class's filter name check.
        /// </summary>
        protected override bool IsFilterValid() => true;

        /// <summary>
        /// Resets only the UI selections; ActiveFilter and FilterName are left as they are.
        /// </summary>
        protected override void ClearSelectedFilterProperties()
        {
            SelectedPriorities.Clear();
            SelectedStatuses.Clear();
            SelectedOperationTypes.Clear();
            SelectedIsReadChip = null;
            SelectedIsFixedChip = null;
            SelectedIsServiceChip = null;
        }
        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            // A null flag matches no chip, because comparing a bool with a null bool? gives false,
            // so the selection stays null. For IsRead = false, the chip with ItemValue false is
            // chosen.
            SelectedIsReadChip = IsReadChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsRead);
            SelectedIsFixedChip = IsFixedChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsFixed);
            SelectedIsServiceChip = IsServiceChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsService);

            // Each saved priority is matched by its int value: a priority stored as 2 selects the
            // item whose Value is 2. Values with no matching item are dropped, and the Contains
            // check keeps a value listed twice from being selected twice.
            foreach (var priority in ActiveFilter.Priorities)
            {
                var selPriority = Priorities.FirstOrDefault(t => t.Value == (int)priority);
                if (selPriority != null && !SelectedPriorities.Contains(selPriority))
                {
                    SelectedPriorities.Add(selPriority);
                }
            }

            foreach (var status in ActiveFilter.Statuses)
            {
                var selStatus = Statuses.FirstOrDefault(t => t.Value == (int)status);
                if (selStatus != null && !SelectedStatuses.Contains(selStatus))
                {
                    SelectedStatuses.Add(selStatus);
                }
            }

            foreach (var type in ActiveFilter.OperationTypes)
            {
                // The filter stores only operation type ids, so types are found by comparing Id
                // strings.
                var selType = OperationTypes.FirstOrDefault(t => t.Id == type);
                if (selType != null && !SelectedOperationTypes.Contains(selType))
                {
                    SelectedOperationTypes.Add(selType);
                }
            }
        }
        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;
            // An unselected chip writes null, meaning that flag is not filtered.
            ActiveFilter.IsRead = SelectedIsReadChip?.ItemValue;
            ActiveFilter.IsFixed = SelectedIsFixedChip?.ItemValue;
            ActiveFilter.IsService = SelectedIsServiceChip?.ItemValue;

            // Clearing first keeps deselected items from surviving. The cast turns each item's int
            // Value back into the enum, so an item with Value 2 is stored as priority 2.
            ActiveFilter.Priorities.Clear();
            foreach (IEnumItemDetail selectedPriority in SelectedPriorities)
            {
                ActiveFilter.Priorities.Add((IndmPriority)selectedPriority.Value);
            }

            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail selectedStatuse in SelectedStatuses)
            {
                ActiveFilter.Statuses.Add((IndmConfirmationStatus)selectedStatuse.Value);
            }

            ActiveFilter.OperationTypes.Clear();
            foreach (IOperationType selectedOperationType in SelectedOperationTypes)
            {
                // Only the Id is stored, matching how SetActiveFilterProperties looks types up
                // again.
                ActiveFilter.OperationTypes.Add(selectedOperationType.Id);
            }
        }

        #endregion
    }
}
