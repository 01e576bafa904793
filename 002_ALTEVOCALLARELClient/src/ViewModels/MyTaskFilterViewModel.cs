/*
 * Edits the filter for the task list: it offers status, priority and operation type options plus
 * five yes/no chip groups, and copies values between those UI selections and ActiveFilter, an
 * IMyTaskFilter. InitializeAsync fills the status and priority lists from enum items and fetches
 * operation types from the order service, while InitBeforeDataLoad builds the chip lists.
 * SetActiveFilterProperties turns the stored filter into selections by matching enum integer
 * values, operation type Ids and chip booleans, and UpdateActiveFilterProperties writes the
 * selections back. InitNewFilter and ClearSelectedFilterProperties reset the filter side and the
 * UI side respectively.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Supplies the task-specific hooks of BaseFilterViewModel; the filter service handed to the
    /// base is reached through FilterService and provides the enum option lists.
    /// </summary>
    public class MyTaskFilterViewModel : BaseFilterViewModel<IMyTaskFilter, IMyTask>
    {
        #region Private members
        /// <summary>
        /// Option lists and single chip selections start null. InitializeAsync and
        /// InitBeforeDataLoad fill them, and the ?. lookups in SetActiveFilterProperties cope with
        /// chip lists that are still null.
        /// </summary>
        public ObservableCollectionExt<IEnumItemDetail> _statuses;
        public ObservableCollectionExt<IEnumItemDetail> _priorities;
        public ObservableCollectionExt<ChipItem<bool>> _isReadChipItems;
        public ChipItem<bool> _selectedIsReadChip;
        public ObservableCollectionExt<ChipItem<bool>> _isFixedChipItems;
        public ChipItem<bool> _selectedIsFixedChip;
        public ObservableCollectionExt<ChipItem<bool>> _isServiceChipItems;
        public ChipItem<bool> _selectedIsServiceChip;
        public ObservableCollectionExt<ChipItem<bool>> _isUnplannedChipItems;
        public ChipItem<bool> _selectedIsUnplannedChip;
        public ObservableCollectionExt<ChipItem<bool>> _isAssistantChipItems;
        public ChipItem<bool> _selectedIsAssistantChip;
        /// <summary>
        /// The selected collections are created up front because the clearing and mapping methods
        /// call Clear, Contains and Add on them without a null check.
        /// </summary>
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IEnumItemDetail> _selectedPriorities = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IOperationType> _operationTypes = new ObservableCollectionExt<IOperationType>();
        public ObservableCollectionExt<IOperationType> _selectedOperationTypes = new ObservableCollectionExt<IOperationType>();

        #endregion

        #region Constructor
        /// <summary>
        /// Throws ArgumentNullException when orderService is null; baseServices and filterService
        /// go to the base class.
        /// </summary>
        public MyTaskFilterViewModel(BaseServices baseServices, IMyTaskFilterService filterService, IServiceOrderItemService orderService) : base(baseServices, filterService)
        {
            OrderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Source of the operation type list that InitializeAsync loads.
        /// </summary>
        private IServiceOrderItemService OrderService { get; }
        public ObservableCollectionExt<IEnumItemDetail> Statuses
        {
            get => _statuses;
            set { SetProperty(ref _statuses, value); }
        }

        public ObservableCollectionExt<IEnumItemDetail> SelectedStatuses
        {
            get => _selectedStatuses;
            set { SetProperty(ref _selectedStatuses, value); }
        }

        public ObservableCollectionExt<IEnumItemDetail> Priorities
        {
            get => _priorities;
            set { SetProperty(ref _priorities, value); }
        }

        public ObservableCollectionExt<IEnumItemDetail> SelectedPriorities
        {
            get => _selectedPriorities;
            set { SetProperty(ref _selectedPriorities, value); }
        }

        public ObservableCollectionExt<IOperationType> OperationTypes
        {
            get => _operationTypes;
            set { SetProperty(ref _operationTypes, value); }
        }

        public ObservableCollectionExt<IOperationType> SelectedOperationTypes
        {
            get => _selectedOperationTypes;
            set { SetProperty(ref _selectedOperationTypes, value); }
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

        public ObservableCollectionExt<ChipItem<bool>> IsUnplannedChipItems
        {
            get => _isUnplannedChipItems;
            set => SetProperty(ref _isUnplannedChipItems, value);
        }

        public ChipItem<bool> SelectedIsUnplannedChip
        {
            get => _selectedIsUnplannedChip;
            set => SetProperty(ref _selectedIsUnplannedChip, value);
        }

        public ObservableCollectionExt<ChipItem<bool>> IsAssistantChipItems
        {
            get => _isAssistantChipItems;
            set => SetProperty(ref _isAssistantChipItems, value);
        }

        public ChipItem<bool> SelectedIsAssistantChip
        {
            get => _selectedIsAssistantChip;
            set => SetProperty(ref _selectedIsAssistantChip, value);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Statuses and Priorities are assigned before the await, so if GetOperationTypes throws
        /// they are already filled while OperationTypes keeps its previous collection, which is
        /// empty at first.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            Statuses = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmConfirmationStatus>());
            Priorities = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmPriority>());
            // Operation types come from the order service rather than from an enum, so later
            // matching uses their string Id instead of an integer value.
            ICollection<IOperationType> ot = await OrderService.GetOperationTypes();
            OperationTypes = new ObservableCollectionExt<IOperationType>(ot);
        }

        /// <summary>
        /// Builds five two-chip groups with localized labels, each offering true and false; having
        /// no selection at all is shown by a null selected chip. Every call creates new collections
        /// and new chip instances.
        /// </summary>
        protected override void InitBeforeDataLoad()
        {
            IsReadChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsReadTrue"),
                    ItemValue = true
                },
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsReadFalse"),
                    ItemValue = false
                }
            };
            IsFixedChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsFixedTrue"),
                    ItemValue = true
                },
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsFixedFalse"),
                    ItemValue = false
                }
            };
            IsServiceChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsServiceTrue"),
                    ItemValue = true
                },
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsServiceFalse"),
                    ItemValue = false
                }
            };
            IsUnplannedChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsUnplannedTrue"),
                    ItemValue = true
                },
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterIsUnplannedFalse"),
                    ItemValue = false
                }
            };
            // Unlike the other groups, these labels name a task role: true is the assistant role
            // and false the normal role, and the chosen value goes to IsAssistantRole.
            IsAssistantChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterTaskRoleAssistant"),
                    ItemValue = true
                },
                new ChipItem<bool>
                {
                    Name = Localizer.GetText("Lbl_MyTaskFilterUserTaskRoleNormal"),
                    ItemValue = false
                }
            };
        }

        #endregion

        /// <summary>
        /// Starts from an empty filter whose three lists are non-null, because
        /// SetActiveFilterProperties enumerates them and UpdateActiveFilterProperties clears and
        /// refills them in place. The yes/no flags are not assigned here.
        /// </summary>
        protected override void InitNewFilter()
        {
            ActiveFilter = new MyTaskFilter
            {
                Priorities = new List<IndmPriority>(),
                Statuses = new List<IndmConfirmationStatus>(),
                OperationTypes = new List<string>()
            };

            FilterName.Value = null;
        }

        /// <summary>
        /// Every combination of selections is accepted, including none at all.
        /// </summary>
        protected override bool IsFilterValid()
        {
            return true;
        }

        /// <summary>
        /// Resets only the UI side and leaves ActiveFilter unchanged. A chip selection set to null
        /// here is later written back as a null flag.
        /// </summary>
        protected override void ClearSelectedFilterProperties()
        {
            SelectedPriorities.Clear();
            SelectedStatuses.Clear();
            SelectedOperationTypes.Clear();
            SelectedIsReadChip = null;
            SelectedIsFixedChip = null;
            SelectedIsServiceChip = null;
            SelectedIsUnplannedChip = null;
            SelectedIsAssistantChip = null;
        }

        /// <summary>
        /// Maps the stored filter onto the option lists, so the lists must already be loaded:
        /// Priorities, Statuses and OperationTypes are used without a null check whenever the
        /// filter has entries for them. Items are added to the selections rather than replacing
        /// them, so earlier selections remain unless ClearSelectedFilterProperties ran first.
        /// </summary>
        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            // A chip is selected only when its ItemValue equals the nullable flag. A null IsRead
            // matches neither true nor false, so no chip is selected.
            SelectedIsReadChip = IsReadChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsRead);
            SelectedIsFixedChip = IsFixedChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsFixed);
            SelectedIsServiceChip = IsServiceChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsService);
            SelectedIsUnplannedChip = IsUnplannedChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsUnplanned);
            SelectedIsAssistantChip = IsAssistantChipItems?.FirstOrDefault(t => t.ItemValue == ActiveFilter.IsAssistantRole);

            // Enum values are matched by their integer value; for example, a priority whose int
            // value is 2 selects the item with Value 2. Values with no matching option are
            // skipped, and the Contains check stops a value listed twice from being selected
            // twice.
            foreach (IndmPriority p in ActiveFilter.Priorities)
            {
                IEnumItemDetail priority = Priorities.FirstOrDefault(t => t.Value == (int)p);
                if (priority != null && !SelectedPriorities.Contains(priority))
                    SelectedPriorities.Add(priority);
            }

            foreach (IndmConfirmationStatus status in ActiveFilter.Statuses)
            {
                IEnumItemDetail st = Statuses.FirstOrDefault(t => t.Value == (int)status);
                if (st != null && !SelectedStatuses.Contains(st))
                    SelectedStatuses.Add(st);
            }

            foreach (string ot in ActiveFilter.OperationTypes)
            {
                // Operation types are matched by string Id, and an Id that is not in the loaded
                // list is left out of the selection.
                IOperationType opTyp = OperationTypes.FirstOrDefault(t => t.Id == ot);
                if (opTyp != null && !SelectedOperationTypes.Contains(opTyp))
                    SelectedOperationTypes.Add(opTyp);
            }
        }

        /// <summary>
        /// Writes the selections back into the same ActiveFilter instance. Each list is cleared and
        /// rebuilt from the selections alone, so a stored value that SetActiveFilterProperties
        /// could not match is lost here. A chip group with no selection yields null.
        /// </summary>
        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;
            ActiveFilter.IsRead = SelectedIsReadChip?.ItemValue;
            ActiveFilter.IsFixed = SelectedIsFixedChip?.ItemValue;
            ActiveFilter.IsService = SelectedIsServiceChip?.ItemValue;
            ActiveFilter.IsUnplanned = SelectedIsUnplannedChip?.ItemValue;
            ActiveFilter.IsAssistantRole = SelectedIsAssistantChip?.ItemValue;
            ActiveFilter.Priorities.Clear();
            // Each int Value is cast back to the enum, which reverses the match made in
            // SetActiveFilterProperties.
            foreach (IEnumItemDetail item in SelectedPriorities)
                ActiveFilter.Priorities.Add((IndmPriority)item.Value);
            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail item in SelectedStatuses)
                ActiveFilter.Statuses.Add((IndmConfirmationStatus)item.Value);
            ActiveFilter.OperationTypes.Clear();
            foreach (IOperationType item in SelectedOperationTypes)
                ActiveFilter.OperationTypes.Add(item.Id);
        }
    }
}
