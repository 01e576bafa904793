/*
 * Edits the service request filter, which here holds only a name and a set of statuses.
 * InitializeAsync fills Statuses from the status enum items synchronously.
 * SetActiveFilterProperties selects the items whose integer Value equals each stored status, and
 * UpdateActiveFilterProperties clears the stored list and refills it from the selections. There
 * are no chip groups, so InitBeforeDataLoad does nothing.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ServiceRequestFilterViewModel : BaseFilterViewModel<IServiceRequestFilter, IServiceRequest>
    {
        #region Private members
        public ObservableCollectionExt<IEnumItemDetail> _statuses;
        /// <summary>
        /// Created up front because ClearSelectedFilterProperties and SetActiveFilterProperties use
        /// it directly.
        /// </summary>
        public ObservableCollectionExt<IEnumItemDetail> _selectedStatuses = new ObservableCollectionExt<IEnumItemDetail>();

        #endregion
        #region Constructor
        public ServiceRequestFilterViewModel(BaseServices baseServices, IServiceRequestFilterService filterService) : base(baseServices, filterService)
        {
        }
        #endregion

        #region Properties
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
        #endregion

        #region Initialization
        /// <summary>
        /// No asynchronous work is needed, so a completed task is returned.
        /// </summary>
        public override Task InitializeAsync(INavigationParameters parameters)
        {
            Statuses = new ObservableCollectionExt<IEnumItemDetail>(FilterService.GetFilterEnumItems<IndmServiceRequestStatus>());
            return Task.CompletedTask;
        }

        protected override void ClearSelectedFilterProperties()
        {
            SelectedStatuses.Clear();
        }

        protected override void InitNewFilter()
        {
            // Statuses starts as an empty list so that the foreach in SetActiveFilterProperties
            // and the Clear in UpdateActiveFilterProperties work on a new filter.
            ActiveFilter = new ServiceRequestFilter() { Statuses = new List<IndmServiceRequestStatus>() };
            FilterName.Value = null;
        }

        protected override void InitBeforeDataLoad()
        {
        }

        /// <summary>
        /// Requires Statuses to be loaded once the filter holds any status. Unmatched statuses are
        /// skipped, the Contains check prevents duplicate selections, and existing selections are
        /// kept.
        /// </summary>
        protected override void SetActiveFilterProperties()
        {
            FilterName.Value = ActiveFilter.FilterName;
            foreach (IndmServiceRequestStatus status in ActiveFilter.Statuses)
            {
                IEnumItemDetail st = Statuses.FirstOrDefault(t => t.Value == (int)status);
                if (st != null && !SelectedStatuses.Contains(st))
                    SelectedStatuses.Add(st);
            }
        }

        /// <summary>
        /// Statuses that could not be matched when reading are dropped here, because the list is
        /// rebuilt only from SelectedStatuses.
        /// </summary>
        protected override void UpdateActiveFilterProperties()
        {
            ActiveFilter.FilterName = FilterName.Value;
            ActiveFilter.Statuses.Clear();
            foreach (IEnumItemDetail item in SelectedStatuses)
                ActiveFilter.Statuses.Add((IndmServiceRequestStatus)item.Value);
        }

        /// <summary>
        /// Any selection is accepted, including none.
        /// </summary>
        protected override bool IsFilterValid()
        {
            return true;
        }
        #endregion
    }
}
