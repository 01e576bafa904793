/*
 * Shows the coworkers of one task as a grouped list, where each row may carry a protocol
 * attachment that can be selected, synchronized, merged or opened. The task arrives through the
 * navigation region context in OnNavigatedTo, which then runs LoadItemsCommand; _LoadData asks the
 * coworker service for the coworkers of the task's OrderItemId and refills Items. Selection state
 * lives on the ICoworker rows themselves, and IsAnyItemSelected is raised by hand after selection
 * changes so that MergeProtocolsCommand re-queries its CanExecute. IsSynchronizingProtocols and
 * IsBusy gate the sync and merge commands. LoadDataWhenNavigatedBack is set by the contact popup
 * path and consumed once by OnNavigatedTo, so returning from the popup does not reload the list.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Coworkers;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CoworkerListViewModel : BaseSfTabListViewModel<ICoworker>
    {
        /// <summary>
        /// Both services are wrapped in Lazy, so nothing is resolved until a command or load first
        /// reads .Value.
        /// </summary>
        private readonly Lazy<ICoworkerService> _coworkerService;
        private readonly Lazy<IProtocolService> _protocolService;
        /// <summary>
        /// Starts as an empty collection so that selection queries have something to enumerate
        /// before the first load completes.
        /// </summary>
        private ObservableCollectionExt<ICoworker> _items = new ObservableCollectionExt<ICoworker>();
        private IMyTask _myTaskItem;
        private bool _isSynchronizingProtocols;
        /// <summary>
        /// Set to false just before the contact popup opens; the next OnNavigatedTo skips one
        /// reload and sets it back to true.
        /// </summary>
        private bool LoadDataWhenNavigatedBack = true;

        private DelegateCommand<GroupResult> _contactCoworkerCommand;
        private DelegateCommand<GroupResult> _selectGroupCommand;
        private DelegateCommand<ICoworker> _itemTappedCommand;
        private DelegateCommand _syncCoworkersCommand;
        private DelegateCommand _mergeProtocolsCommand;
        private DelegateCommand _onSelectionCommand;


        public CoworkerListViewModel(BaseServices baseServices, ISortSettings sortSettings, Lazy<ICoworkerService> coworkerService, Lazy<IProtocolService> protocolService) : base(baseServices, sortSettings)
        {
            Ensure.NotNull(coworkerService);
            Ensure.NotNull(protocolService);

            _coworkerService = coworkerService;
            _protocolService = protocolService;
            // The sort group id and grouping descriptors are set in the constructor, before any
            // data is loaded.
            SortGroupId = PredefinedSortGroup.SortGroupCoworkersId;
            _InitGroupingParameters();
        }

        public override ObservableCollectionExt<ICoworker> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }
        public IMyTask MyTaskItem
        {
            get { return _myTaskItem; }
            set { SetProperty(ref _myTaskItem, value); }
        }
        /// <summary>
        /// Stores information whether synchronization of protocols in the list is currently running or not
        /// </summary>
        public bool IsSynchronizingProtocols
        {
            get { return _isSynchronizingProtocols; }
            set { SetProperty(ref _isSynchronizingProtocols, value); }
        }

        /// <summary>
        /// Gets if any protocol attachment is selected
        /// </summary>
        public bool IsAnyItemSelected
        {
            // Computed on every read and never raised by itself; _SelectGroupCommandExecute and
            // OnSelectionCommand raise it. Selected rows without an attachment do not count.
            get { return Items.Any(t => t.IsSelected && t.Attachment != null); }
        }


        public DelegateCommand<GroupResult> ContactCoworkerCommand
        {
            // Each command is created on first access and cached in its field, so bindings always
            // receive the same instance.
            get { return _contactCoworkerCommand ?? (_contactCoworkerCommand = new DelegateCommand<GroupResult>(async (v) => await _ContactCoworkerCommandExecute(v))); }
        }
        public DelegateCommand<GroupResult> SelectGroupCommand
        {
            get { return _selectGroupCommand ?? (_selectGroupCommand = new DelegateCommand<GroupResult>((v) => _SelectGroupCommandExecute(v))); }
        }

        public DelegateCommand<ICoworker> ItemTappedCommand
        {
            get { return _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<ICoworker>(async (c) => await _ItemTappedCommandExecute(c))); }
        }

        /// <summary>
        /// Starts sync of marked Protocols
        /// </summary>
        public DelegateCommand SyncCoworkersCommand
        {
            get
            {
                // Disabled while a sync or any busy work runs; ObservesProperty re-evaluates
                // CanExecute whenever either property raises a change.
                return _syncCoworkersCommand ?? (_syncCoworkersCommand = new DelegateCommand(async () => await _SyncCoworkersCommandExecute(), () => !IsSynchronizingProtocols && !IsBusy)
                    .ObservesProperty(() => IsSynchronizingProtocols)
                    .ObservesProperty(() => IsBusy));
            }
        }

        public DelegateCommand MergeProtocolsCommand
        {
            get
            {
                return _mergeProtocolsCommand ?? (_mergeProtocolsCommand = new DelegateCommand(async () => await _MergeProtocolsCommandExecute(), () => _CanExecuteMergeProtocols())
                    .ObservesProperty(() => IsAnyItemSelected)
                    .ObservesProperty(() => IsSynchronizingProtocols)
                    .ObservesProperty(() => IsBusy));
            }
        }
        public DelegateCommand OnSelectionCommand
        {
            // Its only effect is to raise IsAnyItemSelected, which lets MergeProtocolsCommand
            // re-check whether it can run.
            get { return _onSelectionCommand ?? (_onSelectionCommand = new DelegateCommand(() => { RaisePropertyChanged(nameof(IsAnyItemSelected)); })); }
        }

        private void _SelectGroupCommandExecute(GroupResult co)
        {
            var items = co.Items.ToList<ICoworker>();
            // Toggle rule for a group, counting only rows with an attachment: if every one is
            // selected, all are deselected; otherwise all are selected. For example, with three
            // attachment rows of which two are selected, all three become selected; a second tap
            // deselects all three.
            var value = true;
            
            // A group with no attachment rows makes All return true, so value becomes false, but
            // the loop below then changes nothing.
            if (items.Where(x => x.Attachment != null).All(t => t.IsSelected) == true)
            {
                value = false;
            }
            
            foreach (var item in items.Where(x => x.Attachment != null))
            {
                item.IsSelected = value;
            }
            RaisePropertyChanged(nameof(IsAnyItemSelected));
        }


        private async Task _SyncCoworkersCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CoworkerListViewModel - Sync");

            // Raised before the online check so the sync and merge commands are already disabled
            // while the online dialog may be showing.
            IsSynchronizingProtocols = true;

            if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
            {
                IsSynchronizingProtocols = false;
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            try
            {
                // When IsAnySelected is true, only the selected attachments are handed to the
                // service; otherwise the whole list is synchronized.
                if (IsAnySelected)
                {
                    await _coworkerService.Value.SynchronizeSelectedAttachmentsAsync(Items);
                }
                else
                {
                    await _coworkerService.Value.SynchronizeAsync(Items);
                }
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Sync, $"Sync of coworkers failed.", e);
                await ShowExceptionAsync(e, Localizer.GetText("Err_SynchronizationFailed"));
            }
            finally
            {
                // Both flags are cleared in finally, so a failed sync still re-enables the
                // commands.
                SetIsNotBusy();
                IsSynchronizingProtocols = false;
            }

            // The list is reloaded after both success and failure, but not when the method
            // returned early because the device was offline.
            LoadItemsCommand.Execute();
        }

        private bool _CanExecuteMergeProtocols()
        {
            // Merging is blocked while a sync or other busy work runs. It also needs at least two
            // selected items of type PartialProtocol; other selected attachments do not count.
            if (IsSynchronizingProtocols || IsBusy)
            {
                return false;
            }
            var selectedProts = _GetSelectedProtocols();
            // Only selected PartialProtocol attachments are counted, so two selected rows of
            // another attachment type still leave merging disabled.
            return selectedProts.Count() >= 2;
        }

        private List<IAttachment> _GetSelectedProtocols()
        {
            // A null or empty Items yields an empty list, which the callers treat as fewer than
            // two protocols.
            if (Items.IsNullOrEmpty())
            {
                return new List<IAttachment>();
            }
            return Items.Where(t => t.IsSelected && t.Attachment != null && t.Attachment.AttachmentType == IndmAttachmentType.PartialProtocol).Select(x => x.Attachment).ToList();
        }

        private async Task _MergeProtocolsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CoworkerListViewModel - Merge");

            List<IAttachment> protocols = _GetSelectedProtocols();
            // The CanExecute rule is checked again here so that the user gets an explanatory
            // message instead of a silent no-op.
            if (protocols.Count < 2)
            {
                //'Zvolte alespoň dva protokoly určené ke spojení. ' 
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolsToMergeSelectMore"));
                return;
            }

            // Protocols are grouped by MediaType; more than one group means mixed formats. For
            // example, two protocols of one media type plus one of another give two groups, and
            // the merge stops with an error.
            if (protocols.GroupBy(t => t.MediaType).ToList().Count > 1)
            {
                //Vybrané protokoly nemají stejný formát. Pro vytvoření výsledného protokolu musí mít všechny protokoly stejný formát.
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolsToMergeDiffFormat"));
                return;
            }
            // Merging is refused while any of the chosen protocols is still being synchronized.
            if (protocols.Any(x => x.IsSynchronizing))
            {
                //Vybrané dokumenty se synchronizují.
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return;
            }
            // Each protocol is checked by the protocol service in turn; the first failed result is
            // shown and stops the merge before any navigation happens.
            foreach (var prot in protocols)
            {
                var result = await _protocolService.Value.CanMergeProtocol(prot);
                if (result.IsFailed)
                {
                    await ShowResultAsync(result);
                    return;
                }
            }
            // The setup page receives the current task together with the already validated
            // protocol list.
            var @params = new ProtocolMergeParams
            {
                MyTask = MyTaskItem,
                Protocols = protocols,
            };

            await NavigationService.NavigateToAsync("ProtocolMergeSetupPage", @params);
        }


        private async Task _ContactCoworkerCommandExecute(GroupResult co)
        {
            //iOS Popup issue workaround
            //https://github.com/rotorgames/Rg.Plugins.Popup/issues/185
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the popup is opened through a main-thread dispatch, so the command's task
                // completes without waiting for the popup to open.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _OpenContactPopup(co);
                });
            }
            else
            {
                await _OpenContactPopup(co);
            }
        }

        private async Task _OpenContactPopup(GroupResult co)
        {
            var coworkers = co.Items.ToList<ICoworker>();
            // The first coworker of the group stands for the whole group when its contact is
            // looked up.
            var coworker = coworkers != null ? coworkers.First() : null;
            if (coworker == null)
            {
                return;
            }
            // The busy overlay has an empty message; finally clears it even on the error path that
            // returns early.
            SetIsBusy("");
            IContact contact;

            try
            {
                contact = await _coworkerService.Value.GetContactAsync(coworker);
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.DataLoad, $"Failed to load a contact {coworker?.ContactId}", e);
                await ShowErrorAsync(Localizer.GetText("Dlg_LoadContactsFailed"));
                return;
            }
            finally
            {
                SetIsNotBusy();
            }
            // A null contact ends the method without navigating, and LoadDataWhenNavigatedBack
            // stays true.
            if (contact != null)
            {
                // Cleared right before navigating so that when the popup closes, OnNavigatedTo
                // skips the reload and keeps the current selection and scroll state.
                LoadDataWhenNavigatedBack = false;
                await NavigationService.NavigateToAsync(NavigationConstants.ContactPopup, contact);
            }
        }

        private async Task _ItemTappedCommandExecute(ICoworker coworker)
        {
            // Rows without an attachment ignore taps.
            if (coworker == null || coworker.Attachment == null)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, "CoworkerListViewModel - Open attachment");

            var protocol = coworker.Attachment as IAttachment;
            if (protocol == null)
            {
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolNotCorrectlyLoaded"));
                return;
            }

            // Download step: if the service says a download should be requested,
            // CanDownload(protocol, false) allows an immediate download, while
            // CanDownload(protocol, true) first asks the user to confirm. A refusal ends the
            // method. If neither call returns true, no download happens and the flow falls through
            // to the local open check.
            if (await _protocolService.Value.ShouldRequestDownloadAsync(protocol))
            {
                if (_protocolService.Value.CanDownload(protocol, false))
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    try
                    {
                        await _protocolService.Value.DownloadFromCloudStorageAsync(protocol);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(AnalyticsName.Open, $"Failed to download a protocol {protocol?.Name}", e);
                        await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolOpenFailed"));
                        // A failed download returns before any attempt to open the file.
                        return;
                    }
                    finally
                    {
                        SetIsNotBusy();
                    }
                }
                else if (_protocolService.Value.CanDownload(protocol, true))
                {
                    var confirmation = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_QuestionDownloadAttachment"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));

                    if (confirmation)
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                        try
                        {
                            await _protocolService.Value.DownloadFromCloudStorageAsync(protocol);
                        }
                        catch (Exception e)
                        {
                            Logger.Log(AnalyticsName.Open, $"Failed to download a protocol {protocol?.Name}", e);
                            await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolOpenFailed"));
                            return;
                        }
                        finally
                        {
                            SetIsNotBusy();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // The protocol opens only if a local copy exists, whether it was just downloaded or
            // was already present; otherwise a warning dialog is shown.
            if (await _protocolService.Value.ExistsOnLocalStorageAsync(protocol))
            {
                try
                {
                    await _protocolService.Value.OpenProtocolAsync(protocol);
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Open, $"Failed to open a protocol {protocol?.Name}", e);
                    await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolOpenFailed"));
                }
            }
            else
            {
                await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Err_ProtocolOpenFailed"));
            }
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, "CoworkerListViewModel - Load Data");
            // The load is passed to the base class's RunSafe instead of being awaited directly.
            await RunSafe(_LoadData());
        }

        private async Task _LoadData()
        {
            // Without a task or with an empty task Id nothing is fetched, and the list keeps its
            // previous contents.
            if (MyTaskItem == null || MyTaskItem.Id.IsNullOrEmpty())
            {
                return;
            }
            // The guard checks Id, but the query itself is keyed by OrderItemId.
            var data = await _coworkerService.Value.GetCoworkersAsync(MyTaskItem.OrderItemId);
            // A null or empty result leaves the current Items unchanged instead of clearing them.
            if (!data.IsNullOrEmpty())
            {
                // The existing collection is refilled through Reset rather than being replaced
                // through the Items setter.
                Items.Reset(data);
            }
        }

        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // If the region context is not an IMyTask, the previously set MyTaskItem stays in use.
            var myItem = navigationContext.NavigationService.Region.Context as IMyTask;
            if (myItem != null)
            {
                MyTaskItem = myItem;
            }

            // The flag is consumed here: a false value skips exactly one reload and is then reset,
            // so later navigations load again.
            if (LoadDataWhenNavigatedBack)
            {
                LoadItemsCommand.Execute();
            }
            else
            {
                LoadDataWhenNavigatedBack = true;
            }
        }

        private void _InitGroupingParameters()
        {
            // Two grouping levels are defined: the first groups rows by coworker and the second by
            // resource allocation within each coworker.
            GroupingParameters = new List<GroupDescriptor>
                {
                    new GroupDescriptor()
                    {
                        PropertyName = "EmployeeId",
                        // default STRING grouping DOES NOT WORK and only first character is taken
                        KeySelector = (obj) =>
                        {
                            // Objects that are not Coworker get a null key.
                            var coworker = obj as Coworker;
                            if (coworker != null)
                            {
                               // The key is the full name, with EmployeeId as the fallback when
                               // the name is null or empty. For example, a row with an empty name
                               // and EmployeeId "E1" is grouped under "E1".
                               return !coworker.EmployeeFullName.IsNullOrEmpty() ? coworker?.EmployeeFullName : coworker?.EmployeeId;
                            }
                            return null;
                        }
                    },
                    new GroupDescriptor()
                    {
                        PropertyName = "ResourceAllocationId",
                        KeySelector = (obj) =>
                        {
                            // Rows that are not Coworker, or that have no ResourceAllocationId,
                            // get a null key at this second level.
                            return (obj as Coworker)?.ResourceAllocationId;
                        }
                    }
                };
        }
    }
}
