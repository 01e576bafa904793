/*
 * Shows service requests, lets the user open, add, delete and send them one at a time or in bulk,
 * and resynchronizes with the server after each successful send. Each command is created lazily
 * and lists the properties it observes, so Prism re-evaluates whether it can run when busy state,
 * items or selection change. CanProcessSelected is raised again on every collection or selection
 * change, and the bulk commands depend on it. Loading first synchronizes, then fetches the list
 * and replaces the items. A finished data-sync event reloads the list while the page is shown.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Modularity;
using Prism.Navigation;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ServiceRequestListViewModel : BaseListViewModel<IServiceRequest>
    {
        /// <summary>
        /// Fetched from the event aggregator once in the constructor and subscribed to in
        /// OnAppearing.
        /// </summary>
        DataSyncEndedEvent _dataSyncEndedEvent;
        /// <summary>
        /// Fixed at construction; it gates both send-all and send-selected and is passed to every
        /// synchronization.
        /// </summary>
        private readonly bool _isSendServiceRequestSettingEnabled;

        private IServiceRequestService ServiceReqService { get; }
        private IServiceRequestFilterService FilterService { get; }


        #region Constructors

        public ServiceRequestListViewModel(BaseServices baseServices, ISortSettings sortSettings,
            IServiceRequestService serviceRequestService, IServiceRequestSettings serviceRequestSettings, IServiceRequestFilterService? filterService)
            : base(baseServices, sortSettings)
        {
            Ensure.NotNull(serviceRequestService);
            Ensure.NotNull(filterService);
            ServiceReqService = serviceRequestService;
            FilterService = filterService;
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            this.SortGroupId = Interfaces.Settings.PredefinedSortGroup.SortGroupServiceRequestsId;

            // An item is hidden only when the search text is non-empty and matches none of name,
            // customer, system, order, created date or sent date. Dates are formatted as short
            // dates in the current culture before the lowercased search text is looked for in
            // them; a null date counts as no match.
            SearchPredicate = (d) =>
            {
                if (!string.IsNullOrEmpty(SearchText) && !d.Name.ToLowerSafe().Contains(SearchText.ToLower()) &&
                    !d.CustomerName.ToLowerSafe().Contains(SearchText.ToLower()) && !d.SystemName.ToLowerSafe().Contains(SearchText.ToLower())
                    && !d.OrderName.ToLowerSafe().Contains(SearchText.ToLower())
                    && !(d.CreatedDate?.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture).Contains(SearchText.ToLower()) ?? false)
                    && !(d.SentDate?.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture).Contains(SearchText.ToLower()) ?? false))
                {
                    return false;
                }
                return true;
            };

            // Works out to "not CanSendServiceRequestAfterTaskCompletion, or
            // IsSendServiceRequestButtonEnabled". If the first setting is false the flag is true;
            // if it is true, the flag follows the button setting.
            _isSendServiceRequestSettingEnabled = !serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion ||
                                                  (serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion &&
                                                   serviceRequestSettings.IsSendServiceRequestButtonEnabled);
        }
        #endregion

        #region Fields

        ObservableCollectionExt<IServiceRequest> _items = new ObservableCollectionExt<IServiceRequest>();

        #endregion

        #region Properties

        public override ObservableCollectionExt<IServiceRequest> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// True only when not busy and at least one item is both selected and editable; an empty or
        /// null collection gives false.
        /// </summary>
        public bool CanProcessSelected
        {
            get
            {
                if(IsNotBusy && Items !=null)
                    return Items.Any(t => t.IsSelected && t.IsEditable);
                return false;
            }
        }
        #endregion

        #region Commands

        #region ItemTapped

        DelegateCommand<IServiceRequest> _itemTappedCommand;
        public DelegateCommand<IServiceRequest> ItemTappedCommand
        {
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IServiceRequest>(async sr => await _ItemTappedCommandExecute(sr)));
        }
        #endregion

        #region AddServiceRequest

        DelegateCommand _addServiceRequestCommand;
        public DelegateCommand AddServiceRequestCommand
        {
            // Can run only while not busy; observing IsBusy re-queries that whenever busy state
            // changes.
            get => _addServiceRequestCommand ?? (_addServiceRequestCommand = new DelegateCommand(async () => await _AddServiceRequestCommandExecute(), () => IsNotBusy
            ).ObservesProperty(() => IsBusy));
        }
        #endregion

        #region DeleteServiceRequest

        DelegateCommand<IServiceRequest> _deleteServiceRequestCommand;
        public DelegateCommand<IServiceRequest> DeleteServiceRequestCommand
        {
            // The single-item delete and send commands need the given item to be editable as well
            // as the view not busy.
            get => _deleteServiceRequestCommand ?? (_deleteServiceRequestCommand = new DelegateCommand<IServiceRequest>(async s => await _DeleteServiceRequestCommandExecute(s),
                     s => IsNotBusy && s.IsEditable).ObservesProperty(() => Items).ObservesProperty(() => IsBusy));
        }
        #endregion

        #region DeleteServiceRequests

        DelegateCommand _deleteServiceRequestsCommand;
        public DelegateCommand DeleteServiceRequestsCommand
        {
            get =>
                _deleteServiceRequestsCommand ?? (_deleteServiceRequestsCommand = new DelegateCommand(async () => await _DeleteServiceRequestsCommandExecute(),() => CanProcessSelected)
                    .ObservesProperty(() => Items).ObservesProperty(() => IsAnySelected).ObservesProperty(() => CanProcessSelected)
                    .ObservesProperty(() => IsBusy));
        }
        #endregion

        #region SendServiceRequest

        DelegateCommand<IServiceRequest> _sendServiceRequestCommand;
        public DelegateCommand<IServiceRequest> SendServiceRequestCommand
        {
            get => _sendServiceRequestCommand ?? (_sendServiceRequestCommand = new DelegateCommand<IServiceRequest>(async s => await _SendServiceRequestCommandExecute(s), s => IsNotBusy && s.IsEditable).ObservesProperty(() => Items).ObservesProperty(() => IsBusy));
        }
        #endregion

        #region SendSelectedServiceRequests

        DelegateCommand _sendSelectedServiceRequestsCommand;
        public DelegateCommand SendSelectedServiceRequestsCommand
        {
            get =>
                _sendSelectedServiceRequestsCommand ?? (_sendSelectedServiceRequestsCommand = new DelegateCommand(async () => await _SendSelectedServiceRequestsCommandExecute(),CanExecuteSendSelectedServiceRequest)
                              .ObservesProperty(() => Items).ObservesProperty(() => CanProcessSelected).ObservesProperty(() => IsAnySelected).ObservesProperty(() => IsBusy));
        }
        #endregion
        #region SendServiceRequest

        DelegateCommand _sendServiceRequestsCommand;
        public DelegateCommand SendServiceRequestsCommand
        {
            // Needs the send setting and no work in progress; items are not checked here.
            get => _sendServiceRequestsCommand ?? (_sendServiceRequestsCommand = new DelegateCommand(async () => await _SendServiceRequestsCommandExecute(),CanExecuteSendServiceRequests).ObservesProperty(() => Items).ObservesProperty(() => IsBusy));
        }

        private bool CanExecuteSendServiceRequests()
        {
            return _isSendServiceRequestSettingEnabled && IsNotBusy;
        }
        private bool CanExecuteSendSelectedServiceRequest()
        {
            return _isSendServiceRequestSettingEnabled && CanProcessSelected;
        }
        #endregion

        #region FilterServiceRequests
        private DelegateCommand _filterServiceRequestsCommand;

        public DelegateCommand FilterServiceRequestsCommand
        {
            get => _filterServiceRequestsCommand ??= new DelegateCommand(async () => await _FilterServiceRequestsCommandExecute());
        }
        #endregion

        #endregion


        #region Methods


        #region Commands

        async Task _ItemTappedCommandExecute(IServiceRequest sr)
        {
            // Taps open the edit page only in multiple-selection mode and only for a non-null
            // item.
            if (SelectMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                if (sr != null)
                {
                    Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Open");
                    await NavigationService.NavigateToAsync("ServiceRequestEditPage", sr);
                }
            }
        }

        async Task _AddServiceRequestCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Add");
            await NavigationService.NavigateToAsync("ServiceRequestEditPage");
        }
        async Task _DeleteServiceRequestCommandExecute(IServiceRequest? sr)
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Delete");
            // Asks for confirmation first and falls back to a localized "unnamed" label when the
            // name is blank. Busy is cleared before any error is shown, and the item is removed
            // from the list only on success.
            if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), (sr.Name.IsNullOrWhiteSpace() ? Localizer.GetText("Lbl_UnnamedServiceRequest") : sr.Name) + " - " + Localizer.GetText("Msg_DeleteServiceRequest"),Localizer.GetText("Dlg_Delete"), Localizer.GetText("Dlg_No")))
            {
                SetIsBusy(Localizer.GetText("Bsy_Deleting"));
                var result = await ServiceReqService.DeleteServiceRequestAsync(sr);
                SetIsNotBusy();
                if (result.IsFailed)
                    await ShowResultAsync(result);
                else
                    Items?.Remove(sr);
            }
        }

        async Task _DeleteServiceRequestsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Delete");
                SetIsBusy(Localizer.GetText("Bsy_Deleting"));
                // Only items that are both selected and editable are sent for deletion.
                var deleteResult = await ServiceReqService.DeleteServiceRequestsAsync(Items.Where(t => t.IsSelected && t.IsEditable).ToList());
                SetIsNotBusy();

                if (deleteResult.IsSuccess)
                {
                    // The result value holds the deleted ids; only items whose Id is among them
                    // are removed, and the selection is cleared afterwards. An empty id list
                    // leaves the items and the selection as they were.
                    if (!deleteResult.Value.IsNullOrEmpty())
                    {
                        Items?.RemoveRange(t => deleteResult.Value.Contains(t.Id));
                        _UnSelectAllItems();
                    }
                }
                else
                    await ShowResultAsync(deleteResult);

        }

        async Task _SendServiceRequestCommandExecute(IServiceRequest? sr)
        {
            // The argument is read without a null check.
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Send SR " + sr.Id);
            SetIsBusy(Localizer.GetText("Bsy_Sending"));
            var result = await ServiceReqService.SendServiceRequestAsync(sr, true);
            SetIsNotBusy();

            // A successful send is followed by a full synchronization instead of a local update of
            // the item.
            if (result.IsSuccess)
                await _SyncData();
            else
                await ShowResultAsync(result);
        }

        async Task _SendSelectedServiceRequestsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Send selected");

            SetIsBusy(Localizer.GetText("Bsy_Sending"));
            // Sends every selected item, editable or not. Selection is cleared only when the send
            // succeeds.
            var result = await ServiceReqService.SendServiceRequestsAsync(Items.Where(t => t.IsSelected), true);
            SetIsNotBusy();

            if (result.IsSuccess)
            {
                _UnSelectAllItems();
                await _SyncData();
            }
            else
                await ShowResultAsync(result);
        }
        async Task _SendServiceRequestsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Send");
            SetIsBusy(Localizer.GetText("Bsy_Sending"));
            // Send-all takes every editable item, selected or not.
            var result = await ServiceReqService.SendServiceRequestsAsync(Items.Where(t => t.IsEditable), true);
            SetIsNotBusy();

            if (result.IsSuccess)
                await _SyncData();
            else
                await ShowResultAsync(result);
        }

        async Task _SyncData()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Synchronize");
            // RunSafe runs the synchronization task with a localized busy text and a localized
            // error message for failure.
            await RunSafe(ServiceReqService.SynchronizeAsync(_isSendServiceRequestSettingEnabled), Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
        }

        void _UnSelectAllItems()
        {
            if (!Items.IsNullOrEmpty())
                foreach (var t in Items.Where(t => t.IsSelected))
                    t.IsSelected = false;
        }

        /// <summary>
        /// Synchronization runs before the fetch, so the list shows the state after syncing. Busy
        /// is cleared before the result is checked; on success Items.Reset swaps in the new
        /// contents, otherwise the error is shown and the old items stay.
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));

            await _SyncData();

            var result = await ServiceReqService.GetServiceRequestsAsync();
            SetIsNotBusy();

            if (result.IsSuccess)
                Items.Reset(result.Value);
            else
                await ShowResultAsync(result);
        }

        async Task _FilterServiceRequestsCommandExecute()
        {
            await NavigationService.NavigateToAsync(NavigationConstants.ServiceRequestFilterPage);
        }
        #endregion



        #region Event Handlers

        /// <summary>
        /// Starts the item load, then awaits the active filter from the filter service and applies
        /// it.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            LoadItemsCommand.Execute();
            LoadCurrentFilter(await FilterService.GetActiveFilterAsync());
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the list on the UI thread each time a data sync ends; the subscription token
            // is passed to StoreSubscribedEvent together with the event.
            StoreSubscribedEvent(_dataSyncEndedEvent,_dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, Prism.Events.ThreadOption.UIThread));
        }

        protected override void OnItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            // Added or removed items can change whether any selected editable item exists, so the
            // dependent commands are re-queried.
            RaisePropertyChanged(nameof(CanProcessSelected));
        }

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();
            // Selection changes do the same for CanProcessSelected.
            RaisePropertyChanged(nameof(CanProcessSelected));
        }
            #endregion

            #endregion
        }
    }
