/*
 * Searches contacts by a free-text filter and shows the results in a child list view model.
 * LoadDataCommand checks connectivity, asks for confirmation when the filter is blank, then runs
 * _LoadCustomersDataAsync. That method cancels any running search, queries the contact service
 * with a fresh cancellation token and replaces the child list's items. IsSearching marks a search
 * in flight and enables CancelLoadCommand, while the token source field is shared between the
 * loader and CancelSearch.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Search
{
    public class LoadCustomerViewModel : BaseViewModel
    {
        #region Services

        IContactService ContactService { get; }
  
        #endregion

        public LoadCustomerViewModel(BaseServices baseServices,
                                     IServiceSystemService systemService,
                                     ISortSettings sortSettings, 
                                     IContactService contactService) : base(baseServices)
        {
            ContactService = Ensure.NotNull(contactService, nameof(contactService));
            // The child list receives the same contact service plus the sort settings, and it
            // holds the Items collection that each search fills.
            ListViewModel = new LoadContactListViewModel(baseServices, contactService, sortSettings);
        }

        #region Commands

        #region LoadDataCommand

        DelegateCommand _loadDataCommand;

        public DelegateCommand LoadDataCommand
        {
            get
            {
                // Created once on first access. ObservesProperty re-queries CanExecute whenever
                // IsBusy changes. IsSearching does not block this command, so a new load can start
                // while a search runs.
                return _loadDataCommand ?? (_loadDataCommand = new DelegateCommand(async () => await _LoadDataCommandExecute(), () => !IsBusy)
                     .ObservesProperty(() => IsBusy));
            }
        }

        DelegateCommand _cancelLoadCommand;

        public DelegateCommand CancelLoadCommand
        {
            get
            {
                // Enabled only while IsSearching is true, re-evaluated each time that property
                // changes.
                return _cancelLoadCommand ?? (_cancelLoadCommand = new DelegateCommand(async () => await _CancelDataLoadCommandExecute(), () => IsSearching)
                     .ObservesProperty(() => IsSearching));
            }
        }

        /// <summary>
        /// CancelSearch runs synchronously, so the returned task has already finished.
        /// </summary>
        async Task _CancelDataLoadCommandExecute()
        {
            CancelSearch();
        }

        async Task _LoadDataCommandExecute()
        {
            // When offline, an error is shown and no search starts, so the current list stays as
            // it is.
            if (!ConnectivityService.IsConnected())
            {
                await ShowErrorAsync(Localizer.GetText(nameof(Labels.Err_NoInternet)), null);
                return;
            }

            // A blank or whitespace-only filter needs user confirmation, and choosing Cancel
            // returns before any search starts.
            if (IsEmptyFilter)
            {
                if (!await ShowMsgDialogAsync(MsgDialogType.Warning, null, Localizer.GetText(nameof(Labels.Dlg_PromptLoadCanTakeLongTimeMessage)),
                                       Localizer.GetText(nameof(Labels.Dlg_OK)), Localizer.GetText(nameof(Labels.Dlg_Cancel))))
                    return;
            }
           
            await _LoadCustomersDataAsync();
        }

        

        public bool IsEmptyFilter => SearchText.IsNullOrWhiteSpace();

        #endregion

        #endregion

        #region Public Properties

        LoadContactListViewModel _listViewModel;
        public LoadContactListViewModel ListViewModel { get { return _listViewModel; } set { SetProperty(ref _listViewModel, value); } }

        string _searchText;
        public string SearchText { get { return _searchText; } set { SetProperty(ref _searchText, value); } }

        bool _isSearching;
        public bool IsSearching { get { return _isSearching; } set { SetProperty(ref _isSearching, value); } }
        #endregion

        #region INavigationAware

        /// <summary>
        /// Nothing is loaded on navigation; results appear only after LoadDataCommand runs.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        #endregion

    
        #region Public Methods

        CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Does nothing unless a search is in flight, which also means a previous load has set
        /// _cancellationTokenSource. It cancels the token passed to the contact service, tells the
        /// child list to stop loading and clears IsSearching.
        /// </summary>
        void CancelSearch()
        {
            if (!IsSearching)
                return;

            _cancellationTokenSource.Cancel();
            ListViewModel.CancelLoading();

            IsSearching = false;
        }

        async Task _LoadCustomersDataAsync()
        {
            // Any earlier search is cancelled before IsSearching is set again for this one.
            CancelSearch();
            IsSearching = true;

            _cancellationTokenSource = new CancellationTokenSource();

            // Starts as an empty list, so when the search throws, the error is shown and the list
            // below is reset to no items. An HttpRequestException shows the no-internet text, and
            // any other exception shows the data-load-failed text.
            IList<IContact> customers = new List<IContact>();
            try
            {
                customers = await ContactService.SearchContactsAsync(SearchText, _cancellationTokenSource.Token);
            }
            catch (HttpRequestException exr)
            {
                _ = exr; //visual studi no warning hack :-)
                await ShowErrorAsync(Localizer.GetText(nameof(Labels.Err_NoInternet)));
            }
            catch (Exception ex)
            {
                _ = ex; //visual studi no warning hack :-)
                await ShowErrorAsync(Localizer.GetText(nameof(Labels.Err_DataLoadFailed)));
            }

            // A null result clears the list. Otherwise OrderByDescending on the boolean puts
            // persons (true) before other contacts. The sort is stable, so each group keeps the
            // service's order: [company A, person B, company C] becomes [B, A, C].
            if (customers != null)
            {
                ListViewModel.Items.Reset(customers.OrderByDescending(x => x.IsPerson));
            }
            else
            {
                ListViewModel.Items.Clear();
            }


           
            IsSearching = false;
        }
        #endregion
    }
}
