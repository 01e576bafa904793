/*
 * Shows the protocol attachments of one task as a searchable, selectable list, and offers commands
 * to open, sign, convert, edit, add, sync, delete, email and merge them through the protocol
 * service. The task comes from the navigation region context in OnNavigatedTo. The same method
 * also takes the results that the contact selection, signature pad and email pages send back, and
 * then reloads the list. Signing spans several pages: _SignProtocol fills _signatureParams and
 * navigates away, and the signer or signature image comes back through navigation parameters on
 * the next OnNavigatedTo. Each item's sync state lives in its IsSynchronizing flag, which
 * aggregator events set while the view is active. A non-blank PendingOperation blocks commands and
 * defers reloading until it clears.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ProtocolListViewModel : BaseSfTabListViewModel<IAttachment>
    {
        private readonly Lazy<IProtocolService>                  _protocolService;
        private readonly Lazy<IEmployeeService>                  _employeeService;
        /// <summary>
        /// Signature request built by _SignProtocol and kept across navigation, so the contact
        /// picked on the selection page can be written into it before the signature pad opens.
        /// OnNavigatedTo replaces it with the SignatureParams the pad returns.
        /// </summary>
        private          SignatureParams                         _signatureParams;
        /// <summary>
        /// Read from navigation parameters on each OnNavigatedTo and set back to null once a picked
        /// contact or typed name has been used.
        /// </summary>
        private          ContactSelectionResult                  _customeSignerSelectResult;
        private readonly AttachmentsSyncedEvent                  _attachmentsSyncedEvent;
        private readonly AttachmentsSyncingEvent                 _attachmentsSyncingEvent;
        private readonly Lazy<IApplicationSettings>              _settings;
        private readonly ISyncService                            _syncService;
        private readonly TaskCompletionStartedEvent _taskCompletionStartedEvent;
        private readonly TaskCompletionEndedEvent   _taskCompletionEndedEvent;
        /// <summary>
        /// Set and cleared by the task completion events. While it is true, a running sync does not
        /// show the busy overlay.
        /// </summary>
        private          bool                                    _isTaskCompletionStarted;
        private IMyTask _myTaskItem;
        /// <summary>
        /// Name of a background operation still running. While it is non-blank,
        /// CheckCommandRunConditions refuses every gated command and _LoadData defers loading until
        /// it becomes blank.
        /// </summary>
        private string  _pendingOperation;
        private string  _mergedProtocolFileName;

        private DelegateCommand<IAttachment> _itemTappedCommand;
        private DelegateCommand<IAttachment> _openProtocolCommand;
        private DelegateCommand _editProtocolCommand;
        private DelegateCommand _addProtocolCommand;
        private DelegateCommand _syncProtocolsCommand;
        private DelegateCommand _deleteProtocolsCommand;
        private DelegateCommand _emailProtocolCommand;
        private DelegateCommand _mergeProtocolsCommand;
       
        /// <summary>
        /// Starts empty rather than null, but Items can be replaced through its setter, so the code
        /// below still checks for null.
        /// </summary>
        private ObservableCollectionExt<IAttachment> _items = new ObservableCollectionExt<IAttachment>();

        public ProtocolListViewModel(BaseServices                baseServices,
                                     Lazy<IProtocolService>      protocolService,
                                     Lazy<IEmployeeService> employeeService,
                                     Lazy<IApplicationSettings>     settings,
                                     ISortSettings               sortSettings,
                                     ISyncService                syncService) : base(baseServices, sortSettings)
        {
            // Only the Lazy wrappers must be non-null here. The services inside them are resolved
            // on the first access to Value.
            _protocolService = protocolService ?? throw new ArgumentNullException(nameof(protocolService));
            _employeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            _settings        = settings        ?? throw new ArgumentNullException(nameof(settings));
            _syncService     = Ensure.NotNull(syncService, nameof(syncService));

            // The events are fetched once here and subscribed only when the view becomes active,
            // in OnActiveChanged.
            _attachmentsSyncedEvent  = EventAggr.GetEvent<AttachmentsSyncedEvent>();
            _attachmentsSyncingEvent = EventAggr.GetEvent<AttachmentsSyncingEvent>();
            _taskCompletionStartedEvent = EventAggr.GetEvent<TaskCompletionStartedEvent>();
            _taskCompletionEndedEvent   = EventAggr.GetEvent<TaskCompletionEndedEvent>();

            SortGroupId = PredefinedSortGroup.SortGroupProtocolsId;
            // An item matches when the search text is empty, or when its lower-cased name or note
            // contains the lower-cased search text. For example, "Abc" matches a name of "xabcx".
            SearchPredicate = a =>
                              string.IsNullOrEmpty(SearchText) || a.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                              a.Note.ToLowerSafe().Contains(SearchText.ToLower());
            // The settings flag chooses single-deselect mode. _ItemTappedExecute shows the tap
            // action sheet only in Multiple mode, so this choice also decides whether taps offer
            // actions.
            SelectMode = _settings.Value.UseSelectionMode ? SelectionMode.SingleDeselect : SelectionMode.Multiple;
        }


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

        /// <summary>
        /// True only when not busy, at least two items are selected, and all selected items share
        /// one MediaType. Two PDFs give one group and true; a PDF and an image give two groups and
        /// false. OnItemSelectionChanged and OnItemsCollectionChanged raise a change for it so that
        /// MergeProtocolsCommand re-evaluates.
        /// </summary>
        public bool CanMergeProtocols
        {
            get
            {
                if (IsNotBusy && Items != null)
                {
                    if (Items.Count(t => t.IsSelected) >= 2)
                    {
                        return Items.Where(t => t.IsSelected).GroupBy(t => t.MediaType).Count() == 1;
                    }
                }

                return false;

            }
        }

        public string PendingOperation
        {
            get => _pendingOperation;
            set => SetProperty(ref _pendingOperation, value);
        }

        public string MergedProtocolFileName
        {
            get => _mergedProtocolFileName;
            // The value is passed through ToCleanFileName before it is stored, so the stored name
            // can differ from what was assigned.
            set => SetProperty(ref _mergedProtocolFileName, value.ToCleanFileName());
        }

        /// <summary>
        /// Each command is created on first access and cached in its field. A tapped item is
        /// accepted only when it is non-null and not synchronizing.
        /// </summary>
        public DelegateCommand<IAttachment> ItemTappedCommand =>
        _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IAttachment>(async a => await _ItemTappedExecute(a),
                                                                                     a => a != null && !a.IsSynchronizing));

        /// <summary>
        /// Carries the same guard as ItemTappedCommand. The tap handler also runs this command for
        /// both the direct-open case and the Open sheet option.
        /// </summary>
        public DelegateCommand<IAttachment> OpenProtocolCommand =>
            _openProtocolCommand ??
            (_openProtocolCommand = new DelegateCommand<IAttachment>(async a => await _OpenProtocolExecute(a),
                                                                     a => a != null && !a.IsSynchronizing));

        /// <summary>
        /// Enabled only when not busy and exactly one item is selected. ObservesProperty
        /// re-evaluates this whenever IsBusy or IsOneSelected raises a change.
        /// </summary>
        public DelegateCommand EditProtocolCommand =>
            _editProtocolCommand ??
            (_editProtocolCommand = new DelegateCommand(async () => await _EditExecute(),
                                                        () => IsNotBusy && IsOneSelected)
               .ObservesProperty(() => IsBusy)
               .ObservesProperty(() => IsOneSelected));

        /// <summary>
        /// Adding needs only a non-busy view and ignores the current selection.
        /// </summary>
        public DelegateCommand AddProtocolCommand =>
            _addProtocolCommand ?? (_addProtocolCommand =
                                       new DelegateCommand(async () => await _AddProtocolExecute(), () => IsNotBusy)
                                  .ObservesProperty(() => IsBusy));

        /// <summary>
        /// Also disabled while a sync is already running. _SyncProtocolsExecute sets
        /// IsSynchronizing around its call, which keeps a second sync from starting.
        /// </summary>
        public DelegateCommand SyncProtocolsCommand =>
        _syncProtocolsCommand ?? (_syncProtocolsCommand = new DelegateCommand(async () => await _SyncProtocolsExecute(),
                                                                              () => IsAnySelected && IsNotBusy && !IsSynchronizing)
                                     .ObservesProperty(() => IsAnySelected)
                                     .ObservesProperty(() => IsBusy)
                                     .ObservesProperty(() => IsSynchronizing));

        /// <summary>
        /// Enabled when not busy and at least one item is selected. Per-item permission is checked
        /// later, inside _DeleteProtocolsExecute.
        /// </summary>
        public DelegateCommand DeleteProtocolsCommand =>
        _deleteProtocolsCommand ?? (_deleteProtocolsCommand = new DelegateCommand(async () => await _DeleteProtocolsExecute(),
                                                                                  () => IsNotBusy && IsAnySelected)
                                       .ObservesProperty(() => IsBusy)
                                       .ObservesProperty(() => IsAnySelected));

        public DelegateCommand EmailProtocolCommand =>
            _emailProtocolCommand ?? (_emailProtocolCommand = new DelegateCommand(async () => await _EmailProtocolExecute(),
                                                                                  () => IsNotBusy && IsAnySelected)
                                         .ObservesProperty(() => IsBusy)
                                         .ObservesProperty(() => IsAnySelected));

        /// <summary>
        /// The predicate is CanMergeProtocols alone. Observing it relies on the
        /// RaisePropertyChanged calls in the selection and collection change overrides.
        /// </summary>
        public DelegateCommand MergeProtocolsCommand =>
        _mergeProtocolsCommand ?? (_mergeProtocolsCommand = new DelegateCommand(
                                                                               async () => await _MergeProtocolsCommandExecute(),
                                                                               () => CanMergeProtocols)
                                  .ObservesProperty(() => IsBusy)
                                  .ObservesProperty(() => CanMergeProtocols));

        #region Command execution

        /// <summary>
        /// If the service asks for a download, the file is downloaded directly when allowed. When
        /// only the CanDownload call with true passes, the user is asked first, and declining stops
        /// without opening. If neither check passes, execution falls through to the local existence
        /// check.
        /// </summary>
        private async Task _OpenProtocolExecute(IAttachment protocol)
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Open", null);
            // If protocol is being synchronized we don't have to do anything
            if (protocol.IsSynchronizing)
            {
                return;
            }

            // Busy is set only around the download itself, so the confirmation dialog is shown
            // without the overlay.
            if (await _protocolService.Value.ShouldRequestDownloadAsync(protocol))
            {
                if (_protocolService.Value.CanDownload(protocol))
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    await _protocolService.Value.DownloadFromCloudStorageAsync(protocol);
                    SetIsNotBusy();
                }
                else if (_protocolService.Value.CanDownload(protocol, true))
                {
                    if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                                              Localizer.GetText("Dlg_QuestionDownloadAttachment"),
                                              Localizer.GetText("Dlg_Yes"),
                                              Localizer.GetText("Dlg_No")))
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                        await _protocolService.Value.DownloadFromCloudStorageAsync(protocol);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Reached after a download, after a skipped download, or when no download was
            // requested. Whether the file is present locally decides between opening it and
            // showing a warning.
            if (await _protocolService.Value.ExistsOnLocalStorageAsync(protocol))
            {
                try
                {
                    await _protocolService.Value.OpenProtocolAsync(protocol);
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Open, $"Failed to open a protocol {protocol?.Name}", e, LogPriority.High);
                    await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolOpenFailed"));
                }
            }
            else
            {
                await ShowWarningAsync(Localizer.GetText("Err_ProtocolOpenFailed"));
            }
        }

        /// <summary>
        /// Returns a completed task at once. The action sheet and the chosen action run later on
        /// the main thread through BeginInvokeOnMainThread, so the command finishes before the user
        /// picks an option.
        /// </summary>
        private Task _ItemTappedExecute(IAttachment protocol)
        {
            // In single-deselect mode a tap does nothing here.
            if (SelectMode != SelectionMode.Multiple)
                return Task.CompletedTask;

            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Item tapped", null);

            // We want to directly open the protocol if it is signed by both sides
            // and cannot be converted to pdf (in which case another possible action would be useless).
            if (protocol.IsSignedByUser && protocol.IsSignedByCustomer &&
                !_protocolService.Value.CanConvertToPdf(protocol).IsSuccess)
            {
                OpenProtocolCommand.Execute(protocol);
            }
            else
            {
                 var open          = Localizer.GetText("Act_ProtocolOpen");
                 var signUser      = Localizer.GetText("Act_SignUser");
                 var signCustomer  = Localizer.GetText("Act_SignCustomer");
                 var convertToPdf  = Localizer.GetText("Act_ConvertToPdf");

                // Open is always offered, a sign option only for each missing signature, and
                // Convert only when conversion succeeds. A protocol signed by the user and
                // convertible gives Open, Sign customer, Convert to PDF.
                var sheetOptions = new List<string> { open };

                if (!(protocol.IsSignedByUser))
                {
                    sheetOptions.Add(signUser);
                }

                if (!(protocol.IsSignedByCustomer))
                {
                    sheetOptions.Add(signCustomer);
                }

                if (_protocolService.Value.CanConvertToPdf(protocol).IsSuccess)
                {
                    sheetOptions.Add(convertToPdf);
                }

                Device.BeginInvokeOnMainThread(async () =>
                                               {
                                                   var option = await PageDialogService.DisplayActionSheetAsync(
                                                                   Localizer.GetText("Dlg_ProtocolSelectAction"),
                                                                   Localizer.GetText("Dlg_Cancel"), null,
                                                                   sheetOptions.ToArray());
                                                   // The reply is compared with the localized option
                                                   // texts. Cancel gives back a text that matches none
                                                   // of them, so nothing runs.
                                                   if (option == convertToPdf)
                                                   {
                                                       await _ConverToPdf(protocol);
                                                       // The list is reloaded after conversion so the
                                                       // converted file shows up.
                                                       LoadItemsCommand.Execute();
                                                   }

                                                   if (option == open)
                                                   {
                                                       OpenProtocolCommand.Execute(protocol);
                                                   }

                                                   // Only the signing branches are covered here.
                                                   // Conversion handles its own errors, and Open runs
                                                   // through its command.
                                                   try
                                                   {
                                                       if (option == signUser)
                                                       {
                                                           await _SignProtocol(protocol, SingerRoleType.User);
                                                       }

                                                       if (option == signCustomer)
                                                       {
                                                           await _SignProtocol(protocol, SingerRoleType.Customer);
                                                       }
                                                   }
                                                   catch (Exception e)
                                                   {
                                                       Logger.Log(AnalyticsName.Sign, $"Failed to sign protocol {protocol?.Name}", e, LogPriority.High);
                                                       await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolSigningFailed"));
                                                   }
                                               });
            }

            return Task.CompletedTask;
        }

        private async Task _ConverToPdf(IAttachment protocol)
        {
            // Converting a protocol that is not signed by both sides needs explicit confirmation.
            // Cancelling stops before any conversion.
            if (!protocol.IsSignedByCustomer || !protocol.IsSignedByUser)
            {
                if (!await ShowDialogAsync(null,
                                           Localizer.GetText("Dlg_ProtocolConvertWarning"),
                                           Localizer.GetText("Dlg_Continue"), Localizer.GetText("Dlg_Cancel")))
                {
                    return;
                }
            }

            try
            {
                // The convertibility check is repeated. When it fails, the method returns with no
                // message.
                if (_protocolService.Value.CanConvertToPdf(protocol).IsSuccess)
                {
                    // The current task is passed along with the protocol, so MyTaskItem must
                    // already be set.
                    await _protocolService.Value.ConvertToPdf(MyTaskItem, protocol);
                }
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Convert, $"Protocol convert to PDF {protocol?.Name}", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolConversionFailed"));
            }
        }

        private async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Edit", null);

            if (!await CheckCommandRunConditions())
            {
                return;
            }

            // The command's guard ensures exactly one selection, so the first selected item is the
            // only one.
            var  protocol       = Items?.FirstOrDefault(t => t.IsSelected);
            if (protocol != null)
            {
                // The item is deselected before navigating, so it is not still selected on return.
                protocol.IsSelected = false;
                // Dereferences MyTaskItem.OrderItem, so a task must have been set by
                // OnNavigatedTo. The sort descriptors of this list's sort group go to the edit
                // page.
                IAttachmentEditPageNavigationArgument parameter = new AttachmentEditPageNavigationArgument(protocol, MyTaskItem.OrderItem, _sortSettings.GetSfListSortDescriptors(SortGroupId));
                await NavigationService.NavigateToAsync("AttachmentEditPage", parameter);
            }
        }

        private async Task _AddProtocolExecute()
        {
            // Busy is set before the service check. It is cleared explicitly only on the success
            // path below.
            SetIsBusy();

            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Add", null);

            // First check new item can be added and stop if not
            var result = await _protocolService.Value.CanGenerateProtocol(MyTaskItem);
            if (result.IsFailed)
            {
                await ShowResultAsync(result);
                return;
            }

            // Then clear bussy to allow navigation
            SetIsNotBusy();

            // The whole task is the navigation parameter. Generation happens on the setup page.
            await NavigationService.NavigateToAsync("ProtocolGenerationSetupPage", MyTaskItem);
        }

        private async Task _SyncProtocolsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Sync", null);

            if (!await CheckCommandRunConditions())
            {
                return;
            }

            // The list can be null because Items has a public setter.
            if (Items == null)
            {
                return;
            }

            // Syncing needs a connection. Otherwise the given message is shown and nothing is
            // synced.
            if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
            {
                return;
            }

            IsSynchronizing = true;
            // A snapshot of the selected items is passed. RunSafe gets the busy text and the error
            // text for a failure.
            await RunSafe(_protocolService.Value.SyncProtocolsAsync(
                             Items.Where(t => t.IsSelected).ToList(),
                             true,
                             true),
                         Localizer.GetText("Bsy_Synchronizing"),
                         Localizer.GetText("Err_SynchronizationFailed"));
            // Clearing the flag after the awaited call enables the sync command again.
            IsSynchronizing = false;
        }

        private async Task _DeleteProtocolsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Delete", null);

            if (!await CheckCommandRunConditions())
            {
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_Deleting"));
            var deletedItems = new List<IAttachment>();
            // The selection is copied first, so removing items later does not change the loop.
            var items = Items.Where(t => t.IsSelected).ToList();
            var deleteResults = new List<Result>();
            // Each selected protocol is checked on its own. Allowed ones are deleted at once and
            // disallowed ones are collected, so one refusal does not stop the rest. A delete that
            // throws stops the rest and is logged and shown to the user.
            try
            {
                foreach (var p in items)
                {
                    var deleteResult = await _protocolService.Value.CanDeleteProtocolAsync(p, MyTaskItem);
                    if (deleteResult.IsSuccess)
                    {
                        await _protocolService.Value.DeleteProtocolAsync(p);
                        deletedItems.Add(p);
                    }
                    else
                    {
                        deleteResults.Add(deleteResult);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Error, "Deleting protocols failed", ex, LogPriority.High);
                await ShowExceptionAsync(ex);
            }
            
            // Show all delete results failures in one dialog
            if (deleteResults.Any())
            {
                // All refusals are combined into one result, so the user sees a single dialog.
                await ShowResultAsync(deleteResults.Merge());
            }

            // Only items actually deleted are removed, including ones deleted before an exception.
            // With three selected where the second is refused, the first and third are removed and
            // the second's reason is shown.
            Items?.RemoveRange(deletedItems);
            // Reached after the catch too, so busy is cleared even when a delete throws.
            SetIsNotBusy();
        }

        private async Task _SignProtocol(IAttachment protocol, SingerRoleType singerRole)
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Sign", null);

            // The service decides whether this role may sign. A failure is shown and nothing is
            // navigated.
            var result = await _protocolService.Value.CanSignProtocol(protocol, singerRole);
            if (result.IsFailed)
            {
                await ShowResultAsync(result);
                return;
            }

            // Initialize the sing params
            _signatureParams = new SignatureParams()
            {
                Protocol   = protocol,
                SignerRole = singerRole,
                MyTask = MyTaskItem
            };

            // For the user role the logged-in employee becomes the signer, filling name, id and
            // global id from the employee result.
            if (singerRole == SingerRoleType.User)
            {
                var signerResult = await _employeeService.Value.GetLoggedEmployeeResult();
                if (signerResult.IsFailed)
                {
                    await ShowResultAsync(signerResult);
                    return;
                }

                _signatureParams.SignerName     = signerResult.Value.FullName;
                _signatureParams.SignerId       = signerResult.Value.Id;
                _signatureParams.SignerGlobalId = signerResult.Value.GedmGlobalId;

                //try automatic sign
                if (await _protocolService.Value.CanAutoSignAsync(_signatureParams))
                {
                    protocol = await _protocolService.Value.SignProtocolAsync(_signatureParams);

                    LoadItemsCommand.Execute();

                    return;
                }

                // Otherwise the pad opens with _signatureParams. The signed result comes back to
                // OnNavigatedTo as SignatureParams.
                await _GoToSignaturePage();
            }

            // For the customer role the contacts allowed to sign are fetched first, with busy
            // shown only around that call.
            if (singerRole == SingerRoleType.Customer)
            {
                SetIsBusy(Localizer.GetText("Bsy_Loading"));
                var result2 = await _protocolService.Value.GetCustomerContactsWhichCanSign(MyTaskItem);
                SetIsNotBusy();

                var contacts = new List<IContact>();
                // A failed fetch is shown, but navigation still goes ahead with an empty list, so
                // a signer name can still be typed.
                if (result2.IsFailed)
                {
                    await ShowResultAsync(result2.ToResult());
                }
                else
                {
                    contacts = result2.Value;
                }
                var navParams = new ContactSelectionParams()
                {
                    ListHeader                = Localizer.GetText("Hdr_SelectContactForSignature"),
                    ContactEntryLabel       = Localizer.GetText("Lbl_EntryManualContactName"),
                    ContactEntryPlaceholder = Localizer.GetText("Phr_EnterFullNameOfSigner"),
                    Contacts                 = contacts
                };
                // The choice comes back to OnNavigatedTo as a ContactSelectionResult and is
                // handled by _HandleCustomerForSignSelected.
                await NavigationService.NavigateToAsync("ContactSelectionPage", navParams);
            }
        }

        private async Task _EmailProtocolExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Email", null);

            if (!await CheckCommandRunConditions())
            {
                return;
            }

            var protocols = Items.Where(t => t.IsSelected).ToList();

            if (protocols.Count == 0)
            {
                return;
            }

            // If any selected protocol is still waiting to upload or download, the user must agree
            // to sync first. Cancelling aborts the email, and agreeing needs a connection.
            if (protocols.Any(t => t.CloudStatus == AttachmentCloudStatus.ToUpload || t.CloudStatus == AttachmentCloudStatus.ToDownload))
            {
                if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                                          Localizer.GetText("Dlg_ProtocolsSyncNeeded"),
                                          Localizer.GetText("Dlg_OK"), Localizer.GetText("Dlg_Cancel")))
                {
                    if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
                    {
                        return;
                    }

                    // All selected protocols are synced, not only the ones waiting, with the same
                    // flags as the sync command.
                    await RunSafe(_protocolService.Value.SyncProtocolsAsync(protocols, true, true),
                                  Localizer.GetText("Bsy_Synchronizing"),
                                  Localizer.GetText("Err_SynchronizationFailed"));
                }
                else
                {
                    return;
                }
            }

            SetIsBusy();
            // Busy is shown only while the service builds the email data from the protocols and
            // the task.
            var emailData = await _protocolService.Value.GetEmailDataAsync(protocols, MyTaskItem);
            SetIsNotBusy();

            // The finished message comes back to OnNavigatedTo as an EmailMessage, which then
            // opens the device mail composer.
            await NavigationService.NavigateToAsync("EmailParamsPage",
                                                    new EmailTemplateParams()
                                                    {
                                                        EmailData = emailData,
                                                        OrderItem = MyTaskItem.OrderItem
                                                    });
            // The selection is cleared once the navigation call returns.
            UnselectAllItemsCommand.Execute();
        }

        /// <summary>
        /// Shared gate for edit, sync, delete, email and merge. It refuses when any selected item
        /// is syncing or a background operation is pending, and informs the user in each case.
        /// </summary>
        private async Task<bool> CheckCommandRunConditions()
        {
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return false;
            }

            // If we are waiting for the PDF so we will allow the command run if pdf is arrived.
            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                // The pending operation's name is passed into the localized message.
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Subscribed by _LoadData while a pending operation defers loading. When PendingOperation
        /// becomes blank, the handler unsubscribes itself before reloading, so the reload runs once
        /// for that change.
        /// </summary>
        private void PendingOperationChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PendingOperation) )
            {
                if (PendingOperation.IsNullOrWhiteSpace())
                {
                    PropertyChanged -= PendingOperationChangedHandler;
                    LoadItemsCommand.Execute();
                }
            }
        }

        private bool _CheckSelectedIsSynchronizing()
        {
            // A null list counts as having nothing syncing.
            return Items?.Any(x => x.IsSelected && x.IsSynchronizing) ?? false;
        }

        private async Task _MergeProtocolsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Merge", null);

            // Count, run conditions and format are checked first, and each failure shows its own
            // message.
            if (!await _CanMergeProtocolsCommandExecute())
            {
                return;
            }
            var protocols = Items.Where(t => t.IsSelected).ToList();

            // Each selected protocol is then checked with the service. The first refusal is shown
            // and stops the merge before any navigation.
            foreach (var p in protocols)
            {
                var canMerge = await _protocolService.Value.CanMergeProtocol(p);

                if (canMerge.IsFailed)
                {
                   await ShowResultAsync(canMerge);
                   return;
                }
            }

            // The selected protocols and the task go to the merge setup page, which does the
            // actual merge.
            var merge = new ProtocolMergeParams()
            {
                MyTask = MyTaskItem,
                Protocols = protocols
            };
            await NavigationService.NavigateToAsync("ProtocolMergeSetupPage", merge);
        }

        public async Task<bool> _CanMergeProtocolsCommandExecute()
        {
            // A null or empty list returns false without a message.
            if (Items.IsNullOrEmpty())
            {
                return false;
            }

            // Fewer than two selected gives an error telling the user to select more.
            if (Items?.Count(t => t.IsSelected) < 2)
            {
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolsToMergeSelectMore"));
                return false;
            }

            if (!await CheckCommandRunConditions())
            {
                return false;
            }

            // Selected items spanning more than one MediaType are refused. One PDF and one image
            // make two groups.
            if (Items.Where(t => t.IsSelected).GroupBy(t=> t.MediaType).ToList().Count > 1)
            {
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolsToMergeDiffFormat"));
                return false;
            }

            return true;
        }

       

        #endregion Command execution

        #region Data

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, $"ProtocolListViewModel - Load data", null);

            await _LoadData();
        }

        private async Task _LoadData()
        {
            // Nothing loads until a task with a non-empty Id is set.
            if (MyTaskItem == null
             || string.IsNullOrEmpty(MyTaskItem.Id))
            {
                return;
            }

            // If we are waiting for the PDF to be converted and downloaded on client, do not do this loading as we do not want
            // to load the list without the PDF that is waiting. We also must unsubscribe from changing PendingOperation in
            // some cases to not do a double reload of the items list
            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                PropertyChanged += PendingOperationChangedHandler;
                return;
            }

            // Items may have been replaced with null through the setter, so an empty collection is
            // restored before loading.
            if (Items == null)
            {
                Items = new ObservableCollectionExt<IAttachment>();
            }

            try
            {
               
                // The list is not refreshed while any item is syncing, so the per-item sync flags
                // are not lost. Reset replaces the contents in place, and a null result leaves the
                // list unchanged.
                if (!Items.Any(t=>t.IsSynchronizing))
                {
                    var documents = await _protocolService.Value.GetProtocolsAsync(MyTaskItem);
                    if (documents != null)
                    {
                        Items.Reset(documents);
                    }
                }
                
               
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load of Documents failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_DataLoadFailed"));
            }
            finally
            {
                // If there is some currently synchronizing element in list we must turn it on back.

                if (_syncService.IsSynchronizing
                 || _protocolService.Value.IsSynchronizing
                 || (Items?.Any(x => x.IsSynchronizing) ?? false))
                {
                    IsSynchronizing = true;

                    if (!_isTaskCompletionStarted) //if not in completion progress show busy
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                    }
                }
                else
                {
                    // When nothing is syncing, busy is cleared, including busy set by an earlier
                    // command.
                    SetIsNotBusy();
                }
            }
        }
        #endregion Data

        private async Task _GoToSignaturePage()
        {
            // Opens the signature pad with the current _signatureParams, which must have been
            // built by _SignProtocol.
            await NavigationService.NavigateToAsync("SignaturePadPage", _signatureParams, true);
        }

        /// <summary>
        /// Relies on _signatureParams from the earlier _SignProtocol call. A picked contact gives
        /// id, global id and name, while a typed name sets only the name. If neither is present,
        /// nothing happens and the result stays stored.
        /// </summary>
        private async Task _HandleCustomerForSignSelected()
        {
            if (_customeSignerSelectResult.SelectedContact != null)
            {
                _signatureParams.SignerId       = _customeSignerSelectResult.SelectedContact.Id;
                _signatureParams.SignerGlobalId = _customeSignerSelectResult.SelectedContact.GlobalId;
                _signatureParams.SignerName     = _customeSignerSelectResult.SelectedContact.FullName;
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

        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();
            // Selection changes can change the merge conditions, so CanMergeProtocols is raised
            // again.
            RaisePropertyChanged(nameof(CanMergeProtocols));
        }

        protected override void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            // Adding or removing items can change the selected set, so CanMergeProtocols is raised
            // again.
            RaisePropertyChanged(nameof(CanMergeProtocols));
        }

        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            
            // The task is taken from the region context only when it is an IMyTask. Otherwise the
            // previous MyTaskItem is kept.
            if (navigationContext.NavigationService.Region.Context is IMyTask myTask)
            {
                MyTaskItem = myTask;
            }

            // The parameters are checked in turn for a contact selection, a signature and an email
            // message, so one return can hold any of them.
            _customeSignerSelectResult = NavigationService.GetParameterValue<ContactSelectionResult>(navigationContext.Parameters);

            if (_customeSignerSelectResult != null)
            {
                await _HandleCustomerForSignSelected();
            }

            var signParam = NavigationService.GetParameterValue<SignatureParams>(navigationContext.Parameters);
            if (signParam != null)
            {
                _signatureParams = signParam;
                // Signing happens only when the returned params carry a non-empty image. Other
                // returned params are stored without signing.
                if (!_signatureParams.SignatureImage.IsNullOrEmpty())
                {
                    await _protocolService.Value.SignProtocolAsync(_signatureParams);
                }
            }

            var emailMessage = NavigationService.GetParameterValue<EmailMessage>(navigationContext.Parameters);
            if (emailMessage != null)
            {
                // Opens the device mail composer through Xamarin.Essentials with the message built
                // on the email page.
                await Email.ComposeAsync(emailMessage);
            }
            // Every navigation to this view reloads the list, after any signing.
            LoadItemsCommand.Execute();

            //Set name of merged protocol to default value
            MergedProtocolFileName = "MergedProtocol";
        }

        public override void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);
            
            // Subscribes to sync and task completion events only when the view becomes active.
            // Each subscription is stored with its event through the base helper.
            if (IsActive)
            {
                StoreSubscribedEvent(_attachmentsSyncedEvent, _attachmentsSyncedEvent.Subscribe(async s => await OnProtocolSynced(s)));
                StoreSubscribedEvent(_attachmentsSyncingEvent, _attachmentsSyncingEvent.Subscribe(OnProtocolSyncing));
                StoreSubscribedEvent(_taskCompletionStartedEvent, _taskCompletionStartedEvent.Subscribe(_HandleTaskCompletionStarted));
                StoreSubscribedEvent(_taskCompletionEndedEvent, _taskCompletionEndedEvent.Subscribe(_HandleTaskCompletionEnded));
            }  
        }

        private void _HandleTaskCompletionStarted()
        {
            _isTaskCompletionStarted = true;
        }

        private void _HandleTaskCompletionEnded()
        {
            _isTaskCompletionStarted = false;
        }

        private void OnProtocolSyncing(string id)
        {
            // Marks the item with the matching Id as syncing. Unknown ids are ignored.
            var item = Items?.FirstOrDefault(x => x.Id == id);
            if (item != null)
            {
                item.IsSynchronizing = true;
            }
        }

        protected override void OnDataSyncStarted()
        {
            base.OnDataSyncStarted();
            // Shows the busy overlay for the sync unless a task completion is running, which
            // matches the check in _LoadData.
            if (!_isTaskCompletionStarted) //if not in completion progres, show busy
            { 
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing")); //show busy to indicate synchronizing
            }
        }

        public async Task OnProtocolSynced(string id)
        {
            // A null or empty id signals the end of a whole sync. Each item is cleared, and so is
            // the view-level flag.
            if (id.IsNullOrEmpty())
            {
                // All protocls synced - each our synchronizing must be cleared
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        item.IsSynchronizing = false;
                    }
                }

                IsSynchronizing = false;
                // Lets the base class react to the end of the data sync after the flags are
                // cleared.
                OnDataSynced();
            }
            else
            {
                // For a single id, only the matching item is updated, and an unknown id is
                // ignored.
                var protocol = Items?.FirstOrDefault(x => x.Id == id);
                if (protocol != null)
                {
                    var newDoc = await _protocolService.Value.GetProtocolAsync(protocol.IndmAttachmentId);
                    if (newDoc != null)
                    {
                        protocol.CloudStatus = newDoc.CloudStatus;
                    }
                    else
                    {
                        if (protocol.CloudStatus == AttachmentCloudStatus.ToDownload)
                        {
                            protocol.CloudStatus = AttachmentCloudStatus.Downloaded;
                        }

                        if (protocol.CloudStatus == AttachmentCloudStatus.ToUpload)
                        {
                            protocol.CloudStatus = AttachmentCloudStatus.Uploaded;
                        }
                    }
                    // The item's syncing flag is cleared whichever way its status was updated.
                    protocol.IsSynchronizing = false;
                }
            }
        }

        public override void Destroy()
        {
            // Dropping the cached commands means each command property builds a fresh command on
            // its next access.
            _itemTappedCommand = null;
            _openProtocolCommand = null;
            _editProtocolCommand = null;
            _addProtocolCommand = null;
            _syncProtocolsCommand = null;
            _deleteProtocolsCommand = null;
            _emailProtocolCommand = null;
            base.Destroy();
        }
    }
}
