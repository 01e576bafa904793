/*
 * Shows the protocol attachments of one task's order that still lack a user or customer signature,
 * and lets the user open, edit, sync and sign them. The task arrives through InitializeAsync, and
 * OnNavigatedTo loads the list, applies sorting and grouping, and offers to download missing
 * files. Signing spans several page visits that share _signatureParams. A sign command fills in
 * the signer directly (user) or after ContactSelectionPage returns a ContactSelectionResult
 * (customer). SignaturePage then comes back with the params, and _SignProtocols signs every
 * selected protocol that still needs that role's signature.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class OrderProtocolsListViewModel : BaseListViewModel<IAttachment>
    {
        #region Fields

        /// <summary>
        /// Signing context carried across navigations: created by a sign command, completed by the
        /// contact selection handler, replaced by the params SignaturePage returns, then reused and
        /// mutated per protocol in _SignProtocols.
        /// </summary>
        private SignatureParams _signatureParams;
        /// <summary>
        /// Contact choice returned by ContactSelectionPage; it is read in OnNavigatedTo and set to
        /// null once a signer has been taken from it.
        /// </summary>
        private ContactSelectionResult _customeSignerSelectResult;
        private IMyTask _myTaskItem;

        #endregion Fields

        #region Services

        private IProtocolService ProtocolService { get; }
        private IProtocolSettings ProtocolSettings { get; }
        private IEmployeeService EmployeeService { get; }
        private IMyTaskService MyTaskService { get; }

        #endregion Services

        /// <summary>
        /// Backing store for Items; _LoadData refills it in place with Reset rather than replacing
        /// it.
        /// </summary>
        ObservableCollectionExt<IAttachment> _items = new ObservableCollectionExt<IAttachment>();

        #region Ctors

        public OrderProtocolsListViewModel(BaseServices baseServices, IProtocolService protocolService, IEmployeeService employeeService,
            IMyTaskService myTaskService, IProtocolSettings protocolSettings, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            ProtocolService = Ensure.NotNull(protocolService);
            ProtocolSettings = Ensure.NotNull(protocolSettings);
            EmployeeService = Ensure.NotNull(employeeService);
            MyTaskService = Ensure.NotNull(myTaskService);

            // Selects which stored sort descriptors apply to this list; _EditExecute also passes
            // them on to the edit page.
            SortGroupId = PredefinedSortGroup.SortGroupProtocolsId;

            // Case-insensitive match on Name or Note, and an empty search matches everything; e.g.
            // SearchText "Abc" matches a Name of "Service abc report".
            SearchPredicate = (a) => String.IsNullOrEmpty(SearchText) ||
              a.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
              a.Note.ToLowerSafe().Contains(SearchText.ToLower());

            SelectMode = SelectionMode.SingleDeselect;
        }

        #endregion Ctors

        #region Properties

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        public override ObservableCollectionExt<IAttachment> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #region Enabling props
        
        /// <summary>
        /// Editing needs exactly one selected item because _EditExecute opens only the first
        /// selected protocol.
        /// </summary>
        public bool CanEdit => IsNotBusy && IsOneSelected;

        /// <summary>
        /// True when at least one selected protocol lacks the user signature; e.g. two selected,
        /// one already user-signed, still gives true, and only the unsigned one is signed.
        /// </summary>
        public bool CanSignUser
        {
            get
            {
                if (IsNotBusy && Items != null)
                {
                    return Items.Any(t => t.IsSelected && !t.IsSignedByUser);
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule as CanSignUser but for the customer signature, matching the filter
        /// _SignProtocols uses for the customer role.
        /// </summary>
        public bool CanSignCustomer
        {
            get
            {
                if (IsNotBusy && Items != null)
                {
                    return Items.Any(t => t.IsSelected && !t.IsSignedByCustomer);
                }
                return false;
            }
        }

        /// <summary>
        /// Sync needs at least one loaded protocol, since the whole Items collection is handed to
        /// the sync call.
        /// </summary>
        public bool CanSync => IsNotBusy && Items != null && Items.Any();

        #endregion

        #endregion Properties

        #region Commands

        #region DelegateCommands

        private DelegateCommand<IAttachment> _openProtocolCommand;
        /// <summary>
        /// Can execute only for a non-null, non-synchronizing attachment while SelectMode is
        /// Multiple; the check is re-run whenever SelectMode changes.
        /// </summary>
        public DelegateCommand<IAttachment> OpenProtocolCommand => _openProtocolCommand ?? (_openProtocolCommand = new DelegateCommand<IAttachment>(async (a) => await _OpenProtocolExecute(a), (a) => a != null && !a.IsSynchronizing && SelectMode == SelectionMode.Multiple).ObservesProperty(() => SelectMode));

        private DelegateCommand _editProtocolCommand;
        /// <summary>
        /// Re-evaluated when IsBusy or IsOneSelected raise change notifications.
        /// </summary>
        public DelegateCommand EditProtocolCommand => _editProtocolCommand ?? (_editProtocolCommand = new DelegateCommand(async () => await _EditExecute(), () => CanEdit).ObservesProperty(() => IsBusy).ObservesProperty(() => IsOneSelected));

        private DelegateCommand _signUserCommand;
        /// <summary>
        /// Re-evaluated when Items is replaced or IsBusy or IsOneSelected change; selection changes
        /// inside the collection only reach it through IsOneSelected.
        /// </summary>
        public DelegateCommand SignUserCommand => _signUserCommand ?? (_signUserCommand = new DelegateCommand(async () => await _SignUserCommandExecute(), () => CanSignUser)
                .ObservesProperty(() => Items).ObservesProperty(() => IsBusy).ObservesProperty(() => IsOneSelected));

        private DelegateCommand _signCustomerCommand;
        public DelegateCommand SignCustomerCommand => _signCustomerCommand ?? (_signCustomerCommand = new DelegateCommand(async () => await _SignCustomerCommandExecute(), () => CanSignCustomer)
                .ObservesProperty(() => Items).ObservesProperty(() => IsBusy).ObservesProperty(() => IsOneSelected));

        private DelegateCommand _syncProtocolsCommand;
        public DelegateCommand SyncProtocolsCommand => _syncProtocolsCommand ?? (_syncProtocolsCommand = new DelegateCommand(async () => await _SyncProtocolsExecute(), () => CanSync)
                .ObservesProperty(() => Items).ObservesProperty(() => IsBusy));

        #endregion

        #endregion Commands

        #region Methods

        #region Command methods

        /// <summary>
        /// The file is brought local first if the service asks for a download, then opened only if
        /// a local copy exists. Open failures are logged and shown instead of propagated.
        /// </summary>
        private async Task _OpenProtocolExecute(IAttachment protocol)
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Open");
            if (protocol.IsSynchronizing)
            {
                return;
            }

            if (await ProtocolService.ShouldRequestDownloadAsync(protocol))
            {
                // A pass with false downloads silently; a pass only with true asks the user first,
                // and declining ends the command. If neither passes, control falls through to the
                // local-storage check.
                if (ProtocolService.CanDownload(protocol, false))
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    await ProtocolService.DownloadFromCloudStorageAsync(protocol, true);
                    SetIsNotBusy();
                }
                else if (ProtocolService.CanDownload(protocol, true))
                {
                    if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_QuestionDownloadAttachment"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                        await ProtocolService.DownloadFromCloudStorageAsync(protocol, true);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Also covers the case where no download was requested or allowed: without a local
            // copy the user only gets a warning.
            if (await ProtocolService.ExistsOnLocalStorageAsync(protocol))
            {
                try
                {
                    await ProtocolService.OpenProtocolAsync(protocol);
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.Open, "Failed to open a protocol " + protocol?.Name, ex);
                    await ShowExceptionAsync(ex, Localizer.GetText("Err_ProtocolOpenFailed"));
                    
                }
            }
            else
            {
                await ShowWarningAsync(Localizer.GetText("Err_ProtocolOpenFailed"));
            }
        }

        private async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Edit");
            // Only the first selected protocol is edited, together with the task's order and the
            // current sort descriptors.
            var protocol = Items?.FirstOrDefault(t => t.IsSelected);

            if (protocol != null)
            {
                IAttachmentEditPageNavigationArgument param = new AttachmentEditPageNavigationArgument(protocol, MyTaskItem.OrderItem, _sortSettings.GetSfListSortDescriptors(SortGroupId));

                await NavigationService.NavigateToAsync(ALTEVO.CALLAREL.Client.Navigation.NavigationConstants.AttachmentEditPage, param);
            }
        }

        private async Task _SyncProtocolsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Sync");
            // Sync is refused with a dialog when offline, before any busy state is set.
            if(!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync"))){
                return;
            }
            // RunSafe shows the busy text and reports failures with the error text; the list is
            // reloaded afterwards either way so sync results appear.
            await RunSafe(
                ProtocolService.SyncProtocolsAsync(Items, true , true),
                Localizer.GetText("Bsy_Synchronizing"),
                Localizer.GetText("Err_SynchronizationFailed"));
            LoadItemsCommand.Execute();
        }

        private async Task _SignUserCommandExecute()
        {
            // Guards a direct call as well as the command's own can-execute check.
            if (!CanSignUser)
                return;

            // A failed employee lookup is shown to the user and no signing starts.
            var user = await EmployeeService.GetLoggedEmployeeResult();

            if (user.IsFailed)
            {
                await ShowResultAsync(user);
                return;
            }

            _signatureParams = new SignatureParams()
            {
                SignerRole = SingerRoleType.User,
                MyTask = MyTaskItem,
                SignerName = user.Value.FullName,
                SignerId = user.Value.Id,
                SignerGlobalId = user.Value.GedmGlobalId
            };

            // When auto-signing is allowed, the selected protocols are signed at once; otherwise
            // the modal SignaturePage receives _signatureParams and its result returns through
            // OnNavigatedTo.
            if (!await ProtocolService.CanAutoSignAsync(_signatureParams))
            {
                await NavigationService.NavigateToAsync(ALTEVO.CALLAREL.Client.Navigation.NavigationConstants.SignaturePage, _signatureParams, useModalNavigation: true);
            }
            else
                await _SignProtocols();
        }

        private async Task _SignCustomerCommandExecute()
        {
            if (!CanSignCustomer)
                return;

            // Busy state covers only the contact fetch and is cleared before the result is
            // checked.
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            var customerContacts = await ProtocolService.GetCustomerContactsWhichCanSign(MyTaskItem);
            SetIsNotBusy();

            if (customerContacts.IsFailed)
            {
                await ShowResultAsync(customerContacts.ToResult());
                return;
            }


            var param = new ContactSelectionParams()
            {
                ListHeader = Localizer.GetText("Hdr_SelectContactForSignature"),
                ContactEntryLabel = Localizer.GetText("Lbl_EntryManualContactName"),
                ContactEntryPlaceholder = Localizer.GetText("Phr_EnterFullNameOfSigner"),
                Contacts = customerContacts.Value
            };

            // Signer identity is left empty here; _HandleCustomerForSignSelected fills it after
            // ContactSelectionPage returns.
            _signatureParams = new SignatureParams()
            {
                SignerRole = SingerRoleType.Customer,
                MyTask = MyTaskItem,
            };

            await NavigationService.NavigateToAsync(ALTEVO.CALLAREL.Client.Navigation.NavigationConstants.ContactSelectionPage, param);
        }

        /// <summary>
        /// Each protocol is counted as not signed first and moved to signed only on success. E.g.
        /// three selected unsigned protocols, one without a matching task and one whose signing
        /// throws, give signed 1 and notSigned 2, which shows the mixed warning.
        /// </summary>
        private async Task _SignProtocols()
        {

            int signed = 0;
            int notSigned = 0;

            SetIsBusy(Localizer.GetText("Bsy_SigningProtocols"));

            // Every protocol is signed under its own task, looked up by ResourceAllocationId, so
            // MyTask set by the command is overwritten per protocol.
            var myTasks = await MyTaskService.GetTasksAsync();
            IMyTask myTask;
            switch (_signatureParams.SignerRole)
            {
                case SingerRoleType.User:

                    foreach (IAttachment protocol in Items.Where(t => t.IsSelected && !t.IsSignedByUser))
                    {
                        notSigned++;
                        // A protocol with no matching task is skipped but stays counted as not
                        // signed.
                        myTask = myTasks.FirstOrDefault(t => t.Id == protocol.ResourceAllocationId);
                        if (myTask != null)
                        {
                            _signatureParams.MyTask = myTask;
                            _signatureParams.Protocol = protocol;
                            if (await _SignProtocol())
                            {
                                signed++;
                                notSigned--;
                            }
                        }
                    }
                    break;
                case SingerRoleType.Customer:

                    foreach (IAttachment protocol in Items.Where(t => t.IsSelected && !t.IsSignedByCustomer))
                    {
                        notSigned++;
                        myTask = myTasks.FirstOrDefault(t => t.Id == protocol.ResourceAllocationId);
                        if (myTask != null)
                        {
                            _signatureParams.MyTask = myTask;
                            _signatureParams.Protocol = protocol;
                            if (await _SignProtocol())
                            {
                                signed++;
                                notSigned--;
                            }
                        }
                    }
                    break;
            }

            SetIsNotBusy();

            // Nothing was selected for this role, so no message is shown.
            if (notSigned == 0 && signed == 0)
                return;

            if (notSigned > 0)
            {
                await ShowWarningAsync(Localizer.GetText("Dlg_ProtocolsSignedAndNotSigned",signed,notSigned));
            }
            else if(signed > 0)
            {
                await ShowToastAsync(Localizer.GetText("Dlg_OrderProtocolsSigned",signed), ToastType.Success);
            }
        }

        /// <summary>
        /// Exceptions are logged and turned into false so one failure does not stop the loop in
        /// _SignProtocols.
        /// </summary>
        private async Task<bool> _SignProtocol()
        {
            try
            {
                await ProtocolService.SignProtocolAsync(_signatureParams);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Sign, "Failed to sign protocol", ex);
                return false;
            }
        }

        #endregion

        #region Data loading methods

        /// <summary>
        /// RunSafe is given no busy text and reports load failures with the data-load error text.
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Load data");
            await RunSafe(_LoadData(), null, Localizer.GetText("Err_DataLoadFailed"));
        }

        private async Task _LoadData()
        {
            // Without a task or task id nothing is loaded and Items keeps its previous contents.
            if (MyTaskItem == null || MyTaskItem.Id.IsNullOrEmpty())
            {
                return;
            }

            var protocols = await ProtocolService.GetProtocolsForOrderAsync(MyTaskItem);

            if (Items == null)
            {
                Items = new ObservableCollectionExt<IAttachment>();
            }

            if (protocols != null)
            {
                // A protocol is kept while at least one of the two signatures is missing; fully
                // signed protocols drop out, and all remaining ones are selected.
                Items.Reset(protocols.Where(t => !t.IsSignedByCustomer || !t.IsSignedByUser));
                SelectAllItemsCommand.Execute();
            }
        }

        private async Task _TryDownloadMissingProtocols()
        {
            if (Items.IsNullOrEmpty())
            {
                return;
            }
            if (Items.Any(t => t.CloudStatus == AttachmentCloudStatus.ToDownload))
            {
                if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_OrdersProtocolsQuestionDownloadAttachment"), Localizer.GetText("Dlg_Download"), Localizer.GetText("Dlg_Cancel")))
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    foreach (IAttachment protocol in Items.ToList())
                    {
                        // Only the silent download rule (false) is used here, so protocols that
                        // would need per-file confirmation are left alone.
                        if (await ProtocolService.ShouldRequestDownloadAsync(protocol) && ProtocolService.CanDownload(protocol, false))
                            await ProtocolService.DownloadFromCloudStorageAsync(protocol, true);
                    }
                    SetIsNotBusy();
                }
            }
        }
        #endregion

        #region Overrides

        public async override Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            // The task whose order protocols are listed comes from the navigation parameters;
            // _LoadData does nothing until it is set.
            MyTaskItem = NavigationService.GetParameterValue<IMyTask>(parameters);
        }

        /// <summary>
        /// Entered on first display and on return from the contact selection and signature pages;
        /// the parameters present decide which step of the signing flow continues.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            _customeSignerSelectResult = NavigationService.GetParameterValue<ContactSelectionResult>(parameters);
            if (_customeSignerSelectResult != null)
            {
                // Returning from contact selection goes straight on to the signature page, so the
                // list is not reloaded on this pass.
                await _HandleCustomerForSignSelected();
                return;
            }

            var sp = NavigationService.GetParameterValue<SignatureParams>(parameters);
            if (sp != null)
            {
                _signatureParams = sp;
                // A returned SignatureParams without an image signs nothing, but the list is still
                // reloaded below.
                if (!_signatureParams.SignatureImage.IsNullOrEmpty())
                {
                    await _SignProtocols();
                }
            }

            // The reload is awaited, so _TryDownloadMissingProtocols sees the current Items. The
            // steps LoadItemsCommand runs after the load follow it here as well.
            await LoadItemsCommandExecuteAsync();
            // Sorting and grouping are applied to the freshly loaded items, then listeners are
            // told the data source changed.
            InitializeSorting();
            InititalizeGrouping();
            EventAggr.GetEvent<DataSourceRefreshedEvent>().Publish();
            await _TryDownloadMissingProtocols();
        }

        #endregion

        #region Private methods

        private async Task _GoToSignaturePage()
        {
            await NavigationService.NavigateToAsync(ALTEVO.CALLAREL.Client.Navigation.NavigationConstants.SignaturePage, _signatureParams, useModalNavigation: true);
        }

        /// <summary>
        /// A picked contact takes precedence over a typed name. A typed name sets only SignerName,
        /// leaving SignerId and SignerGlobalId as they were. With neither, nothing happens and the
        /// signature page is not opened.
        /// </summary>
        private async Task _HandleCustomerForSignSelected()
        {

            if (_customeSignerSelectResult.SelectedContact != null)
            {
                _signatureParams.SignerId = _customeSignerSelectResult.SelectedContact.Id;
                _signatureParams.SignerGlobalId = _customeSignerSelectResult.SelectedContact.GlobalId;
                _signatureParams.SignerName = _customeSignerSelectResult.SelectedContact.FullName;

                _customeSignerSelectResult = null;
                await _GoToSignaturePage();
            }
            else if (!string.IsNullOrEmpty(_customeSignerSelectResult.ContactFullName))
            {
                _signatureParams.SignerName = _customeSignerSelectResult.ContactFullName;
                _customeSignerSelectResult = null;
                await _GoToSignaturePage();
            }

        }

        #endregion
        #endregion Methods
    }
}
