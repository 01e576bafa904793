/*
 * Lists contacts and lets the user open, call or email one. If a task arrives by navigation, the
 * list holds that task's contacts; otherwise it holds all contacts, sorted by last name and then
 * company. OnNavigatedTo stores the optional IMyTask and runs LoadItemsCommand, which goes through
 * LoadItemsCommandExecuteAsync and RunSafe into _LoadData. While the page is showing, a
 * data-sync-ended event triggers the same load on the UI thread. The base list view model does the
 * search filtering and sorting, set up here with the contacts sort group and a predicate.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Helpers;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ContactListViewModel : BaseListViewModel<IContact>
    {
        #region Private fields

        private readonly IContactService _contactService;
        private DataSyncEndedEvent _dataSyncEndedEvent;

        private IMyTask _myTask;
        private DelegateCommand<IContact> _itemTappedCommand;
        private DelegateCommand<IContact> _callContactCommand;
        private DelegateCommand<IContact> _emailContactCommand;

        #endregion Private fields

        #region Public properties

        public override ObservableCollectionExt<IContact> Items { get => _items; set => SetProperty(ref _items, value); }

        public IMyTask MyTask
        {
            get => _myTask;
            private set => SetProperty(ref _myTask, value);
        }

        private ObservableCollectionExt<IContact> _items = new ObservableCollectionExt<IContact>();

        public DelegateCommand<IContact> ItemTappedCommand
        {
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IContact>(c => _OpenDetail(c)));
            set => SetProperty(ref _itemTappedCommand, value);
        }

        public DelegateCommand<IContact> CallContactCommand => _callContactCommand ?? (_callContactCommand = new DelegateCommand<IContact>(async c =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactListViewModel)} - Call contact");
            // DialToEnum.Any leaves the choice of number to the contact service, unlike the detail
            // page, which asks for mobile or phone explicitly.
            await _contactService.CallAsync(c, DialToEnum.Any);
        }));

        public DelegateCommand<IContact> EmailContactCommand => _emailContactCommand ?? (_emailContactCommand = new DelegateCommand<IContact>(c =>
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactListViewModel)} - Email contact");
            _contactService.Email(c);
        }));
        #endregion Public properties

        #region Construction

        public ContactListViewModel(BaseServices baseServices, IContactService contactService, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            _contactService = Ensure.NotNull(contactService);
            // The event is fetched once here. The subscription itself is made in OnAppearing.
            _dataSyncEndedEvent = EventAggr.GetEvent<Interfaces.DataSyncEndedEvent>();

            SortGroupId = PredefinedSortGroup.SortGroupContactsId;
            // This is a case-insensitive substring match on first name, last name or company. A
            // null or empty SearchText matches every contact. SearchText is lowered only after
            // that check, so it is never null when ToLower runs. For example, "SMI" becomes "smi"
            // and matches a last name such as "Smith".
            SearchPredicate = t => string.IsNullOrEmpty(SearchText) || t.FirstName.ToLowerSafe().Contains(SearchText.ToLower()) || t.LastName.ToLowerSafe().Contains(SearchText.ToLower()) || t.Company.ToLowerSafe().Contains(SearchText.ToLower());
        }

        #endregion Construction

        private async void _OpenDetail(IContact contact)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactListViewModel)} - Open detail");
            // The tapped contact object is passed as the navigation parameter.
            // ContactDetailViewModel reads it first as IContact.
            await NavigationService.NavigateToAsync<IContact>("ContactDetailPage", contact);
        }

        #region Lifecycle

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactListViewModel)} - Load data");
            // _LoadData() is called here, so its work has started by the time RunSafe receives the
            // task. RunSafe is also given the localized busy text and the failure dialog text.
            await RunSafe(_LoadData(), Localizer.GetText("Bsy_Loading"), Localizer.GetText("Dlg_LoadContactsFailed"));
        }

        private async Task _LoadData()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(ContactListViewModel)} - Load Data");

            // With a task, the list holds the contacts of the task's service system, with the
            // task's own contact appended after them, and this branch does no sorting. A task with
            // no System or ContactId passes null ids to the service.
            if (MyTask != null)
            {
                var contactsForServiceSystem = await _contactService.GetContactsForServiceSystemAsync(MyTask?.System?.Id);
                Items.Reset(contactsForServiceSystem);

                var myTaskContact = await _contactService.GetContactAsync(MyTask?.ContactId);
                if (myTaskContact != null)
                {
                    Items.Add(myTaskContact);
                }
            }
            else
            {
                // Without a task, all contacts are loaded and ordered by LastName and then Company
                // before they replace the list.
                var resultContacts = (await _contactService.GetContactsAsync()).OrderBy(x => x.LastName).ThenBy(x => x.Company).ToList();
                Items.Reset(resultContacts);
            }
        }
        #endregion Lifecycle

        #region Navigation

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A task parameter is stored only when present. Navigating here again without one
            // keeps the earlier task, so the list stays limited to that task.
            var param = NavigationService.GetParameterValue<IMyTask>(parameters);
            if (param != null)
            {
                MyTask = param;
            }

            LoadItemsCommand.Execute();
        }

        #endregion Navigation
        #region Event Handlers

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription token is handed to the base class through StoreSubscribedEvent.
            // Each time a data sync ends, the list reloads on the UI thread.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, Prism.Events.ThreadOption.UIThread));
        }

        #endregion Event Handlers

        public override void Destroy()
        {
            _items = null;
            _itemTappedCommand = null;
            _emailContactCommand = null;
            _callContactCommand = null;

            base.Destroy();
        }
    }
}
