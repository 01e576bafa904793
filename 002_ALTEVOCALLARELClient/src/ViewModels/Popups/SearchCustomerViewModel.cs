/*
 * Popup for picking a contact from a ContactListViewModel built in the constructor. Tapping an
 * item navigates back and hands the tapped contact to the previous page. On arrival, a contact
 * list passed as a navigation parameter replaces the list's items; without one, the list fetches
 * its items through its own load command.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials.Interfaces;
using Syncfusion.SfDataGrid.XForms;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class SearchCustomerViewModel : BasePopupViewModel, IDestructible
    {
        #region Fields

        private readonly IContactService _contactService;
       
        private ContactListViewModel _listViewModel;
        #endregion

        #region Constructors

        public SearchCustomerViewModel(
            BaseServices baseServices,
            IContactService contactService,
            ISortSettings sortSettings) : base(baseServices)
        {
            _contactService = Ensure.NotNull(contactService);

            ListViewModel = new ContactListViewModel(baseServices, _contactService, sortSettings);
            // The back navigation is started but not awaited, so the tap handler returns
            // immediately.
            ListViewModel.ItemTappedCommand = new DelegateCommand<IContact>(
                (s) => { NavigationService.NavigateBackAsync<IContact>(s); });
        }

        #endregion

        #region Properties

        public ContactListViewModel ListViewModel
        {
            get { return _listViewModel; }
            set { SetProperty(ref _listViewModel, value); }
        }

        #endregion

        #region IDestructible Support

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only null triggers loading; an empty list is passed to Reset and shows an empty
            // result without fetching.
            var items = NavigationService.GetParameterValue<List<IContact>>(parameters);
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
