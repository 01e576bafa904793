/*
 * Popup for picking a service order from a ServiceOrderListViewModel built in the constructor with
 * the order service and sort settings. Tapping an order navigates back with that order as the
 * result. On arrival, an order list passed as a navigation parameter fills the view directly;
 * otherwise the list view model loads its items itself.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Syncfusion.SfDataGrid.XForms;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class SearchReferenceOrderViewModel : BasePopupViewModel , IDestructible
    {
        #region Fields

        /// <summary>
        /// Holds the IServiceOrderService that is handed on to the list view model.
        /// </summary>
        private readonly IServiceOrderService _contactService;

        private ServiceOrderListViewModel _listViewModel;
        #endregion

        #region Constructors
        public SearchReferenceOrderViewModel(
            BaseServices baseServices,
            IServiceOrderService contactService,
            ISortSettings sortSettings) : base(baseServices)
        {
            _contactService = Ensure.NotNull(contactService);
            // The object initializer assigns ItemTappedCommand right after construction; the back
            // navigation it starts is not awaited.
            ListViewModel = new ServiceOrderListViewModel(baseServices, _contactService, sortSettings)
            {
                ItemTappedCommand = new DelegateCommand<ServiceOrder>(
                    (s) => { NavigationService.NavigateBackAsync<ServiceOrder>(s); })
            };
        }

        #endregion

        #region Properties

        public ServiceOrderListViewModel ListViewModel
        {
            get { return _listViewModel; }
            set { SetProperty(ref _listViewModel, value); }
        }

        #endregion

        #region IDestructible Support

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only null triggers loading; an empty list is passed to Reset and shown as an empty
            // result.
            var items = NavigationService.GetParameterValue<List<ServiceOrder>>(parameters);

            if (items == null)
            {
                ListViewModel.LoadItemsCommand.Execute();
            }
            else
            {
                ListViewModel.Items.Reset(items);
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
