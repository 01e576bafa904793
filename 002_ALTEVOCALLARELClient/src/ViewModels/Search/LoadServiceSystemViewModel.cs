/*
 * Backs a search screen that loads service systems, optionally filtered by a company chosen from
 * contacts with distinct addresses. On navigation it fills the company list, preselects the
 * company passed in and has the embedded LoadSystemListViewModel load its items. LoadDataCommand
 * checks connectivity, asks for confirmation when no company is chosen and then fetches systems by
 * location into the list view model's Items. A CancellationTokenSource kept between calls lets
 * CancelLoadCommand or a new load stop the running one.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels.Search
{
    public class LoadServiceSystemViewModel : BaseViewModel
    {
        #region --- Private fields ---

        /// <summary>
        /// Null until the first load and replaced on every load; only used while IsSearching is
        /// true.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private DelegateCommand _loadDataCommand;
        private DelegateCommand _cancelLoadCommand;

        #endregion

        #region --- Services ---

        IServiceSystemService ServiceSystemService { get; }
        IContactService ContactService { get; }


        #endregion

        #region --- Properties ---

        LoadSystemListViewModel _listViewModel;
        public LoadSystemListViewModel ListViewModel
        {
            get => _listViewModel;
            set
            {
                SetProperty(ref _listViewModel, value);
            }
        }

        IContact _company;
        public IContact Company
        {
            get => _company;
            set
            {
                SetProperty(ref _company, value);
                // IsEmptyFilter is computed from Company, so it must be raised here for bindings
                // to refresh.
                RaisePropertyChanged(nameof(IsEmptyFilter));
            }
        }

        ObservableCollectionExt<IContact> _companies = new ObservableCollectionExt<IContact>();
        public ObservableCollectionExt<IContact> Companies
        {
            get => _companies;
            set
            {
                SetProperty(ref _companies, value);
            }
        }


        bool _isSearching;
        public bool IsSearching
        {
            get => _isSearching;
            set
            {
                SetProperty(ref _isSearching, value);
            }
        }

        /// <summary>
        /// True when no company is chosen; loading then requires confirming a warning first.
        /// </summary>
        public bool IsEmptyFilter => Company == null;

        #endregion

        public LoadServiceSystemViewModel(BaseServices baseServices, IServiceSystemService systemService, ISortSettings sortSettings, IContactService contactService) : base(baseServices)
        {
            ContactService = Ensure.NotNull(contactService, nameof(contactService));
            ServiceSystemService = Ensure.NotNull(systemService, nameof(systemService));
            ListViewModel = new LoadSystemListViewModel(baseServices, systemService, sortSettings);


        }

        #region --- Commands ---

        /// <summary>
        /// Gets the command that loads data from cloud.
        /// </summary>
        public DelegateCommand LoadDataCommand =>
            _loadDataCommand ?? (_loadDataCommand = new DelegateCommand(async () => await _LoadDataCommandExecute(), () => !IsBusy)
                .ObservesProperty(() => IsBusy)
                .ObservesProperty(() => Company));


        /// <summary>
        /// Gets the command that cancels data loading.
        /// </summary>
        public DelegateCommand CancelLoadCommand =>
            _cancelLoadCommand ?? (_cancelLoadCommand = new DelegateCommand(async () => await _CancelDataLoadCommandExecute(), () => IsSearching)
                .ObservesProperty(() => IsSearching));

        private async Task _CancelDataLoadCommandExecute()
        {
            // Delegates to CancelSearch, which does nothing when no search is running.
            CancelSearch();
        }

        private async Task _LoadDataCommandExecute()
        {
            if (!ConnectivityService.IsConnected())
            {
                // Offline loading stops here, before any prompt or service call.
                await ShowErrorAsync(Localizer.GetText("Err_NoInternet"), null);
                return;
            }



            if (IsEmptyFilter)
            {
                // A false result from the prompt ends the command without loading.
                if (!await ShowMsgDialogAsync(MsgDialogType.Warning, null, Localizer.GetText("Dlg_PromptLoadCanTakeLongTimeMessage"),
                                           Localizer.GetText("Dlg_OK"), Localizer.GetText("Dlg_Cancel")))
                {
                    return;
                }
            }

            await LoadSystemsData();
        }


        #endregion

        #region --- Overrides ---

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Paired with SetIsNotBusy in the finally block, so the busy state is cleared on both
            // success and failure.
            SetIsBusy();

            try
            {
                var contactFromParameter = NavigationService.GetParameterValue<IContact>(parameters);
                var addresses = await ContactService.GetContactsWithDistincAddressAsync();


                Companies.Reset(addresses);
                if (contactFromParameter != null)
                {
                    // Matched by Id against the freshly loaded list, so Company is one of the
                    // Companies instances; with no match Company becomes null.
                    Company = addresses.FirstOrDefault(x => x.Id == contactFromParameter.Id);
                }

                // Runs after the company list is filled; any exception in the steps above shows a
                // generic load error instead.
                ListViewModel.LoadItemsCommand.Execute();
            }
            catch (Exception)
            {
                await ShowErrorAsync(Localizer.GetText("Err_DataLoadFailed"), null);
            }
            finally
            {
                SetIsNotBusy();
            }

        }

        #endregion

        #region --- Private helpers ---


        private void CancelSearch()
        {
            // The guard also keeps Cancel from being reached before the first load has created a
            // token source.
            if (!IsSearching)
            {
                // Nothing to cancel
                return;
            }

            _cancellationTokenSource.Cancel();

            // The list view model's own loading is cancelled as well, separately from the token
            // this class holds.
            ListViewModel.CancelLoading();

            IsSearching = false;
        }

        private async Task LoadSystemsData()
        {
            // Stops any load still running, so only the newest request uses a live token.
            CancelSearch();

            IsSearching = true;

            // Prepare cancellation token for service call
            _cancellationTokenSource = new CancellationTokenSource();

            // Read data from repository
            IList<IServiceSystem> serviceSystems = null;
            try
            {
                // Company may be null here when the user confirmed an unfiltered load.
                serviceSystems = await ServiceSystemService.GetServiceSystemsByLocation(Company, _cancellationTokenSource.Token);
            }
            catch (HttpRequestException hre)
            {
                // Network failures get the no-internet message; every other exception gets the
                // generic load error, and serviceSystems stays null.
                await ShowErrorAsync(Localizer.GetText("Err_NoInternet"), null);
            }
            catch (Exception ex)
            {
                await ShowErrorAsync(Localizer.GetText("Err_DataLoadFailed"), null);
            }

            if (serviceSystems != null)
            {
                ListViewModel.Items.Reset(serviceSystems);
            }
            else
            {
                // A failed load empties the list rather than keeping older results.
                ListViewModel.Items.Clear();
            }

            // Cleared whether the load succeeded or failed, since every exception is caught above.
            IsSearching = false;
        }

        #endregion
    }
}
