/*
 * Edits a working-time filter by mapping between the filter object and the screen's selectable
 * option lists. The filter stores a name, a start date, an end date and lists of enum values.
 * InitializeAsync loads the status and kind-of-work options from the filter service.
 * SetActiveFilterProperties copies a stored filter onto the screen, UpdateActiveFilterProperties
 * writes the screen back into ActiveFilter, and ClearSelectedFilterProperties restores the
 * defaults. The options must be loaded before a stored filter is shown, because selections are
 * looked up in them.
 */
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class WorkingTimeFilterViewModel : BaseFilterViewModel<IWorkingTimeFilter, WorkingTime>
    {
        public ObservableCollectionExt<IEnumItemDetail> _statuses;
        public ObservableCollectionExt<IEnumItemDetail> _kindOfWorks;

        /// <summary>
        /// The default range runs from today's midnight to the next midnight, covering exactly one
        /// day.
        /// </summary>
        public DateTime? _filterStart = DateTime.Today;
        public DateTime? _filterEnd = DateTime.Today.AddDays(1);
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IEnumItemDetail> _selectedKindOfWorks = new ObservableCollectionExt<IEnumItemDetail>();


        public WorkingTimeFilterViewModel(BaseServices baseServices, IWorkingTimeFilterService filterService): base(baseServices, filterService)
        {}

        public DateTime? FilterStart
        {
            get { return _filterStart; }
            set { SetProperty(ref _filterStart, value); }
        }

        public DateTime? FilterEnd
        {
            get { return _filterEnd; }
            set { SetProperty(ref _filterEnd, value); }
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

        public ObservableCollectionExt<IEnumItemDetail> KindOfWorks
        {
            get => _kindOfWorks;
            set => SetProperty(ref _kindOfWorks, value);
        }

        public ObservableCollectionExt<IEnumItemDetail> SelectedKindOfWorks
        {
            get => _selectedKindOfWorks;
            set => SetProperty(ref _selectedKindOfWorks, value);
        }

        public override Task InitializeAsync(INavigationParameters parameters)
        {
            // The mapping methods below treat each option item's Value as the integer of its enum
            // member.
            Statuses = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<WorkingTimeStatus>());

            KindOfWorks = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork>());
            return Task.CompletedTask;
        }

        protected override void InitBeforeDataLoad()
        {}

        protected override void InitNewFilter()
        {
            // Both lists start empty rather than null, so UpdateActiveFilterProperties can clear
            // and fill them directly.
            ActiveFilter = new WorkingTimeFilter()
            {
                KindOfWorks = new System.Collections.Generic.List<WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork>(),
                Statuses = new System.Collections.Generic.List<WorkingTimeStatus>()
            };

            FilterName.Value = null;
        }

        protected override bool IsFilterValid()
        {
            // No cross-field check applies here; every selection is accepted.
            return true;
        }

        protected override void ClearSelectedFilterProperties()
        {
            SelectedKindOfWorks.Clear();
            SelectedStatuses.Clear();
            FilterStart = DateTime.Today;
            FilterEnd = DateTime.Today.AddDays(1);
        }

        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            // Dates missing from the stored filter fall back to the same one-day default as a new
            // filter.
            FilterStart = ActiveFilter.StartDate ?? DateTime.Today;
            FilterEnd = ActiveFilter.EndDate ?? DateTime.Today.AddDays(1);

            foreach (var activeKindOfWork in ActiveFilter.KindOfWorks)
            {
                // Enum values with no matching option are skipped. The Contains check keeps an
                // option from being added twice, because the selections are not cleared first.
                var kindOfWork = KindOfWorks.FirstOrDefault(t => t.Value == (int) activeKindOfWork);
                if (kindOfWork != null && !SelectedKindOfWorks.Contains(kindOfWork))
                {
                    SelectedKindOfWorks.Add(kindOfWork);
                }
            }

            foreach (var activeStatus in ActiveFilter.Statuses)
            {
                // Statuses use the same lookup by integer value and the same duplicate guard.
                var status = Statuses.FirstOrDefault(t => t.Value == (int) activeStatus);
                if (status != null && !SelectedStatuses.Contains(status))
                {
                    SelectedStatuses.Add(status);
                }
            }
        }

        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;
            ActiveFilter.StartDate = FilterStart;
            ActiveFilter.EndDate = FilterEnd;

            // The lists are rebuilt from scratch, casting each selected Value back to the enum.
            // For example, selected options with Values 1 and 3 give a list holding those two
            // members, in selection order.
            ActiveFilter.KindOfWorks.Clear();
            foreach (IEnumItemDetail kindOfWork in SelectedKindOfWorks)
            {
                ActiveFilter.KindOfWorks.Add((WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork) kindOfWork.Value);
            }

            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail status in SelectedStatuses)
            {
                ActiveFilter.Statuses.Add((WorkingTimeStatus) status.Value);
            }
        }
    }
}
