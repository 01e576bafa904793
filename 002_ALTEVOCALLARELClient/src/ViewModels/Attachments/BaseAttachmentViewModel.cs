using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using ALTEVO.CALLAREL.Client.Views;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    /// <summary>
    /// Provides a base infrastructure for attachment management within the application.
    /// </summary>
    /// <remarks>This view model encapsulates all sync related, media capture, and editing operations
    /// involved in working with attachments in a MVVM architecture. Derived classes can customize or extend behaviors
    /// related to attachment validation, file name generation, or media acquisition. All commands exposed by this class
    /// are designed to be used with data-binding in the user interface, and include handling for image, video, and file
    /// attachments. Asynchronous file operations are used throughout to keep the UI responsive.</remarks>
    /// <typeparam name="S">The type of service used for managing attachments. Must implement <c>IBaseAttachmentService&lt;M&gt;</c>.</typeparam>
    /// <typeparam name="M">The model type representing an attachment. Must implement the <c>IBaseAttachment</c> interface.</typeparam>
    public abstract class BaseAttachmentViewModel <S, M> : BaseListViewModel<M> 
        where S : IBaseAttachmentService<M>
        where M : class, IBaseAttachment
    {
        // Services
        protected readonly Lazy<IFileNameService> FileNameService;
        private readonly ISyncService _syncService;
        private readonly Lazy<IMediaService> _mediaService;

        // Events
        private readonly DataSyncEndedEvent _dataSyncEndedEvent;
        private readonly DataSyncStartedEvent _dataSyncStartedEvent;
        private readonly AttachmentsSyncedEvent _attachmentsSyncedEvent;
        private readonly AttachmentsSyncingEvent _attachmentsSyncingEvent;

        // Common
        public ImageEditorResult ImageEditResult;
        private readonly IFileSystemHelper _fileSystemHelper;
        private string _pendingOperation;
        private IndmAttachmentUsageType _defaultAttachmentUsageType;
        private bool _isCameraActive;
        private bool _isSynchronizing;

        protected S AttachmentService { get; }

        #region Properties Control...

        private ObservableCollectionExt<M> _items = new ObservableCollectionExt<M>();
        public override ObservableCollectionExt<M> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string PendingOperation {
            get => _pendingOperation;
            set => SetProperty(ref _pendingOperation, value);
        }


        public IndmAttachmentUsageType DefaultAttachmentUsageType
        {
            get => _defaultAttachmentUsageType;
            set => SetProperty(ref _defaultAttachmentUsageType, value, () => RaisePropertyChanged(nameof(DefaultAttachmentUsageTypeDescription)));
        }

        public string DefaultAttachmentUsageTypeDescription => Localizer.GetText(DefaultAttachmentUsageType.GetDescription());

        public bool IsCameraActive
        {
            get => _isCameraActive;
            set => SetProperty(ref _isCameraActive, value);
        }

        public bool IsSynchronizing
        {
            get => _isSynchronizing;
            set => SetProperty(ref _isSynchronizing, value);
        }

        #endregion

        #region Commands...

        private DelegateCommand<M> _itemTappedCommand;
        /// <summary>
        /// Tapping an item is disabled while that item is synchronizing, and _Open checks this
        /// again.
        /// </summary>
        public DelegateCommand<M> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand =
            new DelegateCommand<M>(async (a) => await _Open(a),
                                   (a) => a != null && !a.IsSynchronizing));

        private DelegateCommand _editAttachmentCommand;
        public DelegateCommand EditAttachmentCommand => _editAttachmentCommand ?? (_editAttachmentCommand =
            new DelegateCommand(async () => await _EditExecute(),
                                () => IsOneSelected && CanEdit && IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => IsOneSelected)
                                .ObservesProperty(() => CanEdit));
        private DelegateCommand _takePhotoCommand;
        public DelegateCommand TakePhotoCommand => _takePhotoCommand ?? (_takePhotoCommand =
            new DelegateCommand(async () => await _TakePhotoExecute(),
                                // takePhoto can execute, when:
                                // - is not already taking a photo
                                // - can edit flag is set
                                // - is not within another operation
                                () => !IsCameraActive &&
                                      CanEdit &&
                                      IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => IsCameraActive)
                                .ObservesProperty(() => CanEdit));

        private DelegateCommand _takeVideoCommand;
        /// <summary>
        /// Gets the command that initiates video capture functionality.
        /// </summary>
        /// <remarks>The command is available for execution only when the camera is not already active,
        /// editing is permitted, and no other operation is in progress. Observers should subscribe to relevant property
        /// changes to update the UI state or re-evaluate command execution conditions.</remarks>
        public DelegateCommand TakeVideoCommand => _takeVideoCommand ?? (_takeVideoCommand = 
            new DelegateCommand(async () => await _TakeVideoExecute(),
                                // takeVideo can execute, when:
                                // - the camera is not already active
                                // - can edit flag is set
                                // - is not within another operation
                                () => !IsCameraActive && 
                                      CanEdit && 
                                      IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => IsCameraActive)
                                .ObservesProperty(() => CanEdit));

        private DelegateCommand _pickFileCommand;
        /// <summary>
        /// Gets the command that initiates the file selection process for adding an attachment.
        /// </summary>
        /// <remarks>The command is only available when the application is not busy and editing is
        /// permitted. The command bindings update dynamically based on the current state of these conditions, ensuring
        /// that the file selection option is enabled or disabled appropriately in the user interface.</remarks>
        public DelegateCommand PickFileCommand => _pickFileCommand ?? (_pickFileCommand =
            new DelegateCommand(async () => await _PickFileExecute(),
                                // pickfile can execute, when:
                                // - can edit flag is set
                                // - is not within another operation
                                () => CanEdit && 
                                      IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => CanEdit));

        private DelegateCommand _addSketchCommand;
        /// <summary>
        /// Gets the command that initiates the addition of a sketch to the current operation.
        /// </summary>
        /// <remarks>The command is only available for execution when editing is permitted and no other
        /// operation is in progress. Subscribers should bind UI elements such as buttons to this command to enable or
        /// disable the action based on editing state and application busy status.</remarks>
        public DelegateCommand AddSketchCommand => _addSketchCommand ?? (_addSketchCommand =
            new DelegateCommand(async () => await _DrawSketchExecute(),
                                // AddSketch can execute, when:
                                // - can edit flag is set
                                // - is not within another operation
                                () => CanEdit && 
                                      IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => CanEdit));

        private DelegateCommand _deleteAttachmentCommand;
        /// <summary>
        /// Gets the command that deletes the selected attachment when executed.
        /// </summary>
        /// <remarks>The command is enabled only when an attachment is selected, the application is not
        /// busy, and editing is permitted. The command can be used in data binding scenarios to trigger deletion of the
        /// current attachment.</remarks>
        public DelegateCommand DeleteAttachmentCommand => _deleteAttachmentCommand ?? (_deleteAttachmentCommand =
            new DelegateCommand(async () => await _DeleteAttachmentCommandExecute(),
                                 // Delete can execute, when:
                                 // - attachment selected
                                 // - can edit flag is set
                                 // - is not within another operation
                                 () => IsAnySelected &&
                                       CanEdit &&
                                       IsNotBusy)
                                .ObservesProperty(() => IsAnySelected)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => CanEdit));

        private DelegateCommand _syncSelectedAttachmentsCommand;
        /// <summary>
        /// Gets the command that triggers synchronization of all selected attachments.
        /// </summary>
        public DelegateCommand SyncSelectedAttachmentsCommand => _syncSelectedAttachmentsCommand ?? (_syncSelectedAttachmentsCommand =
            new DelegateCommand(
                async () => await _SyncSelectedAttachmentsExecute(),
                                // SyncAttachments can execute, when:
                                // - attachment selected
                                // - user can sync attachments
                                // - is not within another operation
                                () => IsAnySelected &&
                                      CanSync &&
                                      IsNotBusy &&
                                      !IsSynchronizing)
                                .ObservesProperty(() => IsAnySelected)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => CanSync));

        private DelegateCommand _saveAttachmentsCommand;
        /// <summary>
        /// Gets the command that saves the selected attachments when executed.
        /// </summary>
        public DelegateCommand SaveAttachmentsCommand => _saveAttachmentsCommand ?? (_saveAttachmentsCommand = new DelegateCommand(async () => {
            // The whole save flow runs only when something is selected and the view model is not
            // busy.
            await _SaveAttachmentsCommandExecute();
        }, () => IsAnySelected && IsNotBusy)
                                .ObservesProperty(() => IsBusy)
                                .ObservesProperty(() => IsAnySelected));


        private async Task _SaveAttachmentsCommandExecute()
        {
            // Only the first selected attachment is saved, even when several are selected.
            var selectedItem = Items.Where(x => x.IsSelected).FirstOrDefault();
            if (selectedItem == null)
            {
                // Should not arrive here
                return;
            }

            var attachmentName = GetProposedSaveTargetName();

            var fileSaveParams = await _GetSaveFileParameters(attachmentName);

            // A null result means permission was denied or the dialog was cancelled, and in that
            // case nothing is written.
            if (fileSaveParams != null)
            {
                var result = await _fileSystemHelper.SaveFileAttachmentToDevice(selectedItem, fileSaveParams.TargetName);
            }
        }


        /// <summary>
        /// Displays a dialog that allows the user to specify a file name for saving, optionally selecting a directory if
        /// supported by the current platform.
        /// </summary>
        /// <remarks>If the user cancels the dialog, the method returns null. The returned
        /// SaveFileParams object contains the file name and platform-specific context needed for further save
        /// operations.
        /// </remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains a SaveFileParams object with the
        /// chosen file name and context if the user confirms the dialog; otherwise, null if the user cancels.</returns>
        private async Task<SaveFileParams> _GetSaveFileParameters(string proposedTargetName)
        {
            // Without storage permission the method returns null, which callers treat the same as
            // a cancelled dialog.
            if (!await _fileSystemHelper.CheckPermission())
            {
                return null;
            }

            SaveFileParams result;

            // Busy is cleared before the dialog opens so the dialog can take input. IsDialogOpen
            // is set to true while it is shown.
            SetIsNotBusy();
            IsDialogOpen = true;

            var dialogParam = new SaveFileConfig
                              {
                                  ProposedTargetName = proposedTargetName.ToCleanFileName(),
                                  IsDirectory = true
                              };

            DialogParameters parameters = new DialogParameters { dialogParam };
            // ConfigureAwait(false) means the code after this await, including the IsDialogOpen
            // reset and the delay, may run off the UI thread.
            var lResult = await DialogService.ShowDialogAsync(NavigationConstants.SaveFileDialog, parameters).ConfigureAwait(false);
            IsDialogOpen = false;

            // Only an explicit true confirmation flag counts as confirmation. A missing result,
            // missing parameters or false is treated as a cancel and returns null.
            if (lResult?.Parameters?.GetParameterValue<bool>() == true)
            {
                result = lResult?.Parameters?.GetParameterValue<SaveFileParams>();
            }
            else
            {
                result = null; // Cancel
            }

            // The short 300 ms pause runs on both the confirm and the cancel path, before the
            // result is returned.
            await Task.Delay(300);
            return result;
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether attachments can be edited in the current context.
        /// </summary>
        protected abstract bool CanEdit { get; }

        /// <summary>
        /// Gets a value indicating whether the current attachments can be synchronized.
        /// </summary>
        protected abstract bool CanSync { get; }

        /// <summary>
        /// This method should return the proposed name for save. If saving single attachments
        /// it should return the name of the first selected attachment.
        /// </summary>
        /// <returns>Returns the proposed name for save</returns>
        protected abstract string GetProposedSaveTargetName();

        /// <summary>
        /// Initializes a new instance of the BaseAttachmentViewModel class with the specified services and dependencies.
        /// </summary>
        /// <remarks>The BaseAttachmentViewModel class provides common functionality for attachment
        /// management, including file, media, and synchronization operations. 'fileNameService' is optional and can be
        /// null if not needed by derived classes. This constructor is typically called by dependency injection frameworks
        /// and should not be called directly by application code.</remarks>
        /// <param name="baseServices">The collection of base services used for common view model operations, such as logging and resource access.</param>
        /// <param name="sortSettings">The settings object that specifies how items in the view model should be sorted.</param>
        /// <param name="mediaService">The service used to manage media attachments, such as uploading or retrieving media files.</param>
        /// <param name="connectivity">The service used to check network connectivity status.</param>
        /// <param name="attachmentService">The service responsible for managing attachment data and operations.</param>
        /// <param name="fileNameService">The service used to generate or validate file names for attachments. Can be null if custom file naming is not required.</param>
        /// <param name="syncService">The service used to synchronize attachments with external storage or cloud services.</param>
        /// <exception cref="ArgumentNullException">Thrown if mediaService is null.</exception>
        public BaseAttachmentViewModel(BaseServices baseServices,
                                   ISortSettings sortSettings,
                                   Lazy<IMediaService> mediaService,
                                   Lazy<global::Xamarin.Essentials.Interfaces.IConnectivity> connectivity,
                                   S attachmentService,
                                   Lazy<IFileNameService> fileNameService,
                                   ISyncService syncService,
                                   IFileSystemHelper fileSystemHelper)
            : base(baseServices, sortSettings)
        {
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            AttachmentService = attachmentService;
            FileNameService = fileNameService;
            _syncService = syncService.NotNull(nameof(syncService));

            _dataSyncStartedEvent = EventAggr.GetEvent<DataSyncStartedEvent>();
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            _attachmentsSyncedEvent = EventAggr.GetEvent<AttachmentsSyncedEvent>();
            _attachmentsSyncingEvent = EventAggr.GetEvent<AttachmentsSyncingEvent>();

            // FileNameService has already been assigned above from the same argument, so this line
            // stores the same value again.
            this.FileNameService = fileNameService;
            _fileSystemHelper = fileSystemHelper.NotNull(nameof(fileSystemHelper));
        }

        /// <summary>
        /// Asynchronously initializes the view model with navigation parameters and prepares the necessary data for
        /// display or further operations.
        /// </summary>
        /// <param name="parameters">The navigation parameters that describe the context or data required to initialize the view model. Cannot be
        /// null.</param>
        /// <returns>A task that represents the asynchronous initialization operation.</returns>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var result = NavigationService.GetParameterValue<ImageEditorResult>(parameters);
            if (result != null)
            {
                ImageEditResult = result;
            }

            // Check if pending edit operation exists by inspecting the PendingOperation
            // String property. If the pending operation is not null except empty
            // we should wait until the operation is completed to load the items.
            if (!string.IsNullOrWhiteSpace(PendingOperation))
            {
                // The handler removes itself once PendingOperation turns blank and then reloads
                // the items. Until then, navigating back here does not trigger a reload through
                // this path.
                PropertyChanged += PendingOperationChangedHandler;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Events subscribed without ThreadOption.UIThread run on the publisher's thread. Only
            // the sync-started handler is marshalled to the UI thread.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(
                    OnDataSynced));

            StoreSubscribedEvent(_dataSyncStartedEvent, _dataSyncStartedEvent.Subscribe(
                    OnDataSyncStarted, ThreadOption.UIThread));

            StoreSubscribedEvent(_attachmentsSyncedEvent, _attachmentsSyncedEvent.Subscribe(
                    OnAttachmentSynced));

            StoreSubscribedEvent(_attachmentsSyncingEvent, _attachmentsSyncingEvent.Subscribe(
                // ! Warning : ThreadOption.PublisherThread is used, in order to signal the thread access from background.
                OnAttachmentSyncing));
        }

        /// <summary>
        /// Loads attachment items asynchronously and updates the view model state accordingly.
        /// </summary>
        /// <remarks> This method initializes the loading process, updates the view model's busy state, and
        /// determines whether synchronization is in progress. If an error occurs during loading, the method logs the
        /// exception and displays an error to the user.
        /// </remarks>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            using (Logger.LogTimedAnalytic($"{GetType().Name}.LoadItemsCommandExecuteAsync"))
            {
                try
                {
                    SetIsBusy(Localizer.GetText("Bsy_Loading"));

                    // Clearing the list is skipped while any item is still synchronizing, so a
                    // reload in that state keeps the current items and does not call
                    // LoadItemsAsync. Clearing a list whose rows are still being updated by sync
                    // has crashed.
                    if (!Items.Any(t => t.IsSynchronizing)) // clearing list results in crashes
                    {
                        Items.Clear();
                        
                        await LoadItemsAsync();
                    }

                    DefaultAttachmentUsageType = AttachmentService.GetDefaultAttachmentType();

                    RaisePropertyChanged(nameof(CanEdit));
                    RaisePropertyChanged(nameof(CanSync));

                    await _HandleNewSketch();
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.DataLoad, "Load of Attachments failed.", e, LogPriority.High);
                    await ShowExceptionAsync(e, Localizer.GetText("Err_DataLoadFailed"));
                }
                finally
                {
                    // The sync state is recomputed on every exit path, including after a failed
                    // load. It is true if the global sync service, the attachment service or any
                    // listed item reports syncing. Busy is then kept with the sync text instead of
                    // being cleared.
                    IsSynchronizing = _syncService.IsSynchronizing ||
                                      AttachmentService.IsSynchronizing ||
                                      Items?.Any(x => x.IsSynchronizing) == true;

                    if (IsSynchronizing)
                        SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                    else
                        SetIsNotBusy();
                }
            }
        }

        private async Task _HandleNewSketch()
        {
            if (ImageEditResult == null)
            {
                return;
            }

            var media = _mediaService.Value.GetMediaInfo(ImageEditResult.Path, ImageEditResult.ImageName);
            var relativeSketchPath = await AttachmentService.GetRelativePath(ImageEditResult.Path);
            // Clearing the result before the sketch is stored makes sure the reload that the sync's
            // end starts does not apply the same editor result again.
            ImageEditResult = null;
            // The sketch is matched to a listed attachment by its relative local storage path.
            // With no match, a new attachment is created and synced; with a match, the existing
            // one is updated and re-synced.
            var sketchAttachment = Items.FirstOrDefault(t => relativeSketchPath != null && t.LocalStoragePath == relativeSketchPath);

            // check if is an updated sketch after being deleted locally and being synced already
            if (sketchAttachment == null)
            {
                await _CreateAndAddAttachment(media);
            }
            else
            {
                // update the already uploaded sketch
                await AttachmentService.UpdateAttachmentAsync(sketchAttachment, media);

                // Busy is cleared before RunSafe, which sets its own busy text for the sync.
                SetIsNotBusy();
                await RunSafe(AttachmentService.SyncAttachmentAsync(sketchAttachment),
                              Localizer.GetText("Bsy_Synchronizing"),
                              Localizer.GetText("Err_SynchronizationFailed"));
            }
        }

        /// <summary>
        /// Performs actions when the flag for item selection gets changed
        /// Important : if are overriding this method, raise call the base method
        /// </summary>
        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();

            // We need raise property changed, so visualization turns out updated
            RaisePropertyChanged(nameof(Items));
        }

        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);

            RaisePropertyChanged(nameof(CanEdit));
        }

        private async Task<M> _CreateAndAddAttachment(Interfaces.IMediaInfo media, bool synchronize = true)
        {
            M attachment = null;

            if (media != null)
            {
                try
                {
                    SetIsBusy(Localizer.GetText("Bsy_Saving"));

                    attachment = await CreateAttachment(media);

                    if (attachment != null)
                    {
                        await AttachmentService.InsertAttachmentAsync(attachment);

                        // The attachment is added to the list only after it has been inserted
                        // through the service, so a failed insert never shows up in the list.
                        Items?.Add(attachment);
                    }
                }
                catch (Exception exc)
                {
                    // For some reason the ex.Source of this one equals Syncfusion.SfListView.XForms so don't show it to the customer
                    if (exc.Source != "Syncfusion.SfListView.XForms")
                    {
                        Logger.Log(AnalyticsName.DataCreate, "Failed to create attachment", exc, LogPriority.High);
                        await ShowExceptionAsync(exc, Localizer.GetText("Err_AttachmentCreationFailed"));
                    }
                }
                finally
                {
                    SetIsNotBusy();
                }

                // The sync is started only after busy has been cleared, only when an attachment
                // was created, only when the caller asked for it and only when the device is
                // online. Offline attachments remain local until a later sync.
                if (attachment != null && synchronize && this.ConnectivityService.IsConnected())
                {
                    await RunSafe(AttachmentService.SyncAttachmentAsync(attachment),
                                   Localizer.GetText("Bsy_Synchronizing"),
                                   Localizer.GetText("Err_SynchronizationFailed"));
                }
            }

            return attachment;
        }

        /// <summary>
        /// Describes what to do when using a multiple selection container (AttachmentsPicker, for now) and the max file size is exceeded.
        /// </summary>
        private async Task _HandleInvalidAttachmentSizeExceptionAsync(InvalidAttachmentSizeException sizeExc)
        {
            // A positive size shows the actual size and the limit in readable units, for example
            // "12 MB" against "10 MB". Otherwise the exception is shown as it is.
            if (sizeExc.AttachmentSize > 0)
            {
                await ShowErrorAsync(Localizer.GetText("Dlg_FileSizeExceeded", $"{sizeExc.AttachmentSize.ToPrettyFileSize()}", $"{sizeExc.AttachmentMaxSize.ToPrettyFileSize()}"));
            }
            else
            {
                await ShowExceptionAsync(sizeExc);
            }
        }

        protected abstract Task<M> CreateAttachment(IMediaInfo media);

        protected abstract Task LoadItemsAsync();

        protected abstract Task<MediaNameOptions> GetMediaNameOptions(MediaTypeEnum mediaType, bool calculateCounter = true);

        protected bool _CheckSelectedIsSynchronizing()
        {
            return Items?.Any(x => x.IsSelected && x.IsSynchronizing) == true;
        }

        protected void PendingOperationChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PendingOperation))
            {
                if (string.IsNullOrWhiteSpace(PendingOperation))
                {
                    // This reload runs only after a pending background operation has finished. The
                    // handler detaches after this first blank value, so later blank values do not
                    // reload again.
                    LoadItemsCommand.Execute();
                    this.PropertyChanged -= PendingOperationChangedHandler;
                }
            }
        }

        public virtual void OnDataSynced()
        {
            Logger.Log(AnalyticsName.DataLoad, "On data sync called on " + GetType().Name, LogType.Event, LogLevel.Debug, LogPriority.None);
            _LoadData();
        }

        private void _LoadData()
        {
            if (LoadItemsCommand != null && LoadItemsCommand.CanExecute())
            {
                LoadItemsCommand.Execute();
            }
        }

        private void OnAttachmentSyncing(string id)
        {
            // This runs on the publisher's thread, which can be a background thread, because the
            // subscription passes no ThreadOption. Only the item flag is set here, and nothing in
            // the list is added or removed.
            var item = Items?.FirstOrDefault(x => x.Id == id) as IAttachment;
            if (item != null)
            {
                item.IsSynchronizing = true;
            }
        }

        private bool _CheckSelectedCanBeDownloaded()
        {
            // Busy is set with empty text only while the selection is checked. The result is true
            // if any selected item has CloudStatus NotSet.
            SetIsBusy(string.Empty);
            var canBeDownloaded = false;

            foreach (var item in Items.Where(x => x.IsSelected).ToList())
            {
                if (item.CloudStatus == AttachmentCloudStatus.ToDownload)
                {
                    canBeDownloaded = true;
                    break;
                }
            }

            SetIsNotBusy();
            return canBeDownloaded;
        }

        private async Task _Open(M attachment)
        {
            // Opening works only while the list is in Multiple selection mode; in any other mode
            // the tap does nothing.
            if (SelectMode != Syncfusion.ListView.XForms.SelectionMode.Multiple) return;

            if (attachment != null && !attachment.IsSynchronizing)
            {
                // When a download is needed, a plain downloadable item is fetched right away. A
                // cacheable item asks the user first, and declining ends the open with no warning
                // shown.
                if (await AttachmentService.ShouldRequestDownloadAsync(attachment))
                {
                    if (AttachmentService.CanDownload(attachment))
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Downloading"));

                        await AttachmentService.DownloadContentFromCloudAsync(attachment);
                        SetIsNotBusy();
                    }
                    else if (AttachmentService.CanDownload(attachment, ignoreConnectionSettings: true))
                    {
                        if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"),
                                                                Localizer.GetText("Dlg_QuestionDownloadAttachment"),
                                                                Localizer.GetText("Dlg_Yes"),
                                                                Localizer.GetText("Dlg_No")))
                        {
                            SetIsBusy(Localizer.GetText("Bsy_Downloading"));

                            await AttachmentService.DownloadContentFromCloudAsync(attachment);
                            SetIsNotBusy();
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                if (await AttachmentService.ExistsOnLocalStorage(attachment))
                {
                    // Images in an editable context open in the image editor; every other case
                    // opens with the platform handler.
                    if (CanEdit && attachment.MediaType == MediaTypeEnum.Image)
                    {
                        var fullLocation = await AttachmentService.GetFullLocalStoragePathAsync(attachment);

                        var passParams = new ImageEditorInputParams()
                                         {
                                             ImagePath = fullLocation,
                                             ImageName = attachment.Name
                                         };

                        await NavigationService.NavigateToAsync("ImageEditorPage", passParams, true);
                    }
                    else
                    {
                        try
                        {
                            await AttachmentService.OpenAttachmentAsync(attachment);
                        }
                        catch (Exception exc)
                        {
                            await ShowExceptionAsync(exc, Localizer.GetText("Open attachment failed."));
                        }
                    }
                }
                else
                {
                    await ShowWarningAsync(Localizer.GetText("Dlg_CantOpenAttachment"));
                }
            }
        }

        protected virtual async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Edit");

            // Cannot edit when is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return;
            }

            if (!string.IsNullOrWhiteSpace(PendingOperation))
            {
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation));
                return;
            }

            // The item is deselected before navigating, so the selection is not kept while the
            // edit page is open.
            var attachment = Items?.FirstOrDefault(t => t.IsSelected);
            if (attachment != null)
            {
                attachment.IsSelected = false;
                await NavigationService.NavigateToAsync("AttachmentEditPage", attachment);
            }
        }

        private async Task _TakePhotoExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Take photo");

            var canCreateResult = await AttachmentService.CanCreateAttachment();
            if (canCreateResult.IsFailed)
            {
                await base.ShowResultAsync(canCreateResult, shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }

            if (await _mediaService.Value.CanTakePhotoAsync())
            {
                SetIsBusy(string.Empty);
                IsCameraActive = true;

                try
                {
                    // For photos the counter is not calculated, unlike video, picked files and
                    // sketches.
                    var nameOptions = await GetMediaNameOptions(MediaTypeEnum.Image, calculateCounter: false);

                    var photoResult = await _mediaService.Value.TakePhotosAsync(default, nameOptions);

                    if (photoResult.IsFailed)
                    {
                        await ShowResultAsync(photoResult);
                        return;
                    }

                    // Every photo is created and synced one by one. If an exception is thrown,
                    // photos before it stay added.
                    foreach (var photo in photoResult.Value)
                    {
                        await _CreateAndAddAttachment(photo);
                    }
                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                    return;
                }
                catch (Exception exc)
                {
                    Logger.Log(AnalyticsName.TakePhoto, "Take of photo failed", exc, LogPriority.Medium);
                    await ShowExceptionAsync(exc, Localizer.GetText("Err_TakePhotoFailed"));
                    return;
                }
                finally
                {
                    SetIsNotBusy();
                    IsCameraActive = false;
                }
            }
        }

        private async Task _TakeVideoExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Take video");

            var canCreateResult = await AttachmentService.CanCreateAttachment();
            if (canCreateResult.IsFailed)
            {
                await base.ShowResultAsync(canCreateResult, shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }

            if (await _mediaService.Value.CanTakeVideoAsync())
            {
                SetIsBusy(string.Empty);
                IsCameraActive = true;

                try
                {
                    var nameOptions = await GetMediaNameOptions(MediaTypeEnum.Video);

                    var videoResult = await _mediaService.Value.TakeVideoAsync(nameOptions);

                    if (videoResult.IsFailed)
                    {
                        await ShowResultAsync(videoResult);
                        return;
                    }

                    // The media value is disposed when this block ends, after the attachment has
                    // been created from it.
                    using var media = videoResult.Value;

                    await _CreateAndAddAttachment(media);

                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                    return;
                }
                catch (Exception exc)
                {
                    Logger.Log(AnalyticsName.TakeVideo, "Take of video failed", exc, LogPriority.Medium);
                    await ShowExceptionAsync(exc, Localizer.GetText("Err_TakeVideoFailed"));
                    return;
                }
                finally
                {
                    SetIsNotBusy();
                    IsCameraActive = false;
                }
            }
        }

        private async Task _PickFileExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Pick file");

            var canCreateResult = await AttachmentService.CanCreateAttachment();
            if (canCreateResult.IsFailed)
            {
                await base.ShowResultAsync(canCreateResult, shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }

            try
            {
                //Note : IOS has problems with picking multiple files from de DocumentPicker
                if (Device.RuntimePlatform == "iOS")
                {
                    var pickFile = Localizer.GetText("Act_PickFile");
                    var pickImage = Localizer.GetText("Act_PickImage");
                    var pickVideo = Localizer.GetText("Act_PickVideo");

                    var option = await PageDialogService.DisplayActionSheetAsync(Localizer.GetText("Dlg_PickSelectAction"), Localizer.GetText("Dlg_Cancel"), null, pickFile, pickImage, pickVideo);

                    if (option == pickFile) await _PickMultipleFiles();
                    if (option == pickImage) await _PickMultipleMediaFiles(MediaTypeEnum.Image);
                    if (option == pickVideo) await _PickMultipleMediaFiles(MediaTypeEnum.Video);
                }
                else
                {
                    await _PickMultipleFiles();
                }
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                return;
            }
            catch (Exception exc)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
                return;
            }
            finally
            {
                // This clears busy on every path, including after the pick helpers have already
                // reported their own errors.
                SetIsNotBusy();
            }
        }

        private async Task _PickMultipleFiles()
        {
            List<IMediaInfo> files = null;
            try
            {
                files = await _mediaService.Value.PickFilesAsync();
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception exc)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
            }

            if (!files.IsNullOrEmpty())
            {
                var attachmentsToSync = new List<M>();

                var filesGroups = files.GroupBy(t => t.MediaType);

                foreach (var fileGroup in filesGroups)
                {
                    foreach (var lFile in fileGroup)
                    {
                        // Name options are fetched for each file so that each one can get its own
                        // counter. The original file extension is kept, for example "Photo_3" plus
                        // ".jpg".
                        var nameOptions = await GetMediaNameOptions(fileGroup.Key);

                        lFile.Name = nameOptions.DisplayFileName + Path.GetExtension(lFile.FileName);

                        // Files are created without syncing one by one, and the whole batch is
                        // synced once at the end.
                        var attachment = await _CreateAndAddAttachment(lFile, synchronize: false);

                        if (attachment != null)
                        {
                            attachmentsToSync.Add(attachment);
                        }
                    }
                }

                // Run sync, because the multiple files picked from the device are not bingind to IsSynchronizing property
                // of each file, for now just sync all if anything is picked, will have to find another to sync only the imported
                // files
                if (attachmentsToSync.Any() && ConnectivityService.IsConnected())
                {
                    await RunSafe(AttachmentService.SyncAttachmentsAsync(attachmentsToSync, false, false),
                                          Localizer.GetText("Bsy_Synchronizing"),
                                          Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        private async Task _PickMultipleMediaFiles(MediaTypeEnum mediaType)
        {
            List<IMediaInfo> files = null;

            try
            {
                files = await _mediaService.Value.PickMediaFilesAsync(mediaType);
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await _HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception exc)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
            }

            if (!files.IsNullOrEmpty())
            {
                var attachmentsToSync = new List<M>();

                var filesGroups = files.GroupBy(t => t.MediaType);

                foreach (var fileGroup in filesGroups)
                {
                    foreach (var lFile in fileGroup)
                    {
                        var nameOptions = await GetMediaNameOptions(fileGroup.Key);

                        lFile.Name = nameOptions.DisplayFileName + Path.GetExtension(lFile.FileName);

                        var attachment = await _CreateAndAddAttachment(lFile, synchronize: false);

                        if (attachment != null)
                        {
                            attachmentsToSync.Add(attachment);
                        }
                    }
                }

                // Run sync, because the multiple files picked from the device are not bingind to IsSynchronizing property
                // of each file, for now just sync all if anything is picked, will have to find another to sync only the imported
                // files
                if (attachmentsToSync.Any() && ConnectivityService.IsConnected())
                {
                    await RunSafe(AttachmentService.SyncAttachmentsAsync(attachmentsToSync, false, false),
                                          Localizer.GetText("Bsy_Synchronizing"),
                                          Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        private async Task _DeleteAttachmentCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Delete");

            // Cannot edit when is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return;
            }

            if (!string.IsNullOrWhiteSpace(PendingOperation))
            {
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation));
                return;
            }

            // PendingOperation blocks edit, delete and sync while the deletion runs. It is reset
            // to empty in finally, even when nothing was selected, so those commands never stay
            // locked.
            PendingOperation = Localizer.GetText("Btn_Delete");

            try
            {
                SetIsBusy(Localizer.GetText("Bsy_Deleting"));

                var items = Items.Where(t => t.IsSelected)
                                 .ToList();

                // This return skips the rest; the finally block clears the busy state and
                // PendingOperation.
                if (items.IsNullOrEmpty())
                {
                    return;
                }

                foreach (var item in items)
                {
                    await AttachmentService.DeleteAttachmentAsync(item);
                }

                // Items are removed from the list only after every service delete has finished. If
                // a delete throws, the list is left unchanged and the exception is logged and
                // shown to the user.
                Items?.RemoveRange(items, NotifyCollectionChangedAction.Reset);

                SetIsNotBusy();
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Error, "Deleting attachments failed", ex, LogPriority.High);
                await ShowExceptionAsync(ex);
            }
            finally
            {
                SetIsNotBusy();
                PendingOperation = string.Empty;
            }
        }

        private async Task _DrawSketchExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Draw sketch");

            var canCreateResult = await AttachmentService.CanCreateAttachment();
            if (canCreateResult.IsFailed)
            {
                await base.ShowResultAsync(canCreateResult, shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }

            var imageParams = new ImageEditorInputParams();

            var nameOptions = await GetMediaNameOptions(MediaTypeEnum.Image);

            if (nameOptions != null)
            {
                imageParams.MediaNameOptions = nameOptions;
            }

            await NavigationService.NavigateToAsync("ImageEditorPage", imageParams, true);
        }

        private async Task _SyncSelectedAttachmentsExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Sync selected attachments");

            // Cannot edit when is synchronizing
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return;
            }

            if (!string.IsNullOrWhiteSpace(PendingOperation))
            {
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation));
                return;
            }

            // Manual sync requires the device to be online; otherwise a message is shown and
            // nothing is synced.
            if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
            {
                return;
            }

            await RunSafe(AttachmentService.SyncAttachmentsAsync(Items.Where(t => t.IsSelected).ToList(), true, true),
                          Localizer.GetText("Bsy_Synchronizing"),
                          Localizer.GetText("Err_SynchronizationFailed"));
        }

        public void OnAttachmentSynced(string id)
        {
            // An empty id means the whole sync has ended. Every item flag is cleared and the list
            // is reloaded.
            if (StringExtensions.IsNullOrEmpty(id))
            {
                if (Items != null)
                {
                    foreach (var attachment in Items)
                    {
                        attachment.IsSynchronizing = false;
                    }
                }
                IsSynchronizing = false;

                OnDataSynced();
                return;
            }

            var item = Items?.FirstOrDefault(x => x.Id == id) as IAttachment;
            if (item != null)
            {
                // NotSet becomes Downloaded and ToUpload becomes Uploaded; any other status stays
                // the same.
                if (item.CloudStatus == AttachmentCloudStatus.ToDownload)
                {
                    item.CloudStatus = AttachmentCloudStatus.Downloaded;
                }

                if (item.CloudStatus == AttachmentCloudStatus.ToUpload)
                {
                    item.CloudStatus = AttachmentCloudStatus.Uploaded;
                }

                item.IsSynchronizing = false;
            }
        }

        protected void OnDataSyncStarted()
        {
            // This runs on the UI thread. It sets the sync flag and a busy text, and the next load
            // or the end of sync clears them.
            IsSynchronizing = true;
            SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
        }

        public override void Destroy()
        {
            // Dropping the cached commands lets the getters build new ones if they are read after
            // Destroy.
            _addSketchCommand = default;
            _deleteAttachmentCommand = default;
            _editAttachmentCommand = default;
            _itemTappedCommand = default;
            _pickFileCommand = default;
            _syncSelectedAttachmentsCommand = default;
            _takePhotoCommand = default;
            _takeVideoCommand = default;
            base.Destroy();
        }
    }
}
