/*
 * Holds the editable state of a vacation filter and copies it to and from an IVacationFilter that
 * serves as the active filter. InitializeAsync fills the status and duration-type choices from
 * enum items and loads the vacation types from the vacation service. SetActiveFilterProperties
 * selects the choices that match the stored statuses, duration types and vacation type ids.
 * UpdateActiveFilterProperties writes the selections back into the filter's lists in place. The
 * date range falls back to the first and last day of the current month whenever the filter holds
 * no dates or the selection is cleared, and no field is validated.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Enums.VacationRequest;
using FluentResults;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class VacationFilterViewModel : BaseFilterViewModel<IVacationFilter, IVacation>
    {
        public string _searchText;
        /// <summary>
        /// _statuses and _durationTypes stay null until InitializeAsync assigns them;
        /// SetActiveFilterProperties searches both, so it relies on InitializeAsync having run.
        /// </summary>
        public ObservableCollectionExt<IEnumItemDetail> _statuses;
        public ObservableCollectionExt<IEnumItemDetail> _durationTypes;
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IEnumItemDetail> _selectedDurationTypes = new ObservableCollectionExt<IEnumItemDetail>();
        public ObservableCollectionExt<IVacationType> _vacationTypes = new ObservableCollectionExt<IVacationType>();
        public ObservableCollectionExt<IVacationType> _selectedVacationTypes = new ObservableCollectionExt<IVacationType>();

        /// <summary>
        /// Set once, at construction, from that day's date; DefaultFilterStart and DefaultFilterEnd
        /// instead recompute from today on every read.
        /// </summary>
        public DateTime? _filterStart = DateTimeExtensions.FirstDayOfMonth(DateTime.Today);
        public DateTime? _filterEnd = DateTimeExtensions.LastDayOfMonth(DateTime.Today);

        public VacationFilterViewModel(BaseServices baseServices, IVacationFilterService filterService, IVacationService vacationService)
            : base(baseServices, filterService)
        {
            Ensure.NotNull(vacationService);

            VacationService = vacationService;
        }

        private IVacationService VacationService { get; }
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public DateTime? FilterStart
        {
            get => _filterStart;
            set => SetProperty(ref _filterStart, value);
        }

        public DateTime? FilterEnd
        {
            get => _filterEnd;
            set => SetProperty(ref _filterEnd, value);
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

        public ObservableCollectionExt<IEnumItemDetail> DurationTypes
        {
            get => _durationTypes;
            set => SetProperty(ref _durationTypes, value);
        }

        public ObservableCollectionExt<IEnumItemDetail> SelectedDurationTypes
        {
            get => _selectedDurationTypes;
            set => SetProperty(ref _selectedDurationTypes, value);
        }
        public ObservableCollectionExt<IVacationType> VacationTypes
        {
            get => _vacationTypes;
            set => SetProperty(ref _vacationTypes, value);
        }

        public ObservableCollectionExt<IVacationType> SelectedVacationTypes
        {
            get => _selectedVacationTypes;
            set => SetProperty(ref _selectedVacationTypes, value);
        }

        /// <summary>
        /// Example: on any day of a 30-day month these give day 1 and day 30 of that month; both
        /// are non-null, unlike FilterStart and FilterEnd.
        /// </summary>
        private DateTime DefaultFilterStart => DateTimeExtensions.FirstDayOfMonth(DateTime.Today);

        private DateTime DefaultFilterEnd => DateTimeExtensions.LastDayOfMonth(DateTime.Today);

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Both choice lists are new collections built from every item returned for the enum
            // type, with no subset taken.
            Statuses = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmVacationRequestState>());

            DurationTypes = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmDurationType>());

            Result<List<IVacationType>> vacationTypesResult = await VacationService.GetVacationTypesAsync();
            // A failed lookup leaves an empty list rather than null, so searches by Id still run.
            // A saved filter's vacation type ids then match nothing and are dropped on the next
            // UpdateActiveFilterProperties.
            if (vacationTypesResult.IsSuccess)
            {
                VacationTypes = new ObservableCollectionExt<IVacationType>(vacationTypesResult.Value);
            }
            else
            {
                VacationTypes = new ObservableCollectionExt<IVacationType>();
            }
        }

        protected override void InitNewFilter()
        {
            // StartDate, EndDate and SearchedText are left unset; the lists must be non-null
            // because UpdateActiveFilterProperties clears and refills them in place.
            ActiveFilter = new VacationFilter()
            {
                Statuses = new List<IndmVacationRequestState>(),
                DurationTypes = new List<IndmDurationType>(),
                VacationTypesIds = new List<string>()
            };

            FilterName.Value = null;
        }

        protected override void InitBeforeDataLoad()
        {            
        }

        /// <summary>
        /// Dates reset to the current month rather than to null, so a cleared filter still shows a
        /// range.
        /// </summary>
        protected override void ClearSelectedFilterProperties()
        {
            SelectedStatuses.Clear();
            SelectedDurationTypes.Clear();
            SelectedVacationTypes.Clear();
            FilterStart = DefaultFilterStart;
            FilterEnd = DefaultFilterEnd;
            SearchText = null;
        }

        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            // A missing stored date falls back to the current month's first or last day.
            FilterStart = ActiveFilter.StartDate ?? DefaultFilterStart;
            FilterEnd = ActiveFilter.EndDate ?? DefaultFilterEnd;
            SearchText = ActiveFilter.SearchedText;

            // Statuses and duration types are matched on their integer value, and the Contains
            // checks stop a value listed twice from being selected twice.
            foreach (IndmVacationRequestState status in ActiveFilter.Statuses)
            {
                IEnumItemDetail existingStatus = Statuses.FirstOrDefault(t => t.Value == (int)status);
                if (existingStatus != null && !SelectedStatuses.Contains(existingStatus))
                {
                    SelectedStatuses.Add(existingStatus);
                }
            }

            foreach (IndmDurationType durationType in ActiveFilter.DurationTypes)
            {
                IEnumItemDetail existingDurationType = DurationTypes.FirstOrDefault(t => t.Value == (int)durationType);
                if (existingDurationType != null && !SelectedDurationTypes.Contains(existingDurationType))
                {
                    SelectedDurationTypes.Add(existingDurationType);
                }
            }

            foreach (string vacationTypeId in ActiveFilter.VacationTypesIds)
            {
                // Vacation types are matched by Id string, so each selected item is the instance
                // held in VacationTypes.
                IVacationType existingVacationType = VacationTypes.FirstOrDefault(t => t.Id == vacationTypeId);
                if (existingVacationType != null && !SelectedVacationTypes.Contains(existingVacationType))
                {
                    SelectedVacationTypes.Add(existingVacationType);
                }
            }
        }

        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;

            // Dates are copied as they stand, so a null picker value is stored as null and
            // replaced by the default on the next SetActiveFilterProperties.
            ActiveFilter.StartDate = FilterStart;
            ActiveFilter.EndDate = FilterEnd;

            ActiveFilter.SearchedText = SearchText;

            ActiveFilter.DurationTypes.Clear();
            foreach (IEnumItemDetail durationType in SelectedDurationTypes)
            {
                ActiveFilter.DurationTypes.Add((IndmDurationType)durationType.Value);
            }

            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail status in SelectedStatuses)
            {
                ActiveFilter.Statuses.Add((IndmVacationRequestState)status.Value);
            }

            // Only the ids are stored, so SetActiveFilterProperties needs VacationTypes loaded to
            // turn them back into items.
            ActiveFilter.VacationTypesIds.Clear();
            foreach (IVacationType vacationType in SelectedVacationTypes)
            {
                ActiveFilter.VacationTypesIds.Add(vacationType.Id);
            }
        }

        protected override bool IsFilterValid() => true;
    }
}
