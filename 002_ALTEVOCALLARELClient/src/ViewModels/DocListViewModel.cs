/*
 * Shows the attachments of one task as a searchable, sortable list and lets the user add, open,
 * edit, delete, export and synchronize them. The task arrives through the navigation region
 * context in OnNavigatedTo. That method also stores any image-editor result and then runs
 * LoadItemsCommand, which fills Items from the attachment service and turns a stored editor result
 * into a new or updated attachment. Commands that change or export the selection refuse to run
 * while a selected item is synchronizing or PendingOperation holds a label. Event-aggregator
 * events, subscribed whenever the view becomes active, keep each item's IsSynchronizing flag and
 * cloud status current and track task completion.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Commands;
using Prism.Regions.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using DataModelLocal;

    /// <summary>
    /// The list view model over IAttachment items. In the constructor it sets the sort group, the
    /// search predicate and the selection mode on the inherited list machinery.
    /// </summary>
    public class DocListViewModel : BaseSfTabListViewModel<IAttachment>
    {
        #region  --- Fields ---------------------------------------------------------------------

        private readonly IAttachmentService _attachmentService;
        private readonly IMediaService _mediaService;
        /// <summary>
        /// The two attachment sync events are resolved once in the constructor. They are subscribed
        /// only in OnActiveChanged, each time the view becomes active.
        /// </summary>
        private readonly AttachmentsSyncedEvent _attachmentsSyncedEvent;
        private readonly AttachmentsSyncingEvent _attachmentsSyncingEvent;
        private readonly ILocalEnvironmentService _scopeService;
        private readonly IDeviceService _deviceService;
        private readonly IApplicationSettings _settings;
        private readonly IFileNameService _fileNameService;
        private readonly ISyncService _syncService;
        private readonly ICheckListService _checkListService;
        private readonly IFileSystemHelper _fileSystemHelper;

        /// <summary>
        /// The task-completion events only toggle _isTaskCompletionStarted. While that flag is
        /// true, neither OnDataSyncStarted nor the end of loading shows the synchronizing busy
        /// message.
        /// </summary>
        private readonly TaskCompletionStartedEvent _taskCompletionStartedEvent;
        private readonly TaskCompletionEndedEvent _taskCompletionEndedEvent;
        private bool _isTaskCompletionStarted;

        private IMyTask _myTaskItem;
        /// <summary>
        /// Refreshed from the attachment service on each full reload in
        /// LoadItemsCommandExecuteAsync. Its setter also raises the change for the derived
        /// description.
        /// </summary>
        private IndmAttachmentUsageType _defaultAttachmentUsageType;

        /// <summary>
        /// Holds the localized label of an operation still running, currently only set by delete.
        /// While it is non-blank, edit, delete, save and sync show an info message instead of
        /// running. Loading is also deferred until the label is cleared.
        /// </summary>
        private string _pendingOperation;
        private bool _isCameraActive;
        /// <summary>
        /// Set from the navigation parameters when the image editor returns. It is consumed by the
        /// next load, which creates or updates an attachment from it and then sets the field back
        /// to null so the same result is not applied twice.
        /// </summary>
        public ImageEditorResult ImageEditResult;

        #endregion

        #region  --- Constructor ----------------------------------------------------------------

        public DocListViewModel(BaseServices baseServices,
                                IDeviceService deviceService,
                                IAttachmentService attachmentService,
                                IAttachmentSettings attachmentSettings,
                                IApplicationSettings settings,
                                IMediaService mediaService,
                                ILocalEnvironmentService scopeService,
                                ISortSettings sortSettings,
                                IFileNameService fileNameService,
                                ISyncService syncService,
                                ICheckListService checkListService,
                                IFileSystemHelper fileSystemHelper)
            :
            base(baseServices, sortSettings)
        {
            // Every dependency is checked for null. Most checks use the null-coalescing throw, and
            // two use the NotNull extension instead.
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            _attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            _scopeService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _fileNameService = fileNameService ?? throw new ArgumentNullException(nameof(fileNameService));
            _syncService = syncService.NotNull(nameof(syncService));
            _checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));
            _fileSystemHelper = fileSystemHelper.NotNull(nameof(fileSystemHelper));

            // Events are only looked up here. Subscribing is left to OnActiveChanged so that
            // handlers are attached only while the view is active.
            _attachmentsSyncedEvent = EventAggr.GetEvent<AttachmentsSyncedEvent>();
            _attachmentsSyncingEvent = EventAggr.GetEvent<AttachmentsSyncingEvent>();
            _taskCompletionStartedEvent = EventAggr.GetEvent<TaskCompletionStartedEvent>();
            _taskCompletionEndedEvent = EventAggr.GetEvent<TaskCompletionEndedEvent>();

            SortGroupId = PredefinedSortGroup.SortGroupAttachmentsId;
            // An item matches when SearchText is empty, or when the lowered SearchText occurs in
            // the ToLowerSafe form of the item's Name or Note. For example, the search "Pump" is
            // lowered to "pump" and matches an item named "Water pump front".
            SearchPredicate = (d) => string.IsNullOrEmpty(SearchText)
                                     || d.Name.ToLowerSafe().Contains(SearchText.ToLower())
                                     || d.Note.ToLowerSafe().Contains(SearchText.ToLower());

            // When the UseSelectionMode setting is on, the list uses SingleDeselect; otherwise it
            // uses Multiple. ItemTappedCommandExecute opens attachments only in Multiple mode, so
            // with the setting on a tap just selects.
            SelectMode = _settings.UseSelectionMode ? SelectionMode.SingleDeselect : SelectionMode.Multiple;
        }
        #endregion

        #region  --- Properties -----------------------------------------------------------------

        /// <summary>
        /// Every editing command observes this property, so assigning a task in OnNavigatedTo
        /// re-evaluates all of their CanExecute states.
        /// </summary>
        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        /// <summary>
        /// Starts as an empty collection, so Items is non-null until something assigns a new
        /// collection through the setter.
        /// </summary>
        private ObservableCollectionExt<IAttachment> _items = new ObservableCollectionExt<IAttachment>();
        public override ObservableCollectionExt<IAttachment> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// False when no task is assigned or the task is not editable. It raises no change of its
        /// own; the commands observe MyTaskItem instead.
        /// </summary>
        public bool CanEdit
        {
            get => MyTaskItem != null && MyTaskItem.IsEditable;
        }

        public IndmAttachmentUsageType DefaultAttachmentUsageType
        {
            get => _defaultAttachmentUsageType;
            // The description depends on this value, so the setter also raises a change
            // notification for DefaultAttachmentUsageTypeDescription.
            set => SetProperty(ref _defaultAttachmentUsageType, value, () => RaisePropertyChanged(nameof(DefaultAttachmentUsageTypeDescription)));
        }

        public string DefaultAttachmentUsageTypeDescription
        {
            // Takes the enum's description and passes it through the localizer, so the label
            // follows the current language.
            get => Localizer.GetText(DefaultAttachmentUsageType.GetDescription());
        }

        public string PendingOperation
        {
            get => _pendingOperation;
            set => SetProperty(ref _pendingOperation, value);
        }

        /// <summary>
        /// True for the duration of a photo or video capture. It disables both camera commands so
        /// that a second capture cannot start while one is open.
        /// </summary>
        public bool IsCameraActive
        {
            get => _isCameraActive;
            set => SetProperty(ref _isCameraActive, value);
        }
        #endregion

        #region  --- Commands -------------------------------------------------------------------

        private DelegateCommand<Attachment> _itemTappedCommand;
        public DelegateCommand<Attachment> ItemTappedCommand
        {
            // Created lazily on first access. CanExecute rejects a null parameter and an
            // attachment that is synchronizing. No property is observed, so the check depends only
            // on the tapped item.
            get => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<Attachment>(async a => await ItemTappedCommandExecute(a), a => a != null && !a.IsSynchronizing));
        }


        private DelegateCommand _editAttachmentCommand;
        public DelegateCommand EditAttachmentCommand
        {
            get
            {
                // Needs exactly one selected item, an editable task and no busy state. Each
                // observed property raises re-evaluation when it changes.
                return _editAttachmentCommand
                       ?? (_editAttachmentCommand = new DelegateCommand(async () => await _EditAttachmentCommandExecute(),
                                                                        () => IsOneSelected && CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsOneSelected)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => MyTaskItem));
            }
        }

        private DelegateCommand _takePhotoCommand;
        public DelegateCommand TakePhotoCommand
        {
            get
            {
                // Blocked while a capture is in progress, while busy, or when the task is not
                // editable.
                return _takePhotoCommand
                       ?? (_takePhotoCommand = new DelegateCommand(async () => await _TakePhotoExecute(),
                                                                   () => !IsCameraActive && CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsCameraActive)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => MyTaskItem));
            }
        }


        private DelegateCommand _takeVideoCommand;
        public DelegateCommand TakeVideoCommand
        {
            get
            {
                // Same gating as TakePhotoCommand, so a photo and a video capture can never
                // overlap.
                return _takeVideoCommand
                       ?? (_takeVideoCommand = new DelegateCommand(async () => await _TakeVideoExecute(),
                                                                   () => !IsCameraActive && CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsCameraActive)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => MyTaskItem));
            }
        }

        private DelegateCommand _pickFileCommand;
        public DelegateCommand PickFileCommand
        {
            get
            {
                // No selection is needed. Picking only requires an editable task and no busy
                // state.
                return _pickFileCommand
                       ?? (_pickFileCommand = new DelegateCommand(async () => await _PickFileExecute(),
                                                                  () => CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => MyTaskItem));
            }
        }

        private DelegateCommand _addSketchCommand;
        public DelegateCommand AddSketchCommand
        {
            get
            {
                // Like picking, drawing a sketch needs only an editable task and no busy state.
                // The result returns later through the image editor navigation.
                return _addSketchCommand
                       ?? (_addSketchCommand = new DelegateCommand(async () => await _DrawSketchExecute(),
                                                                   () => CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => MyTaskItem));
            }
        }

        private DelegateCommand _deleteAttachmentCommand;
        public DelegateCommand DeleteAttachmentCommand
        {
            get
            {
                // Acts on every selected item, so at least one must be selected.
                return _deleteAttachmentCommand
                       ?? (_deleteAttachmentCommand = new DelegateCommand(async () => await _DeleteAttachmentCommandExecute(),
                                                                          () => IsAnySelected && CanEdit && IsNotBusy)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => IsAnySelected)
                               .ObservesProperty(() => MyTaskItem));
            }
        }


        private DelegateCommand _syncSelectedAttachmentsCommand;
        public DelegateCommand SyncSelectedAttachmentsCommand
        {
            get
            {
                // Does not require an editable task. It is blocked while any synchronization is
                // running, as reported by IsSynchronizing.
                return _syncSelectedAttachmentsCommand
                       ?? (_syncSelectedAttachmentsCommand = new DelegateCommand(async () => await _SyncSelectedAttachmentsExecute(),
                                                                                 () => IsAnySelected
                                                                                       && IsNotBusy
                                                                                       && !IsSynchronizing)
                               .ObservesProperty(() => IsAnySelected)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => IsSynchronizing));
            }
        }

        private DelegateCommand _saveAttachmentsCommand;
        public DelegateCommand SaveAttachmentsCommand
        {
            get
            {
                // Saving copies selected attachments to a location the user picks. It therefore
                // works on tasks that cannot be edited, but it still needs a selection and no busy
                // state.
                return _saveAttachmentsCommand
                       ?? (_saveAttachmentsCommand = new DelegateCommand(async () => await _SaveAttachmentsCommandExecute(),
                                                                         () => IsAnySelected && IsNotBusy)
                               .ObservesProperty(() => IsBusy)
                               .ObservesProperty(() => IsAnySelected)
                               .ObservesProperty(() => MyTaskItem));
            }
        }
        #endregion

        #region  --- Execute methods ------------------------------------------------------------
        /// <summary>
        /// Checks in order for selected items that are synchronizing, then for a pending operation,
        /// then offers to download any selected cloud-only items. It then asks for a target folder
        /// and saves. Each refusal or cancel returns before anything is written.
        /// </summary>
        private async Task _SaveAttachmentsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Save attachments");

            // check if is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_SelectedDocumentsAreBeingSynchronized));
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_PendingOperationInBackground, new object[] { PendingOperation }));
                return;
            }

            // check if any one-drive-download are selected
            if (_CheckSelectedCanBeDownloaded())
            {
                // If the user answers No, the whole save is abandoned. If Yes, each selected item
                // that can be downloaded is fetched one at a time under a downloading busy
                // message.
                if (await ShowDialogAsync(Localizer.GetText(LocConst.Dlg_Warning),
                                          Localizer.GetText(LocConst.Dlg_QuestionDownloadAttachment),
                                          Localizer.GetText(LocConst.Dlg_Yes),
                                          Localizer.GetText(LocConst.Dlg_No)))
                {
                    foreach (var attachment in (Items?.Where(x => x.IsSelected).ToList()))
                    {
                        if (_attachmentService.CanDownload(attachment, true))
                        {
                            SetIsBusy(Localizer.GetText(LocConst.Bsy_Downloading));
                            await _attachmentService.DownloadContentFromCloudAsync(attachment);
                            SetIsNotBusy();
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            // The proposed folder name joins the task's Reference and Name with an underscore, for
            // example "R-17" and "Pump" give "R-17_Pump". The result is then cleaned by
            // ToCleanFileName. A null option means permission was refused or the dialog was
            // cancelled.
            var option = await _GetSaveFileParameters(MyTaskItem.Reference + "_" + MyTaskItem.Name);
            if (option == null)
            {
                return;
            }

            SetIsBusy(Localizer.GetText(LocConst.Bsy_Saving));

            try
            {
                // The selection is queried again here, after any downloads, and passed to the
                // service as a list.
                var result = await _attachmentService.SaveAttachments(Items?.Where(x => x.IsSelected).ToList(), option);
                // Busy is cleared before the result dialog so the indicator does not cover it. The
                // finally block clears it again, which also covers the exception path.
                SetIsNotBusy();
                await ShowResultAsync(result);
                // Items are deselected only on success, so after a failure the same selection
                // remains for another attempt.
                if (result.IsSuccess)
                {
                    foreach (var item in Items?.Where(x => x.IsSelected).ToList())
                    {
                        item.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Error, "Saving attachments failed", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_FailedToSaveAttachments));
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Returns null when the file-system permission check fails or when the dialog is not
        /// confirmed. Otherwise it returns the SaveFileParams chosen in the save dialog.
        /// </summary>
        private async Task<SaveFileParams> _GetSaveFileParameters(string proposedTargetName)
        {
            if (!await _fileSystemHelper.CheckPermission())
            {
                return null;
            }

            SaveFileParams option = null;

            // Busy is cleared and IsDialogOpen is raised before the dialog is shown, so the dialog
            // is not hidden behind the busy overlay.
            SetIsNotBusy();
            IsDialogOpen = true;

            // IsDirectory true asks the dialog for a folder rather than a single file.
            var config = new SaveFileConfig
            {
                ProposedTargetName = proposedTargetName.ToCleanFileName(),
                IsDirectory = true
            };

            var parameters = new DialogParameters();
            parameters.Add(config);
            // Because of ConfigureAwait(false), the lines after this await, including IsDialogOpen
            // = false, may run on a thread-pool thread rather than the UI thread.
            var result = await DialogService.ShowDialogAsync(NavigationConstants.SaveFileDialog, parameters).ConfigureAwait(false);

            IsDialogOpen = false;
            // A true bool parameter marks a confirmed dialog. Only then is the SaveFileParams read
            // from the same parameters; otherwise option stays null.
            if (result?.Parameters?.GetParameterValue<bool>() == true)
            {
                option = result?.Parameters?.GetParameterValue<SaveFileParams>();
            }

            // await is needed to avoid a race condition of closing the popup. 
            await Task.Delay(300);
            return option;
        }

        private bool _CheckSelectedCanBeDownloaded()
        {
            SetIsBusy("");
            var isTarget = false;
            foreach (var item in (Items?.Where(x => x.IsSelected).ToList()))
            {
                if (item.CloudStatus == AttachmentCloudStatus.ToDownload)
                {
                    isTarget = true;
                    break;
                }
            }
            SetIsNotBusy();
            return isTarget;
        }

        /// <summary>
        /// Downloads a cloud-only attachment if needed, then opens it. Images open in the image
        /// editor page; other types are opened through the attachment service. If the file is still
        /// not on local storage, a warning is shown.
        /// </summary>
        private async Task ItemTappedCommandExecute(Attachment attachment)
        {
            // In SingleDeselect mode a tap is used for selection, so nothing is opened.
            if (SelectMode != SelectionMode.Multiple)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Open");

            if (attachment.IsSynchronizing) // not allowed
            {
                return;
            }

            // Is Odrive file?
            if (await _attachmentService.ShouldRequestDownloadAsync(attachment))
            {
                // Download now, directly
                if (_attachmentService.CanDownload(attachment, false))
                {
                    // When CanDownload with false holds, the content is downloaded at once without
                    // asking. Otherwise the second branch below is tried.
                    SetIsBusy(Localizer.GetText(LocConst.Bsy_Downloading));
                    await _attachmentService.DownloadContentFromCloudAsync(attachment);
                    SetIsNotBusy();
                }
                // ask if user want to download file for off-line, or to load it now
                else if (_attachmentService.CanDownload(attachment, true))
                {
                    // Here the user is asked first. Answering No returns without opening. If
                    // neither CanDownload check holds, control falls through to the local-storage
                    // check.
                    if (await ShowDialogAsync(Localizer.GetText(LocConst.Dlg_Warning),
                                              Localizer.GetText(LocConst.Dlg_QuestionDownloadAttachment),
                                              Localizer.GetText(LocConst.Dlg_Yes),
                                              Localizer.GetText(LocConst.Dlg_No)))
                    {
                        SetIsBusy(Localizer.GetText(LocConst.Bsy_Downloading));
                        await _attachmentService.DownloadContentFromCloudAsync(attachment);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }
    
            // Opening works only from a local copy. This also covers a declined or failed download
            // path, which ends in the cannot-open warning.
            if (await _attachmentService.ExistsOnLocalStorage(attachment))
            {
                //  Open image
                if (attachment.MediaType == MediaTypeEnum.Image)
                {
                    // The full local path and the name are handed to the image editor. When the
                    // editor navigates back, the edited result arrives as an ImageEditorResult in
                    // OnNavigatedTo.
                    string imagePath = await _attachmentService.GetFullLocalStoragePathAsync(attachment);
                    await NavigationService.NavigateToAsync<ImageEditorInputParams>(NavigationConstants.ImageEditorPage,
                                                                                    new ImageEditorInputParams()
                                                                                    {
                                                                                        ImagePath = imagePath,
                                                                                        ImageName = attachment.Name,
                                                                                    },
                                                                                    true);
                }
                else // other media file type
                {
                    try
                    {
                        // Failures while opening non-image types are caught and shown with a
                        // localized open-failed message, so the tap never throws out of the
                        // command.
                        await _attachmentService.OpenAttachmentAsync(attachment);
                    }
                    catch (Exception ex)
                    {
                        await ShowExceptionAsync(ex, Localizer.GetText("Open attachment failed."));
                    }
                }

            }
            else
            {
                await ShowWarningAsync(Localizer.GetText(LocConst.Dlg_CantOpenAttachment));
            }
        }

        /// <summary>
        /// Opens the edit page for the single selected attachment, together with its checklist item
        /// if it has one. The same synchronizing and pending-operation guards as save and delete
        /// apply.
        /// </summary>
        private async Task _EditAttachmentCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Edit");

            // check if is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_SelectedDocumentsAreBeingSynchronized));
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_PendingOperationInBackground, new object[] { PendingOperation }));
                return;
            }

            // The command's CanExecute ensures exactly one item is selected, so the first selected
            // item is the one being edited. A null result simply does nothing.
            var selectedItem = Items?.FirstOrDefault(t => t.IsSelected);
            if (selectedItem != null)
            {
                // Attachments not linked to a checklist item get an empty CheckListItem. A linked
                // one is replaced by the service lookup by id.
                CheckListItem ci = new CheckListItem();

                if (!String.IsNullOrEmpty(selectedItem.CheckListItemId))
                {
                    ci = await _checkListService.GetCheckListItemById(selectedItem.CheckListItemId);
                }

                // Deselected before navigating, so the item is no longer selected when the list is
                // shown again.
                selectedItem.IsSelected = false;

                // Open Edit page
                IAttachmentEditPageNavigationArgument attachmentArg = new AttachmentEditPageNavigationArgument(selectedItem,
                                                                                                                MyTaskItem.OrderItem,
                                                                                                                _sortSettings.GetSfListSortDescriptors(SortGroupId),ci);

                // The edit page receives the attachment, the task's order item, this list's
                // current sort descriptors and the checklist item.
                await NavigationService.NavigateToAsync<IAttachmentEditPageNavigationArgument>(NavigationConstants.AttachmentEditPage, attachmentArg);
            }
        }

        /// <summary>
        /// Deletes every selected attachment through the service, then removes them from the list
        /// in one Reset change. PendingOperation marks the operation for its whole duration.
        /// </summary>
        private async Task _DeleteAttachmentCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Delete");

            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_SelectedDocumentsAreBeingSynchronized));
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_PendingOperationInBackground, new object[] { PendingOperation }));
                return;
            }
            else
            {
                // Setting the label blocks the other guarded commands, and any load started
                // meanwhile, until the finally block clears it.
                PendingOperation = Localizer.GetText(LocConst.Btn_Delete);
            }

            try
            {
                SetIsBusy(Localizer.GetText(LocConst.Bsy_Deleting));

                // A snapshot list is taken, so that the later removal from Items does not change
                // the sequence being iterated.
                var selectedItems = Items.Where(t => t.IsSelected).ToList();
                foreach (var item in selectedItems)
                {
                    await _attachmentService.DeleteAttachmentAsync(item);
                }

                SetIsNotBusy();
                // Items are removed from the list only after every service delete has succeeded.
                // If one delete throws, the list is left as it was, PendingOperation is still
                // cleared, and the exception is logged and shown to the user.
                Items?.RemoveRange(selectedItems, NotifyCollectionChangedAction.Reset);
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Error, "Deleting attachments failed", ex, LogPriority.High);
                await ShowExceptionAsync(ex);
            }
            finally
            {
                SetIsNotBusy();
                // Clearing the label raises PropertyChanged. If a load was deferred during the
                // delete, PendingOperationChangedHandler reruns it now.
                PendingOperation = string.Empty;
            }
        }

        /// <summary>
        /// True when any selected item is synchronizing. A null Items gives false.
        /// </summary>
        private bool _CheckSelectedIsSynchronizing()
        {
            var items = Items;
            return items != null && items.Any(x => x.IsSelected && x.IsSynchronizing);
        }

        /// <summary>
        /// Checks that an attachment may be created, then captures photos. Each captured photo is
        /// created, stored, added to the list and synchronized, one after another. Capture state
        /// and busy state are reset in finally on every path.
        /// </summary>
        private async Task _TakePhotoExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Take photo");

            // check permission on attachment for current task.item
            var checkCanCreateAttachment = await _attachmentService.CanCreateAttachment();
            // A failed permission result is shown with a cannot-create subtitle, and nothing else
            // happens.
            if (checkCanCreateAttachment.IsFailed)
            {
                await ShowResultAsync(checkCanCreateAttachment, shortFailTitle: Localizer.GetText(LocConst.Err_SubTitleCannotCreateAttachment));
                return;
            }

            // If the device reports that it cannot take photos, the method ends without any
            // message.
            if (await _mediaService.CanTakePhotoAsync())
            {
                try
                {
                    SetIsBusy("");
                    IsCameraActive = true;

                    // Photos request their name options with calculateCounter false, while video
                    // and sketch use the default true.
                    var options = await _GetMediaNameOptions(MediaTypeEnum.Image, false);
                    var result = await _mediaService.TakePhotosAsync(options);

                    if (result.IsFailed)
                    {
                        await ShowResultAsync(result);
                        return;
                    }

                    // The result can hold several photos. Each one's sync is awaited inside
                    // RunSafe before the next photo is processed.
                    foreach (var media in result.Value)
                    {
                        var attachment = await _attachmentService.CreateAttachmentAsync(MyTaskItem, media, IndmAttachmentType.Attachment);
                        await _attachmentService.InsertAttachmentAsync(attachment);
                        Items?.Add(attachment);
                        await RunSafe(_attachmentService.SyncAttachmentAsync(attachment),
                                      Localizer.GetText(LocConst.Bsy_Synchronizing),
                                      Localizer.GetText(LocConst.Err_SynchronizationFailed));
                    }
                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.TakePhoto, "Take of photo failed", ex);
                    await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_TakePhotoFailed));
                }
                finally
                {
                    SetIsNotBusy();
                    IsCameraActive = false;
                }
            }
        }

        /// <summary>
        /// Passes the current task, the media type and the counter flag to the file name service
        /// and returns its options unchanged.
        /// </summary>
        private async Task<MediaNameOptions> _GetMediaNameOptions(MediaTypeEnum mediaType, bool calculateCounter = true)
        {
            return await _fileNameService.GetMediaNameOptionsFor(MyTaskItem, mediaType, calculateCounter);
        }

        /// <summary>
        /// Same flow as taking a photo, but with a single captured video, which is disposed when
        /// the try block ends.
        /// </summary>
        private async Task _TakeVideoExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Take video");

            // check permission on attachment for current task.item
            var checkCanCreateAttachment = await _attachmentService.CanCreateAttachment();
            if (checkCanCreateAttachment.IsFailed)
            {
                await ShowResultAsync(checkCanCreateAttachment, shortFailTitle: Localizer.GetText(LocConst.Err_SubTitleCannotCreateAttachment));
                return;
            }

            if (await _mediaService.CanTakeVideoAsync())
            {
                try
                {
                    SetIsBusy("");
                    IsCameraActive = true;
                    var options = await _GetMediaNameOptions(MediaTypeEnum.Video);

                    var result = await _mediaService.TakeVideoAsync(options);

                    if (result.IsFailed)
                    {
                        await ShowResultAsync(result);
                        return;
                    }

                    // The using declaration disposes the media at the end of the try block, after
                    // the attachment has been created, inserted and synced. A null value returns
                    // quietly, and the finally block still resets the state.
                    using var media = result.Value;
                    if (media is null)
                        return;

                    var attachment = await _attachmentService.CreateAttachmentAsync(MyTaskItem, media, IndmAttachmentType.Attachment);
                    await _attachmentService.InsertAttachmentAsync(attachment);
                    Items?.Add(attachment);
                    await RunSafe(_attachmentService.SyncAttachmentAsync(attachment),
                                  Localizer.GetText(LocConst.Bsy_Synchronizing),
                                  Localizer.GetText(LocConst.Err_SynchronizationFailed));
                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.TakeVideo, "Take of video failed", ex);
                    await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_TakeVideoFailed));
                }
                finally
                {
                    SetIsNotBusy();
                    IsCameraActive = false;
                }
            }
        }

        /// <summary>
        /// Checks that an attachment may be created, then picks files. On iOS the user first
        /// chooses between files, images and videos in an action sheet; other platforms go straight
        /// to the file picker.
        /// </summary>
        private async Task _PickFileExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Pick file");

            // check permission on attachment for current task.item
            var checkCanCreateAttachment = await _attachmentService.CanCreateAttachment();
            if (checkCanCreateAttachment.IsFailed)
            {
                await ShowResultAsync(checkCanCreateAttachment, shortFailTitle: Localizer.GetText(LocConst.Err_SubTitleCannotCreateAttachment));
                return;
            }

            try
            {
                // The chosen text is compared with each localized label. Cancel or dismissing the
                // sheet matches none of them, so nothing is picked.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var pickFile = Localizer.GetText(LocConst.Act_PickFile);
                    var pickImage = Localizer.GetText(LocConst.Act_PickImage);
                    var pickVideo = Localizer.GetText(LocConst.Act_PickVideo);

                    var option = await PageDialogService.DisplayActionSheetAsync(
                        Localizer.GetText(LocConst.Dlg_PickSelectAction),
                        Localizer.GetText(LocConst.Dlg_Cancel), null, pickFile, pickImage, pickVideo);

                    if (option == pickFile)
                        await _PickMultipleFiles();

                    if (option == pickImage)
                        await _PickMultipleMediaFiles(MediaTypeEnum.Image);

                    if (option == pickVideo)
                        await _PickMultipleMediaFiles(MediaTypeEnum.Video);
                }
                else
                    await _PickMultipleFiles();

            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", ex);
                await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_PickFileFailed));
            }
            finally
            {
                // Individual creations in _CreateAndAddAttachment set and clear busy themselves.
                // This call covers the exception paths as well.
                SetIsNotBusy();
            }
        }

        /// <summary>
        /// Picker exceptions are handled inside the method, which leaves files null so that the
        /// rest is skipped. Each picked file is renamed, stored and collected, and the whole batch
        /// is synchronized in one call when online.
        /// </summary>
        private async Task _PickMultipleMediaFiles(MediaTypeEnum mediaType)
        {
            List<IMediaInfo> files = null;

            try
            {
                files = await _mediaService.PickMediaFilesAsync(mediaType);
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", ex);
                await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_PickFileFailed));
            }

            if (!files.IsNullOrEmpty())
            {
                var attachmentsToSync = new List<IAttachment>();

                // Files are grouped by media type so that name options are requested with the
                // group's type. Each file gets fresh options. For example, a DisplayFileName of
                // "T1_Image_3" and a picked "IMG.jpg" give "T1_Image_3.jpg".
                foreach (var fileGroup in files.GroupBy(t => t.MediaType))
                {
                    foreach (var file in fileGroup)
                    {
                        var newFileName = await _fileNameService.GetMediaNameOptionsFor(MyTaskItem, fileGroup.Key);
                        file.Name = newFileName.DisplayFileName + Path.GetExtension(file.FileName);
                        // Passing false skips the per-file sync, so the created attachments can be
                        // synchronized together below.
                        var attachment = await _CreateAndAddAttachment(file, false);
                        if (attachment != null)
                        {
                            attachmentsToSync.Add(attachment);
                        }
                    }
                }
                // sync
                if (attachmentsToSync.Any() && ConnectivityService.IsConnected())
                {
                    // The batch sync runs only when the connectivity service reports a connection.
                    // Offline, the attachments are only stored and listed.
                    await RunSafe(_attachmentService.SyncAttachmentsAsync(attachmentsToSync),
                                  Localizer.GetText(LocConst.Bsy_Synchronizing),
                                  Localizer.GetText(LocConst.Err_SynchronizationFailed));
                }
            }
        }

        /// <summary>
        /// Same rename, store and batch-sync pipeline as _PickMultipleMediaFiles, but the files
        /// come from PickPhotosAsync.
        /// </summary>
        private async Task _PickMultiplePhotos()
        {
            List<IMediaInfo> files = null;
            try
            {
                files = await _mediaService.PickPhotosAsync();
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", ex);
                await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_PickFileFailed));
            }

            if (!files.IsNullOrEmpty())
            {
                var attachmentsToSync = new List<IAttachment>();

                foreach (var fileGroup in files.GroupBy(t => t.MediaType))
                {
                    foreach (var file in fileGroup)
                    {
                        var newFileName = await _fileNameService.GetMediaNameOptionsFor(MyTaskItem, fileGroup.Key);
                        file.Name = newFileName.DisplayFileName + Path.GetExtension(file.FileName);
                        var attachment = await _CreateAndAddAttachment(file, false);
                        if (attachment != null)
                        {
                            attachmentsToSync.Add(attachment);
                        }
                    }
                }
                // sync
                if (attachmentsToSync.Any() && ConnectivityService.IsConnected())
                {
                    await RunSafe(_attachmentService.SyncAttachmentsAsync(attachmentsToSync),
                                   Localizer.GetText(LocConst.Bsy_Synchronizing),
                                   Localizer.GetText(LocConst.Err_SynchronizationFailed));
                }
            }
        }

        /// <summary>
        /// Same pipeline, with files from the general file picker. It is used on every platform,
        /// and on iOS when the file option is chosen.
        /// </summary>
        private async Task _PickMultipleFiles()
        {
            List<IMediaInfo> files = null;
            try
            {
                files = await _mediaService.PickFilesAsync();
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", ex);
                await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_PickFileFailed));
            }

            if (!files.IsNullOrEmpty())
            {
                var attachmentsToSync = new List<IAttachment>();

                foreach (var fileGroup in files.GroupBy(t => t.MediaType))
                {
                    foreach (var file in fileGroup)
                    {
                        var newFileName = await _fileNameService.GetMediaNameOptionsFor(MyTaskItem, fileGroup.Key);
                        file.Name = newFileName.DisplayFileName + Path.GetExtension(file.FileName);
                        var attachment = await _CreateAndAddAttachment(file, false);
                        if (attachment != null)
                        {
                            attachmentsToSync.Add(attachment);
                        }
                    }
                }

                // sync
                if (attachmentsToSync.Any() && ConnectivityService.IsConnected())
                {
                    await RunSafe(_attachmentService.SyncAttachmentsAsync(attachmentsToSync),
                                  Localizer.GetText(LocConst.Bsy_Synchronizing),
                                  Localizer.GetText(LocConst.Err_SynchronizationFailed));
                }
            }
        }

        /// <summary>
        /// Creates an attachment for the task from the media, inserts it in storage and appends it
        /// to Items, in that order. It returns the attachment, or null for null media or a failed
        /// creation. With synchronize true and a connection, it also synchronizes the attachment.
        /// </summary>
        private async Task<IAttachment> _CreateAndAddAttachment(IMediaInfo media, bool synchronize = true)
        {
            if (media == null)
            {
                return null;
            }

            IAttachment attachment = null;

            try
            {
                SetIsBusy(Localizer.GetText(LocConst.Bsy_Saving));
                attachment = await _attachmentService.CreateAttachmentAsync(MyTaskItem, media, IndmAttachmentType.Attachment);
                if (attachment != null)
                {
                    await _attachmentService.InsertAttachmentAsync(attachment);
                    Items?.Add(attachment);
                }
            }
            catch (Exception ex)
            {
                // Exceptions whose Source is the Syncfusion list view assembly are swallowed
                // without logging or a dialog. If such an exception comes from Items.Add after a
                // successful insert, attachment is still set, so it is returned and may be
                // synchronized.
                if (ex.Source != "Syncfusion.SfListView.XForms")
                {
                    Logger.Log(AnalyticsName.DataCreate, "Failed to create attachment", ex, LogPriority.High);
                    await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_AttachmentCreationFailed));
                }
            }
            finally
            {
                SetIsNotBusy();
            }
            // Sync runs after busy is cleared, so RunSafe can show its own synchronizing message.
            if (attachment != null && synchronize && ConnectivityService.IsConnected())
            {
                await RunSafe(_attachmentService.SyncAttachmentAsync(attachment),
                              Localizer.GetText(LocConst.Bsy_Synchronizing),
                              Localizer.GetText(LocConst.Err_SynchronizationFailed));
            }

            return attachment;
        }

        /// <summary>
        /// Opens the image editor with naming options but no image path, so the user draws a new
        /// sketch. The saved result returns through OnNavigatedTo and becomes an attachment during
        /// the next load.
        /// </summary>
        private async Task _DrawSketchExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Draw sketch");

            // check permission on attachment for current task.item
            var checkCanCreateAttachment = await _attachmentService.CanCreateAttachment();
            if (checkCanCreateAttachment.IsFailed)
            {
                await ShowResultAsync(checkCanCreateAttachment, shortFailTitle: Localizer.GetText(LocConst.Err_SubTitleCannotCreateAttachment));
                return;
            }

            var imageParams = new ImageEditorInputParams();
            var options = await _GetMediaNameOptions(MediaTypeEnum.Image);
            // When the name service returns null, the editor gets the default options of
            // ImageEditorInputParams.
            if (options != null)
            {
                imageParams.MediaNameOptions = options;
            }

            await NavigationService.NavigateToAsync<ImageEditorInputParams>(NavigationConstants.ImageEditorPage, imageParams, true);
        }
           

        /// <summary>
        /// Synchronizes the selected attachments on request. It is guarded by the synchronizing and
        /// pending-operation checks and stops when IsOnlineAsync reports offline with the
        /// must-be-online message.
        /// </summary>
        private async Task _SyncSelectedAttachmentsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Sync");

            // check if is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_SelectedDocumentsAreBeingSynchronized));
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText(LocConst.Msg_PendingOperationInBackground, new object[] { PendingOperation }));
                return;
            }

            if (!await IsOnlineAsync(Localizer.GetText(LocConst.Dlg_MustBeOnlineForSync)))
            {
                return;
            }
            IsSynchronizing = true; // manually call IsSynchronizing for sync
            // The selected list is passed with both flags true. IsSynchronizing is set back to
            // false after RunSafe completes.
            await RunSafe(_attachmentService.SyncAttachmentsAsync(Items?.Where(t => t.IsSelected).ToList(), true, true),
                          Localizer.GetText(LocConst.Bsy_Synchronizing),
                          Localizer.GetText(LocConst.Err_SynchronizationFailed));
            IsSynchronizing = false;
        }

        /// <summary>
        /// A positive AttachmentSize is shown as an error with the actual and maximum sizes, both
        /// formatted by ToPrettyFileSize. A size of zero or less gives no useful figures, so the
        /// exception itself is shown.
        /// </summary>
        private async Task _HandleInvalidAttachmentSizeExceptionAsync(InvalidAttachmentSizeException sizeExc)
        {
            if (sizeExc.AttachmentSize > 0)
            {
                await ShowErrorAsync(Localizer.GetText(LocConst.Dlg_FileSizeExceeded
                                      , new object[]
                                      {
                            sizeExc.AttachmentSize.ToPrettyFileSize(),
                            sizeExc.AttachmentMaxSize.ToPrettyFileSize()
                                      }));
            }
            else
            {
                await ShowExceptionAsync(sizeExc);
            }
        }
        #endregion

        #region   --- Overrides -----------------------------------------------------------------
        /// <summary>
        /// Reloads the task's attachments unless a pending operation defers the load. It then
        /// applies any stored image-editor result, and finally sets IsSynchronizing and the busy
        /// state from all sync sources.
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            // Log
            Logger.LogActivity(AnalyticsName.Command, nameof(DocListViewModel) + " - Load Data");

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                // Loading is postponed. The handler reruns this method once PendingOperation
                // becomes blank, then unsubscribes itself.
                PropertyChanged += PendingOperationChangedHandler;
                return;
            }

            // Without a task or task id nothing is loaded, and the busy state is left unchanged.
            if (MyTaskItem != null && !MyTaskItem.Id.IsNullOrEmpty())
            {
                try
                {
                    // On Android the busy indicator gets an empty message; on other platforms it
                    // shows the loading text.
                    SetIsBusy(_deviceService.RuntimePlatform == Prism.AppModel.RuntimePlatform.Android
                                 ? string.Empty
                                 : Localizer.GetText(LocConst.Bsy_Loading));
                    // If any item is synchronizing, the reload is skipped, so the existing items
                    // keep the IsSynchronizing flags set by OnAttachmentSyncing. The default usage
                    // type is not refreshed in that case either.
                    if (Items == null)
                    {
                        Items = new ObservableCollectionExt<IAttachment>();
                    }
                    else if (!Items.Any(t => t.IsSynchronizing))
                    {
                        Items.Clear();
                        var result = await _attachmentService.GetAttachmentsAsync(MyTaskItem.OrderItem, IndmAttachmentType.Attachment);

                        DefaultAttachmentUsageType = _attachmentService.GetDefaultAttachmentType();
                        if (result != null)
                        {
                            // A null result leaves the list empty after the Clear above.
                            Items.Reset(result);
                        }
                    }

                    // Runs whether or not the reload happened, so an editor result is applied even
                    // while items are synchronizing.
                    if (ImageEditResult != null)
                    {
                        var media = _mediaService.GetMediaInfo(ImageEditResult.Path, ImageEditResult.ImageName);
                        var imageRelativePath = await _attachmentService.GetRelativePath(ImageEditResult.Path);

                        // An item whose local storage path equals the result's relative path is
                        // treated as an edited existing image and updated in place. If no item
                        // matches, including when the relative path is null, a new attachment is
                        // created, stored and listed.
                        var attachment = Items?.FirstOrDefault(t => imageRelativePath != null && t.LocalStoragePath == imageRelativePath);
                        if (attachment == null)
                        {
                            attachment = await _attachmentService.CreateAttachmentAsync(MyTaskItem, media, IndmAttachmentType.Attachment);
                            if (attachment != null)
                            {
                                await _attachmentService.InsertAttachmentAsync(attachment);
                                Items?.Add(attachment);
                            }
                        }
                        else
                        {
                            await _attachmentService.UpdateAttachmentAsync(attachment, media);
                        }

                        // Cleared before syncing so that a later load does not apply the same
                        // result again. Busy is cleared so that RunSafe can show its own
                        // indicator.
                        ImageEditResult = null;
                        SetIsNotBusy();
                        await RunSafe(_attachmentService.SyncAttachmentAsync(attachment),
                                      Localizer.GetText(LocConst.Bsy_Synchronizing),
                                      Localizer.GetText(LocConst.Err_SynchronizationFailed));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.DataLoad, "Load of Documents failed.", ex, LogPriority.High);
                    await ShowExceptionAsync(ex, Localizer.GetText(LocConst.Err_DataLoadFailed));
                }
                finally
                {
                    // Synchronization is considered active when the sync service, the attachment
                    // service or any listed item reports it.
                    IsSynchronizing = _syncService.IsSynchronizing || _attachmentService.IsSynchronizing || (Items?.Any(x => x.IsSynchronizing) == true);
                       
                    // During task completion the busy overlay is always cleared, even while
                    // synchronizing; otherwise an active sync keeps the synchronizing message
                    // visible.
                    if (!IsSynchronizing || _isTaskCompletionStarted)
                    {
                        SetIsNotBusy();
                    }
                    else
                    {
                        SetIsBusy(Localizer.GetText(LocConst.Bsy_Synchronizing));
                    }
                }
            }
        }

        /// <summary>
        /// Takes the task from the region context only when the context is an IMyTask, otherwise
        /// the previous task remains. It stores an editor result only when one was passed, so a
        /// pending result is not overwritten, and then starts a load on every navigation.
        /// </summary>
        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            if (navigationContext.NavigationService.Region.Context is IMyTask myTaskItem)
            {
                MyTaskItem = myTaskItem;
            }

            var value = NavigationService.GetParameterValue<ImageEditorResult>(navigationContext.Parameters);
            if (value.IsNotNull())
            {
                ImageEditResult = value;
            }

            LoadItemsCommand.Execute();
        }

        /// <summary>
        /// On activation, the handlers for the four events are subscribed, and each subscription is
        /// handed to StoreSubscribedEvent.
        /// </summary>
        public override void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);
            if (IsActive)
            {
                StoreSubscribedEvent(_attachmentsSyncedEvent, _attachmentsSyncedEvent.Subscribe(async s => await OnAttachmentSynced(s)));
                StoreSubscribedEvent(_attachmentsSyncingEvent, _attachmentsSyncingEvent.Subscribe(OnAttachmentSyncing));
                StoreSubscribedEvent(_taskCompletionStartedEvent, _taskCompletionStartedEvent.Subscribe(_HandleTaskCompletionStarted));
                StoreSubscribedEvent(_taskCompletionEndedEvent, _taskCompletionEndedEvent.Subscribe(_HandleTaskCompletionEnded));
            }
        }

        /// <summary>
        /// Set by the task-completion-started event; suppresses the synchronizing busy message
        /// until the ended event arrives.
        /// </summary>
        private void _HandleTaskCompletionStarted()
        {
            _isTaskCompletionStarted = true;
        }

        /// <summary>
        /// Cleared by the task-completion-ended event, so synchronizing can show its busy message
        /// again.
        /// </summary>
        private void _HandleTaskCompletionEnded()
        {
            _isTaskCompletionStarted = false;
        }

        /// <summary>
        /// Reacts only when PendingOperation changes to blank. It then starts the deferred load and
        /// detaches itself, so it runs once per deferral.
        /// </summary>
        private void PendingOperationChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PendingOperation)
                && PendingOperation.IsNullOrWhiteSpace())
            {
                LoadItemsCommand.Execute();
                PropertyChanged -= PendingOperationChangedHandler;
            }
        }

        /// <summary>
        /// Marks the listed attachment with this id as synchronizing. Ids not in the list are
        /// ignored.
        /// </summary>
        private void OnAttachmentSyncing(string id)
        {
            var attachment = Items?.FirstOrDefault(x => x.Id == id);

            if (attachment != null)
            {
                attachment.IsSynchronizing = true;
            }
        }

        /// <summary>
        /// Calls the base handling first, then shows the synchronizing busy message unless task
        /// completion is in progress.
        /// </summary>
        protected override void OnDataSyncStarted()
        {
            base.OnDataSyncStarted();

            if (!_isTaskCompletionStarted)
            {
                SetIsBusy(Localizer.GetText(LocConst.Bsy_Synchronizing));
            }
        }

        /// <summary>
        /// An empty or null id means the whole synchronization finished: every item's flag and
        /// IsSynchronizing are cleared, and OnDataSynced runs. Otherwise only the matching item is
        /// refreshed.
        /// </summary>
        public async Task OnAttachmentSynced(string id)
        {
            if (id.IsNullOrEmpty())
            {
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        item.IsSynchronizing = false;
                    }
                }

                IsSynchronizing = false;

                OnDataSynced();
            }
            else
            {
                var attachment = Items?.FirstOrDefault(x => x.Id == id);

                if (attachment != null)
                {
                    var parentAttachment = await _attachmentService.GetAttachmentAsync(attachment.IndmAttachmentId);
                    if (parentAttachment != null)
                    {
                        attachment.CloudStatus = parentAttachment.CloudStatus;
                    }
                    else
                    {
                        if (attachment.CloudStatus == AttachmentCloudStatus.ToDownload)
                        {
                            attachment.CloudStatus = AttachmentCloudStatus.Downloaded;
                        }

                        if (attachment.CloudStatus == AttachmentCloudStatus.ToUpload)
                        {
                            attachment.CloudStatus = AttachmentCloudStatus.Uploaded;
                        }
                    }

                    attachment.IsSynchronizing = false;
                }
            }
        }

        /// <summary>
        /// Drops the cached command instances, so any later access to a command property would
        /// build a new one, and then runs the base teardown.
        /// </summary>
        public override void Destroy()
        {
            _addSketchCommand = null;
            _deleteAttachmentCommand = null;
            _editAttachmentCommand = null;
            _itemTappedCommand = null;
            _pickFileCommand = null;
            _syncSelectedAttachmentsCommand = null;
            _takePhotoCommand = null;
            _takeVideoCommand = null;

            base.Destroy();
        }
        #endregion
    }
}
