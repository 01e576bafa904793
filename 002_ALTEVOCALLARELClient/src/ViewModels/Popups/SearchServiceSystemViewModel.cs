/*
 * Popup for picking a service system from a SystemListViewModel. OnNavigatedTo scans the
 * "PARAMETERS" values for a list of systems and an optional contact. A non-empty list fills the
 * view directly; otherwise the list loads itself. Tapping a system navigates back with it. The add
 * command, enabled only while not busy, navigates to the search-service-system route, passing the
 * remembered contact when there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class SearchServiceSystemViewModel : BasePopupViewModel, IDestructible
    {
        #region Fields
        private readonly Lazy<IServiceSystemService> _serviceSystemService;
        private IContact _contact;
        private SystemListViewModel _listViewModel;
        private DelegateCommand _openAddSystemCommand;
        private ObservableCollectionExt<ServiceSystem> _serviceSystems = new ObservableCollectionExt<ServiceSystem>();
        #endregion

        #region Constructors

        public SearchServiceSystemViewModel(
            BaseServices baseServices,
            Lazy<IServiceSystemService> serviceSystemService,
             ISortSettings sortSettings)
            : base(baseServices)
        {
            // The Lazy wrapper is checked for null and passed on as-is, so the service itself is
            // created only when first used.
            _serviceSystemService = serviceSystemService ?? throw new ArgumentNullException(nameof(serviceSystemService));

            ListViewModel = new SystemListViewModel(baseServices, serviceSystemService, sortSettings);
            ListViewModel.ItemTappedCommand = new DelegateCommand<ServiceSystem>(
                (s) => { NavigationService.NavigateBackAsync<ServiceSystem>(s); });
        }

        #endregion

        #region Properties

        public ObservableCollectionExt<ServiceSystem> ServiceSystems
        {
            get { return _serviceSystems; }
            set { SetProperty(ref _serviceSystems, value); }
        }

        public SystemListViewModel ListViewModel
        {
            get { return _listViewModel; }
            set { SetProperty(ref _listViewModel, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Cached once. ObservesProperty on IsBusy re-evaluates IsNotBusy, so the command is
        /// disabled while the view model is busy.
        /// </summary>
        public DelegateCommand OpenAddSystemCommand => _openAddSystemCommand ?? (_openAddSystemCommand = new DelegateCommand(async () =>
            await OpenAddSystemCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));

        #endregion

        #region Methods

        private async Task OpenAddSystemCommandExecute()
        {
            // Without a contact the route is opened with no parameter; otherwise the contact
            // remembered from the last arrival is passed.
            if (_contact == null)
            {
                await NavigationService.NavigateToAsync(NavigationConstants.SearchServiceSystem);
            }
            else
            {
                await NavigationService.NavigateToAsync<IContact>(NavigationConstants.SearchServiceSystem, _contact);
            }
        }
        #endregion

        #region IDestructible Support

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Matching uses the runtime type, and List<T> is invariant, so only a
            // List<IServiceSystem> is found; a list of the concrete type would not match, and
            // systems stays null.
            var systems = (parameters.GetValues<object>("PARAMETERS").FirstOrDefault(x => x is List<IServiceSystem>)) as List<IServiceSystem>;

            // Overwritten on every arrival and null when no contact was passed;
            // OpenAddSystemCommandExecute reads it later.
            _contact = (parameters.GetValues<object>("PARAMETERS").FirstOrDefault(x => x is IContact)) as IContact;

            // Unlike the other search popups, an empty list also triggers loading, not only a
            // missing one.
            if (systems.IsNullOrEmpty())
            {
                ListViewModel.LoadItemsCommand.Execute();
            }
            else
            {
                ListViewModel.Items.Reset(systems);
            }
        }

        /// <summary>
        /// Nothing is released here; the method only meets the IDestructible contract.
        /// </summary>
        public void Destroy()
        {
        }

        #endregion
    }
}
