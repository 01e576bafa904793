/*
 * A view model for picking contacts. It loads contacts either for the current task's service
 * system, with the task's own contact appended, or as the full list sorted by last name then
 * company, and it filters them by search text. In multiple-selection mode, tapping a contact
 * upserts it and navigates back with it as the result. OnNavigatedTo takes an optional task
 * parameter and starts loading. OnAppearing subscribes to the data-sync-ended event so that each
 * finished sync reloads the list on the UI thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class LoadContactListViewModel : BaseListViewModel<IContact>
    {
        private readonly IContactService _contactService;
        private ObservableCollectionExt<IContact> _items = new ObservableCollectionExt<IContact>();
        private DataSyncEndedEvent _dataSyncEndedEvent;
        private CancellationTokenSource _cancellationTokenSource;

        private IMyTask _myTask;
        private DelegateCommand<IContact> _itemTappedCommand;
        private DelegateCommand<IContact> _callContactCommand;
        private DelegateCommand<IContact> _emailContactCommand;

        public LoadContactListViewModel(BaseServices baseServices, IContactService contactService, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            _contactService = contactService.NotNull();
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            SortGroupId = PredefinedSortGroup.SortGroupContactsId;
            // An empty search text matches every contact. Otherwise the search text and each of
            // first name, last name and company are lower-cased before a substring test, so "NOV"
            // matches a last name of "Novak".
            SearchPredicate = t =>
            {
                return string.IsNullOrEmpty(SearchText) || t.FirstName.ToLowerSafe().Contains(SearchText.ToLower()) || t.LastName.ToLowerSafe().Contains(SearchText.ToLower()) || t.Company.ToLowerSafe().Contains(SearchText.ToLower());
            };
        }

        public override ObservableCollectionExt<IContact> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public IMyTask MyTask{ get => _myTask; private set => SetProperty(ref _myTask, value); }

        public DelegateCommand<IContact> ItemTappedCommand
        {
            // The command is created on the first read and cached in the field, and the setter can
            // replace it.
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IContact>((c) => _ItemTappedCommandExecute(c)));
            set => SetProperty(ref _itemTappedCommand, value);
        }

        public DelegateCommand<IContact> CallContactCommand
            =>
#pragma warning disable AsyncFixer03 // Fire-and-forget async-void methods or delegates - cannot pass async delegate as Action to Command
            _callContactCommand ?? (_callContactCommand =
#pragma warning restore AsyncFixer03 // Fire-and-forget async-void methods or delegates
                new DelegateCommand<IContact>(async c =>
                {
                    Logger.LogActivity(AnalyticsName.Command, "ContactListViewModel - Call contact");
                    // DialToEnum.Any is passed for every call from this list.
                    await _contactService.CallAsync(c, DialToEnum.Any);
                }));

        public DelegateCommand<IContact> EmailContactCommand
            => _emailContactCommand ?? (_emailContactCommand =
                new DelegateCommand<IContact>(c =>
                {
                    Logger.LogActivity(AnalyticsName.Command, "ContactListViewModel - Email contact");
                    _contactService.Email(c);
                }));

        private async void _ItemTappedCommandExecute(IContact contact)
        {
            // The busy flag is set before the selection-mode check, so an early return still
            // reaches the finally block that clears it.
            SetIsBusy();
            try
            {
                // Tapping does nothing unless the list is in multiple-selection mode.
                if (SelectMode != SelectionMode.Multiple)
                {
                    return; 
                }
                Logger.LogActivity(AnalyticsName.Command, "LoadContactListViewModel - ItemTappedCommand");
                await _contactService.UpsertContactAsync(contact);
                // The busy state is cleared before navigating back. Calling it again in finally
                // then has no further work to do.
                SetIsNotBusy();

                // The tapped contact is passed to NavigateBackAsync after it has been upserted.
                await NavigationService.NavigateBackAsync(contact);
            }
            catch (Exception ex2)
            {
                Logger.Log(AnalyticsName.Navigation, "Downloading contact info failed.", ex2);
                await ShowExceptionAsync(ex2, Localizer.GetText("Dlg_LoadContactsFailed"));
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        ///     Načítání dat do tabulky
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, "ContactListViewModel - Load data");
            // RunSafe is given the loading task together with a localized busy text and a
            // localized error text.
            await RunSafe(_LoadData(), Localizer.GetText("Bsy_Loading"), Localizer.GetText("Dlg_LoadContactsFailed"));
        }

        /// <summary>
        ///     Načtení dat ze servisního kufříku nebo z databáze
        /// </summary>
        private async Task _LoadData()
        {
            Logger.LogActivity(AnalyticsName.Command, "ContactListViewModel - Load Data");
            if (MyTask != null)
            {
                // Null-conditional access means a task without a system passes a null id.
                var contacts = await _contactService.GetContactsForServiceSystemAsync(MyTask?.System?.Id);
                // Reset replaces the whole collection with the system contacts. The task's
                // contact, if found, is then added after them.
                Items.Reset(contacts);
                var contact = await _contactService.GetContactAsync(MyTask?.ContactId);
                if (contact != null)
                {
                    Items.Add(contact);
                }
            }
            else
            {
                // Without a task, every contact is loaded and ordered by last name, with company
                // breaking ties.
                var temp = (await _contactService.GetContactsAsync())
                        .OrderBy(x => x.LastName)
                        .ThenBy(x => x.Company)
                        .ToList();

                Items.Reset(temp);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            var mTask = NavigationService.GetParameterValue<IMyTask>(parameters);
            // MyTask is only replaced when a task parameter is present, so a navigation without
            // one keeps the earlier task.
            if (mTask != null)
            {
                MyTask = mTask;
            }

            // Loading is started on every navigation to this view model.
            LoadItemsCommand.Execute();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance subscribes again, and the subscription is handed to
            // StoreSubscribedEvent together with its event.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, Prism.Events.ThreadOption.UIThread));
        }

        public override void Destroy()
        {
            // After Destroy, Items returns null, while the command getters would build new
            // commands on their next read.
            _items = null;
            _itemTappedCommand = null;
            _emailContactCommand = null;
            _callContactCommand = null;
            base.Destroy();
        }

        public void CancelLoading()
        {
            // The null-conditional call makes this a no-op when no cancellation source is set.
            _cancellationTokenSource?.Cancel();
        }
    }
}
