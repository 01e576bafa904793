/*
 * Lets the user step through a checklist item and its related items one at a time, editing each
 * item's note and done state and attaching photos, videos, picked files or sketches to it.
 * OnNavigatedToExecuteAsync takes the starting item and any image-editor result from the
 * navigation parameters. LoadItemToPropertiesAsync then stores a returned sketch as an attachment,
 * loads the related items in display order and copies the current one into the editable properties
 * through _InitNewItemData. Edits live in NoteText, NoteNumeric, the chip selection and IsDone
 * until UpdateItemFromPropertiesAsync copies them back and SaveItemAsync writes them. Moving
 * between items, taking media and leaving for other pages all save first, so pending edits are
 * written before Item or the page changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CheckListRotatorViewModel : BaseEditViewModel<CheckListItem>
    {
        /// <summary>
        /// Each service is wrapped in Lazy, so it is resolved on the first access to Value rather
        /// than when the view model is built.
        /// </summary>
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<IMediaService> _mediaService;
        private readonly Lazy<ICheckListService> _checkListService;
        private readonly Lazy<ILocalEnvironmentService> _environmentService;
        private readonly Lazy<IFileNameService> _fileNameService;
        /// <summary>
        /// Text of the numeric note as typed or as formatted for display; its setter parses it into
        /// NoteNumeric.
        /// </summary>
        private string _stringNoteNumeric;
        /// <summary>
        /// Backing storage for BoolChipItems, filled with one true chip and one false chip in
        /// OnNavigatedToExecuteAsync.
        /// </summary>
        public ObservableCollectionExt<ChipItem<bool>> _boolChipItems;
        /// <summary>
        /// Backing storage for SelectedIsAccomplisedChip; null means neither answer is chosen.
        /// </summary>
        public ChipItem<bool> _selectedIsAccomplisedChip;
        /// <summary>
        /// Editable copy of the done flag; Item.IsDone receives it only in
        /// UpdateItemFromPropertiesAsync.
        /// </summary>
        private bool _isDone;
        /// <summary>
        /// Zero-based position of Item within Items.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Number of loaded items, set from Items.Count after loading and used by GoNextCommand's
        /// can-execute check.
        /// </summary>
        private int _count;
        /// <summary>
        /// Localized label holding the attachment count of the current item.
        /// </summary>
        private string _documents;
        /// <summary>
        /// True while a photo or video capture runs; it disables both capture commands so a second
        /// capture cannot start.
        /// </summary>
        private bool _isCameraActive;
        /// <summary>
        /// Set by RaiseItemChanged once an item has been copied into the properties.
        /// </summary>
        private bool _isItemSetUp;
        /// <summary>
        /// The sketch handed back by the image editor; LoadItemToPropertiesAsync turns it into an
        /// attachment and then clears it, so each result is handled once.
        /// </summary>
        public ImageEditorResult ImageEditResult;

        public CheckListRotatorViewModel(BaseServices baseServices,
            Lazy<IAttachmentService> attachmentService,
            Lazy<IMediaService> mediaService,
            Lazy<ILocalEnvironmentService> scopeService,
            Lazy<ICheckListService> checkListService,
            Lazy<IFileNameService> fileNameService) : base(baseServices)
        {
            this._mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            this._attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            this._checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));
            this._environmentService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            this._fileNameService = fileNameService ?? throw new ArgumentNullException(nameof(fileNameService));
            // An empty item stands in until OnNavigatedToExecuteAsync replaces it with the item
            // from the navigation parameters.
            this.Item = new CheckListItem();
            // A typed note or value is validated again, so Save and done follow what is typed.
            this._noteText.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(this._noteText.Value)) this.ValidateItemCommand.Execute(); };
            this._noteNumeric.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(this._noteNumeric.Value)) this.ValidateItemCommand.Execute(); };
        }

        #region Propreties
        /// <summary>
        /// The related checklist items in display order; moving to another item puts the edited
        /// Item back into this list in place of the entry at SelectedIndex.
        /// </summary>
        private ObservableCollectionExt<CheckListItem> _items = new ObservableCollectionExt<CheckListItem>();
        public ObservableCollectionExt<CheckListItem> Items
        {
            get { return this._items; }
            set { this.SetProperty(ref this._items, value); }
        }

        private ObservableCollectionExt<PickListItem> _pickListItems = new ObservableCollectionExt<PickListItem>();
        public ObservableCollectionExt<PickListItem> PickListItems
        {
            get { return this._pickListItems; }
            set { this.SetProperty(ref this._pickListItems, value); }
        }

        private PickListItem _selectedPickListItem = new PickListItem();
        public PickListItem SelectedPickListItem
        {
            get { return _selectedPickListItem; }
            set
            {
                // The callback runs only when the selection really changes.
                SetProperty(ref _selectedPickListItem, value, () =>
                {
                    // Picking an entry copies its value into NoteText, which revalidates through
                    // the handler attached in the constructor. The copy is skipped when the value
                    // already equals the saved note, and a null selection (as set by
                    // ClearNoteCommand) leaves NoteText as it is.
                    if (value != null && value.Value != null && value.Value != this.Item.Note)
                    {
                        this.NoteText.Value = value.Value;
                    }
                });
            }
        }

        /// <summary>
        /// The constructor subscribes to this instance's Value changes, so validation follows edits
        /// made through NoteText.
        /// </summary>
        private ValidatableObject<string> _noteText = new ValidatableObject<string>();
        public ValidatableObject<string> NoteText
        {
            get => _noteText;
            set => SetProperty(ref _noteText, value);
        }

        /// <summary>
        /// Holds the parsed numeric note; the constructor subscribes to its Value changes as it
        /// does for the text note.
        /// </summary>
        private ValidatableObject<decimal?> _noteNumeric = new ValidatableObject<decimal?>();
        public ValidatableObject<decimal?> NoteNumeric
        {
            get => _noteNumeric;
            set => SetProperty(ref _noteNumeric, value);
        }

        public string StringNoteNumeric
        {
            get => this._stringNoteNumeric;
            set =>
                SetProperty(ref this._stringNoteNumeric, value, () =>
                {
                    // Stays null when the text cannot be parsed, so invalid text clears the
                    // numeric value.
                    decimal? parsed = null;
                    // Null text clears the value at once without parsing; an empty string falls
                    // through, fails the parse and also ends as null.
                    if (value == null)
                    {
                        this.NoteNumeric.Value = null;
                        return;
                    }
                    // Parsing follows the current UI culture and accepts any number style. In a
                    // culture that uses a dot for grouping and a comma for decimals, "1.234,5"
                    // yields 1234.5.
                    if (decimal.TryParse(value, NumberStyles.Any, Localizer.CurrentCulture, out decimal dec))
                    {
                        parsed = dec;
                    }
                    // The value is assigned only when it differs, so text that parses to the same
                    // number does not trigger another validation.
                    if (this.NoteNumeric.Value != parsed)
                    {
                        this.NoteNumeric.Value = parsed;
                    }
                });
        }

        public ObservableCollectionExt<ChipItem<bool>> BoolChipItems
        {
            get => this._boolChipItems;
            set => SetProperty(ref this._boolChipItems, value);
        }

        public ChipItem<bool> SelectedIsAccomplisedChip
        {
            get => this._selectedIsAccomplisedChip;
            set =>
                SetProperty(ref this._selectedIsAccomplisedChip, value, () =>
                {
                    // The accomplished answer takes part in validation, so its validity flag is
                    // raised and the item is validated again.
                    RaisePropertyChanged(nameof(this.IsAccomplishedValid));
                    this.ValidateItemCommand.Execute();
                });
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads (item is mandatory and a chip is
        /// chosen) or the item is not mandatory. A mandatory item with no chip chosen is therefore
        /// the only invalid case.
        /// </summary>
        public bool IsAccomplishedValid =>
            this.Item != null && this.Item.IsMandatory && this.SelectedIsAccomplisedChip != null || !this.Item.IsMandatory;

        public bool IsDone
        {
            get => this._isDone;
            set => SetProperty(ref this._isDone, value);
        }

        public int SelectedIndex
        {
            get => this._selectedIndex;
            set
            {
                // SelectedIndexDisplay depends on this value, so it is raised as well.
                SetProperty(ref this._selectedIndex, value);
                RaisePropertyChanged(nameof(this.SelectedIndexDisplay));
            }
        }

        /// <summary>
        /// One-based position for display; with SelectedIndex 2 it shows 3. It shows 0 when Items
        /// is empty or null, since a null count is not greater than 0.
        /// </summary>
        public int SelectedIndexDisplay => this.Items?.Count > 0 ? this.SelectedIndex + 1 : 0;

        public int Count { get => this._count; set => SetProperty(ref this._count, value); }

        /// <summary>
        /// These flags pick the editor the view shows. A Boolean item counts as both IsEditor and
        /// IsBoolean, and a null Item makes every flag false.
        /// </summary>
        public bool IsPickList => this.Item?.InputType == IndmChecklistItemType.List;
        public bool IsEditor => this.Item?.InputType == IndmChecklistItemType.Boolean || this.Item?.InputType == IndmChecklistItemType.Text;
        public bool IsNumeric => this.Item?.InputType == IndmChecklistItemType.Numeric;
        public bool IsBoolean => this.Item?.InputType == IndmChecklistItemType.Boolean;

        public string Documents
        {
            get => this._documents;
            set => SetProperty(ref this._documents, value);
        }

        public bool IsCameraActive
        {
            get => this._isCameraActive;
            set => SetProperty(ref this._isCameraActive, value);
        }

        /// <summary>
        /// Editing needs a loaded item that allows it; ClearNote and the attachment commands depend
        /// on this.
        /// </summary>
        public bool CanEdit => this.Item != null && this.Item.IsEditable;

        /// <summary>
        /// IsValid is set in ValidateItemCommandExecuteAsync, so the done button follows the latest
        /// validation.
        /// </summary>
        public bool CanBeDone => this.CanEdit && this.IsValid;

        public bool IsItemSetUp
        {
            get => this._isItemSetUp;
            set => SetProperty(ref this._isItemSetUp, value);
        }
        #endregion Propreties

        #region Commands
        private DelegateCommand _isDoneTappedCommand;
        /// <summary>
        /// CanBeDone is derived, so the command observes the properties it depends on in order to
        /// re-evaluate when they change.
        /// </summary>
        public DelegateCommand IsDoneTappedCommand =>
               _isDoneTappedCommand ??= new DelegateCommand(async () => await this._IsDoneTappedCommandExecute(), () => this.CanBeDone && this.IsNotBusy)
                .ObservesProperty(() => this.CanEdit)
                .ObservesProperty(() => this.IsBusy)
                .ObservesProperty(() => this.IsValid);

        private DelegateCommand _clearNoteCommand;
        /// <summary>
        /// Re-evaluated whenever Item changes, since CanEdit depends on the current item.
        /// </summary>
        public DelegateCommand ClearNoteCommand =>
               _clearNoteCommand ??= new DelegateCommand(_ClearNoteCommandExecute, () => this.CanEdit)
                .ObservesProperty(() => this.Item);

        private DelegateCommand _editDocumentsCommand;
        public DelegateCommand EditDocumentsCommand =>
               _editDocumentsCommand ??= new DelegateCommand(async () => await this._EditDocumentsCommandExecute(), () => this.IsNotBusy)
                .ObservesProperty(() => this.IsBusy);

        private DelegateCommand _goPreviousCommand;
        /// <summary>
        /// Enabled from the second item on, for example at SelectedIndex 1 or higher.
        /// </summary>
        public DelegateCommand GoPreviousCommand =>
               _goPreviousCommand ??= new DelegateCommand(async () => await this._GoPreviousCommandExecute(), () => this.SelectedIndex > 0)
                .ObservesProperty(() => this.SelectedIndex);

        private DelegateCommand _goNextCommand;
        /// <summary>
        /// Enabled while a later item exists: with Count 5, indexes 0 to 3 can move on and index 4
        /// cannot.
        /// </summary>
        public DelegateCommand GoNextCommand =>
               _goNextCommand ??= new DelegateCommand(async () => await this._GoNextCommandExecute(), () => this.SelectedIndex < this.Count - 1)
                .ObservesProperty(() => this.SelectedIndex)
                .ObservesProperty(() => this.Count);

        private DelegateCommand _takePhotoCommand;
        /// <summary>
        /// Capture commands stay disabled while the camera is active, while the view model is busy
        /// or when the item cannot be edited.
        /// </summary>
        public DelegateCommand TakePhotoCommand =>
               this._takePhotoCommand ??= new DelegateCommand(async () => await this._TakePhotoCommandExecute(), () => !this.IsCameraActive && this.CanEdit && this.IsNotBusy)
                .ObservesProperty(() => this.IsCameraActive)
                .ObservesProperty(() => this.Item)
                .ObservesProperty(() => this.IsBusy);

        private DelegateCommand _takeVideoCommand;
        public DelegateCommand TakeVideoCommand =>
               this._takeVideoCommand ??= new DelegateCommand(async () => await this._TakeVideoCommandExecute(), () => !this.IsCameraActive && this.CanEdit && this.IsNotBusy)
                .ObservesProperty(() => this.IsCameraActive)
                .ObservesProperty(() => this.IsBusy)
                .ObservesProperty(() => this.Item);

        private DelegateCommand _pickFileCommand;
        public DelegateCommand PickFileCommand =>
               this._pickFileCommand ??= new DelegateCommand(async () => await this._PickFileCommandExecute(), () => this.CanEdit && this.IsNotBusy)
                .ObservesProperty(() => this.IsBusy)
                .ObservesProperty(() => this.Item);

        private DelegateCommand _addSketchCommand;
        public DelegateCommand AddSketchCommand =>
               this._addSketchCommand ??= new DelegateCommand(async () => await this._DrawSketchCommandExecute(), () => this.CanEdit && this.IsNotBusy)
                .ObservesProperty(() => this.IsBusy)
                .ObservesProperty(() => this.Item);
        #endregion Commands

        #region Methods
        #region Command handlers
        /// <summary>
        /// Asks the attachment service whether an attachment may be created before anything is
        /// picked; a failed result is shown and nothing else happens.
        /// </summary>
        private async Task _PickFileCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Pick file");
            Result result = await this._attachmentService.Value.CanCreateAttachment();
            if (result.IsFailed)
            {
                await this.ShowResultAsync(
                    result,
                    shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }

            try
            {
                // On iOS the user first chooses between documents, images and videos. Cancelling
                // returns a text that matches none of the options, so nothing is picked.
                if (Device.RuntimePlatform == "iOS")
                {
                    string pickFile = Localizer.GetText("Act_PickFile");
                    string pickImage = Localizer.GetText("Act_PickImage");
                    string pickVideo = Localizer.GetText("Act_PickVideo");
                    string option = await this.PageDialogService.DisplayActionSheetAsync(Localizer.GetText("Dlg_PickSelectAction"), Localizer.GetText("Dlg_Cancel"), null, pickFile, pickImage, pickVideo);
                    if (option == pickFile)
                    {
                        await this._PickMultipleFiles();
                    }
                    if (option == pickImage)
                    {
                        await this._PickMultipleMediaFiles(MediaTypeEnum.Image);
                    }
                    if (option == pickVideo)
                    {
                        await this._PickMultipleMediaFiles(MediaTypeEnum.Video);
                    }
                }
                else
                {
                    // Other platforms go straight to the general file picker.
                    await this._PickMultipleFiles();
                }
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await this._HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception exc)
            {
                this.Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await this.ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
            }
            finally
            {
                // Runs after every path, including failures, so the busy state is always cleared
                // when picking ends.
                this.SetIsNotBusy();
            }
        }

        /// <summary>
        /// Picks several images or videos and stores each as an attachment of the current item,
        /// then synchronizes them together.
        /// </summary>
        private async Task _PickMultipleMediaFiles(MediaTypeEnum mediaType)
        {
            // Stays null when picking throws; the error is shown and the null check below skips
            // creating attachments.
            List<IMediaInfo> files = null;
            try
            {
                files = await this._mediaService.Value.PickMediaFilesAsync(mediaType);
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await this._HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception exc)
            {
                this.Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await this.ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
            }
            if (!files.IsNullOrEmpty())
            {
                List<IAttachment> attachmentsToSync = new List<IAttachment>();
                // Files are grouped by media type so that each file receives name options for its
                // own type.
                foreach (IGrouping<MediaTypeEnum, IMediaInfo> fileGroup in from t in files
                                                                           group t by t.MediaType)
                {
                    foreach (IMediaInfo file in fileGroup)
                    {
                        // Name options are requested again for each file, after the previous
                        // file's attachment has been inserted.
                        var mediaNameOptions = await this._GetMediaNameOptions(fileGroup.Key);
                        // The new name keeps the picked file's extension; for a file "clip.MOV" it
                        // becomes the display name followed by ".MOV".
                        file.Name = mediaNameOptions.DisplayFileName + Path.GetExtension(file.FileName);
                        // Synchronization is deferred so every new attachment goes out in one
                        // batch below.
                        IAttachment newAtt = await this._CreateAndAddAttachment(file, synchronize: false);
                        if (newAtt != null)
                        {
                            attachmentsToSync.Add(newAtt);
                        }
                    }
                }
                // Nothing is sent while offline; the batch runs through RunSafe with a
                // synchronizing busy text and its own error message.
                if (attachmentsToSync.Any() && this.ConnectivityService.IsConnected())
                {
                    await this.RunSafe(this._attachmentService.Value.SyncAttachmentsAsync(attachmentsToSync),
                        Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        /// <summary>
        /// Same flow as _PickMultipleMediaFiles, but the files come from the general file picker,
        /// so one pick can mix media types and the grouping gives each type its own name options.
        /// </summary>
        private async Task _PickMultipleFiles()
        {
            List<IMediaInfo> files = null;
            try
            {
                files = await this._mediaService.Value.PickFilesAsync();
            }
            catch (InvalidAttachmentSizeException sizeExc)
            {
                await this._HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
            }
            catch (Exception exc)
            {
                this.Logger.Log(AnalyticsName.PickFile, "Pick of file failed", exc, LogPriority.Medium);
                await this.ShowExceptionAsync(exc, Localizer.GetText("Err_PickFileFailed"));
            }
            if (!files.IsNullOrEmpty())
            {
                List<IAttachment> attachmentsToSync = new List<IAttachment>();
                foreach (IGrouping<MediaTypeEnum, IMediaInfo> fileGroup in from t in files
                                                                           group t by t.MediaType)
                {
                    foreach (IMediaInfo file in fileGroup)
                    {
                        var mediaNameOptions = await this._GetMediaNameOptions(fileGroup.Key);
                        file.Name = mediaNameOptions.DisplayFileName + Path.GetExtension(file.FileName);
                        IAttachment newAtt = await this._CreateAndAddAttachment(file, synchronize: false);
                        if (newAtt != null)
                        {
                            attachmentsToSync.Add(newAtt);
                        }
                    }
                }
                if (attachmentsToSync.Any() && this.ConnectivityService.IsConnected())
                {
                    await this.RunSafe(this._attachmentService.Value.SyncAttachmentsAsync(attachmentsToSync),
                        Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        /// <summary>
        /// Creates an attachment for the current item from the media, inserts it and returns it, or
        /// returns null when nothing was stored.
        /// </summary>
        private async Task<IAttachment> _CreateAndAddAttachment(IMediaInfo file, bool synchronize = true)
        {
            // A null file or an item without an Id cannot take an attachment, so nothing is
            // created.
            if (file is null || this.Item?.Id is null)
            {
                return default;
            }
            IAttachment attachment = null;
            this.SetIsBusy(Localizer.GetText("Bsy_Saving"));
            try
            {
                attachment = await this._attachmentService.Value.CreateAttachmentAsync(this.Item, file);
                if (attachment is not null)
                {
                    await this._attachmentService.Value.InsertAttachmentAsync(attachment);
                }
            }
            catch (Exception exc)
            {
                // Creation or insert errors are logged and shown, and attachment stays null, so
                // the caller receives null.
                this.Logger.Log(AnalyticsName.DataCreate, "Failed to create attachment", exc, LogPriority.High);
                await this.ShowExceptionAsync(exc, Localizer.GetText("Err_AttachmentCreationFailed"));
            }
            finally
            {
                // Clears the busy state in every case, including any busy state the caller set
                // before this call.
                this.SetIsNotBusy();
            }
            if (attachment is not null)
            {
                // The attachment count label is refreshed only when an attachment was actually
                // made.
                await this._GetDocumentsCount();
                // Callers that collect several attachments pass false and synchronize them as a
                // batch; a single video keeps the default and is sent at once when online.
                if (synchronize && this.ConnectivityService.IsConnected())
                {
                    await this.RunSafe(this._attachmentService.Value.SyncAttachmentAsync(attachment),
                        Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
            return attachment;
        }

        /// <summary>
        /// Saves pending edits and opens the image editor as a modal page for a new sketch of the
        /// current item.
        /// </summary>
        private async Task _DrawSketchCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Draw sketch");
            Result result = await this._attachmentService.Value.CanCreateAttachment();
            if (result.IsFailed)
            {
                await this.ShowResultAsync(
                    result,
                    shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }
            // Edits are saved and backed up before leaving the page.
            await this._SaveAndBackupAsync();
            // Only an item that has an Id can receive the sketch, so the editor is not opened
            // otherwise.
            if (this.Item?.Id is not null)
            {
                ImageEditorInputParams imageParams = new ImageEditorInputParams();

                MediaNameOptions mediaNameOptions = await this._GetMediaNameOptions(MediaTypeEnum.Image);
                if (mediaNameOptions is not null)
                {
                    imageParams.MediaNameOptions = mediaNameOptions;
                }

                // The edited image comes back through the navigation parameters as an
                // ImageEditorResult and is stored as an attachment in LoadItemToPropertiesAsync.
                await this.NavigationService.NavigateToAsync("ImageEditorPage", imageParams,
                    useModalNavigation: true);
            }
        }

        /// <summary>
        /// Takes one or more photos and stores each as an attachment of the current item.
        /// </summary>
        private async Task _TakePhotoCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Take photo");
            Result result = await this._attachmentService.Value.CanCreateAttachment();
            if (result.IsFailed)
            {
                await this.ShowResultAsync(
                    result,
                    shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }
            // Edits are saved before the camera opens, so pending changes are written before
            // capture starts.
            await this._SaveAndBackupAsync();
            if (await this._mediaService.Value.CanTakePhotoAsync())
            {
                this.SetIsBusy("");
                // Marks the camera as active, which disables both capture commands until the
                // finally block resets it.
                this.IsCameraActive = true;

                List<IAttachment> newAttachmentsToSync = new List<IAttachment>();
                try
                {
                    MediaNameOptions mediaNameOption = await this._GetMediaNameOptions(MediaTypeEnum.Image);
                    // Each photo is named from the name options for images.
                    Result<List<IMediaInfo>> photoResult = await this._mediaService.Value.TakePhotosAsync(null, mediaNameOption);
                    if (photoResult.IsFailed)
                    {
                        await this.ShowResultAsync(photoResult);
                    }
                    foreach (IMediaInfo file in photoResult.Value)
                    {
                        // Photos are stored without their own synchronization and collected for
                        // one batch after the loop.
                        IAttachment newAtt = await this._CreateAndAddAttachment(file, synchronize: false);
                        if (newAtt != null)
                        {
                            newAttachmentsToSync.Add(newAtt);
                        }
                    }
                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await this._HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                }
                catch (Exception exc)
                {
                    this.Logger.Log(AnalyticsName.TakePhoto, "Take of photo failed", exc, LogPriority.Medium);
                    await this.ShowExceptionAsync(exc, Localizer.GetText("Err_TakePhotoFailed"));
                }
                finally
                {
                    // Clears the busy state and the camera flag after every outcome, re-enabling
                    // the capture commands.
                    this.SetIsNotBusy();
                    this.IsCameraActive = false;
                }
                // Synchronize all attachments
                if (!newAttachmentsToSync.IsNullOrEmpty() && this.ConnectivityService.IsConnected())
                {
                    await this.RunSafe(this._attachmentService.Value.SyncAttachmentsAsync(newAttachmentsToSync),
                        Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }
        /// <summary>
        /// Records one video and stores it as an attachment of the current item.
        /// </summary>
        private async Task _TakeVideoCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Take video");
            Result result = await this._attachmentService.Value.CanCreateAttachment();
            if (result.IsFailed)
            {
                await this.ShowResultAsync(
                    result,
                    shortFailTitle: Localizer.GetText("Err_SubTitleCannotCreateAttachment"));
                return;
            }
            await this._SaveAndBackupAsync();
            if (await this._mediaService.Value.CanTakeVideoAsync())
            {
                this.SetIsBusy("");
                this.IsCameraActive = true;

                try
                {
                    MediaNameOptions mediaNameOption = await this._GetMediaNameOptions(MediaTypeEnum.Video);
                    Result<IMediaInfo> videoResult = await this._mediaService.Value.TakeVideoAsync(mediaNameOption);
                    if (videoResult.IsFailed)
                    {
                        await this.ShowResultAsync(videoResult);
                    }
                    using IMediaInfo media = videoResult.Value;
                    // Uses the default synchronize flag, so the video is sent right away when
                    // online.
                    await this._CreateAndAddAttachment(media);
                }
                catch (InvalidAttachmentSizeException sizeExc)
                {
                    await this._HandleInvalidAttachmentSizeExceptionAsync(sizeExc);
                    // The early returns still run the finally block, so the busy state and camera
                    // flag are always reset.
                    return;
                }
                catch (Exception exc)
                {
                    this.Logger.Log(AnalyticsName.TakeVideo, "Take of video failed", exc, LogPriority.Medium);
                    await this.ShowExceptionAsync(exc, Localizer.GetText("Err_TakeVideoFailed"));
                    return;
                }
                finally
                {
                    this.SetIsNotBusy();
                    this.IsCameraActive = false;
                }
            }
        }
        private async Task<MediaNameOptions> _GetMediaNameOptions(MediaTypeEnum mediaType)
        {
            // Name options depend on the current item and the media type and are asked for with
            // hasToReplaceCounter set.
            return await this._fileNameService.Value.GetMediaNameOptionsFor(this.Item, mediaType, hasToReplaceCounter: true);
        }
        private async Task _GoPreviousCommandExecute()
        {
            // The current item must save before moving; when saving fails the user stays on it
            // with the edits kept.
            if (!await this.SaveItemAsync())
            {
                return;
            }
            if (this.SelectedIndex > 0)
            {
                CheckListItem item = this.Items.ElementAt(this.SelectedIndex);
                // Puts the edited item back into the list in place of its entry.
                this.Items.Replace(item, Item);

                this.SelectedIndex -= 1;
                // Loads the newly selected item into the editable properties, rebuilds its
                // validation rules and refreshes its attachment count.
                await this._InitNewItemData();

                // Backs up the newly loaded item, after its data has been copied into the
                // properties.
                this.BackupItem();
            }
        }

        private async Task _GoNextCommandExecute()
        {
            // Same order as moving back: save, write the edited item into the list, move, load the
            // new item, then back it up.
            if (!await this.SaveItemAsync())
            {
                return;
            }
            if (this.SelectedIndex < this.Count - 1)
            {
                CheckListItem item = this.Items.ElementAt(this.SelectedIndex);
                this.Items.Replace(item, Item);

                this.SelectedIndex += 1;
                await this._InitNewItemData();

                this.BackupItem();
            }
        }

        private async Task _EditDocumentsCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Edit documents");
            // Edits are saved and backed up before the attachment list opens with the current
            // item.
            await this._SaveAndBackupAsync();
            await this.NavigationService.NavigateToAsync("AttachmentListPage", this.Item, null, true);
        }

        /// <summary>
        /// Clearing the text and number revalidates through the constructor handlers; the pick
        /// selection is then cleared, and a null selection does not touch NoteText.
        /// </summary>
        private void _ClearNoteCommandExecute()
        {
            this.NoteText.Value = null;
            this.NoteNumeric.Value = null;
            this.SelectedPickListItem = null;
        }

        private async Task _IsDoneTappedCommandExecute()
        {
            // The state is checked again inside the handler, because the command can be run
            // directly without its can-execute check.
            if (this.CanBeDone)
            {
                Logger.LogActivity(AnalyticsName.Command, "CheckListRotatorViewModel - Is Done");
                // Toggles the flag; turning it off is not saved here but is written on the next
                // save.
                this.IsDone = !this.IsDone;
                if (this.IsDone)
                {
                    // Waits 300 ms after marking done before moving on.
                    await Task.Delay(300);
                    // On any item but the last, moving next saves the item as part of its own
                    // flow; on the last item the item is saved in place when the save command
                    // allows it.
                    if (this.GoNextCommand.CanExecute())
                    {
                        this.GoNextCommand.Execute();
                    }
                    else if (this.SaveItemCommand.CanExecute())
                    {
                        await this.SaveItemAsync();
                    }
                }
            }
        }
        #endregion Command handlers

        #region Helpers
        private void RaiseItemChanged()
        {
            // IsItemSetUp and the input-type flags are raised together so the view switches to the
            // editor for the new item.
            this.IsItemSetUp = this.Item != null;
            base.RaisePropertyChanged(nameof(this.IsEditor));
            base.RaisePropertyChanged(nameof(this.IsNumeric));
            base.RaisePropertyChanged(nameof(this.IsPickList));
            base.RaisePropertyChanged(nameof(this.IsBoolean));
        }

        private async Task _HandleInvalidAttachmentSizeExceptionAsync(InvalidAttachmentSizeException sizeExc)
        {
            // A positive size shows both the file size and the allowed maximum in readable units;
            // otherwise the exception itself is shown.
            if (sizeExc.AttachmentSize > 0)
            {
                await this.ShowErrorAsync(
                    Localizer.GetText("Dlg_FileSizeExceeded", sizeExc.AttachmentSize.ToPrettyFileSize(), sizeExc.AttachmentMaxSize.ToPrettyFileSize()));
            }
            else
            {
                await this.ShowExceptionAsync(sizeExc);
            }
        }

        /// <summary>
        /// Copies the item at SelectedIndex into the editable properties, then rebuilds validation
        /// and refreshes the attachment count.
        /// </summary>
        private async Task _InitNewItemData()
        {
            this.Item = this.Items.ElementAt(this.SelectedIndex);

            // The text note is copied for every input type.
            this.NoteText.Value = this.Item?.Note;
            if (this.Item?.InputType == IndmChecklistItemType.Numeric)
            {
                // For numeric items the number ends as the parsed note or null; the temporary 1 is
                // overwritten on both branches.
                this.StringNoteNumeric = "";
                this.NoteNumeric.Value = 1;
                if (this.Item.Note.TryParseDecimal(out decimal val))
                {
                    this.NoteNumeric.Value = val;
                    // A parsed note is shown formatted for the current culture while NoteNumeric
                    // keeps the exact value.
                    string stringVal = string.Format(this.Localizer.CurrentCulture,
                        NumericFormatsStringFormat.DecimalGroupSeparatorThreePlaceholders, val);
                    this.StringNoteNumeric = stringVal;
                }
                else
                {
                    this.NoteNumeric.Value = null;
                }
            }
            this.IsDone = this.Item?.IsDone ?? false;
            // Selects the chip whose value equals IsAccomplished; a null IsAccomplished matches
            // neither chip and leaves no chip selected.
            this.SelectedIsAccomplisedChip = this.BoolChipItems.FirstOrDefault(t => t.ItemValue == this.Item?.IsAccomplished);
            if (this.IsPickList)
            {
                // The pick list is replaced with this item's entries, or emptied when it has none,
                // and the entry matching the note is selected.
                this.PickListItems.Reset(this.Item?.PickListItems ?? new ObservableCollectionExt<PickListItem>());
                this.SelectedPickListItem = this.Item?.PickListItems?.FirstOrDefault(x => x.Value == this.NoteText.Value);
            }

            // Rules are rebuilt for this item before the final validation; the validation
            // triggered by the earlier assignments ran against the previous item's rules.
            this.AddValidations();
            this.ValidateItemCommand.Execute();

            await this._GetDocumentsCount();
            // Raised last, so the view switches editors only after all values are in place.
            this.RaiseItemChanged();
        }

        private async Task _GetDocumentsCount()
        {
            // Counts the documents of the current item and formats the count into the localized
            // attachments label.
            int count = await this._checkListService.Value.GetCheckListItemDocumentsCount(this.Item);
            this.Documents = Localizer.GetText("Lbl_AttachmentsCount", count);
        }
        #endregion Helpers
        #endregion Methods

        #region Overrides
        /// <summary>
        /// Copies the editable properties back into Item before a save.
        /// </summary>
        protected override Task UpdateItemFromPropertiesAsync()
        {
            if (this.Item is null)
            {
                return Task.CompletedTask;
            }
            if (!this.IsValid)
            {
                // An invalid item is never stored as done, whatever the toggle shows.
                this.IsDone = false;
            }
            // Numeric notes are stored with three decimals in the invariant culture, so 1234.5
            // becomes "1,234.500" and an empty number becomes null; other types store NoteText.
            this.Item.Note = this.IsNumeric ? this.NoteNumeric.Value.HasValue ? this.NoteNumeric.Value.Value.ToString("n3", System.Globalization.CultureInfo.InvariantCulture) : null : this.NoteText.Value;
            this.Item.IsDone = this.IsDone;
            if (this.SelectedIsAccomplisedChip != null)
            {

                this.Item.IsAccomplished = this.SelectedIsAccomplisedChip.ItemValue;

            }
            else
            {
                // With no chip chosen the accomplished answer is stored as unknown.
                this.Item.IsAccomplished = null;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The item is written only when IsItemChanged reports a change. Any exception is logged, shown
        /// and reported as false, so callers skip the backup and the edits stay marked as pending.
        /// </summary>
        protected override async Task<bool> SaveItemAsync()
        {
            // Without an item there is nothing to save, and false stops the callers from backing
            // up or moving on.
            if (this.Item is null)
            {
                return false;
            }
            // Edits are copied into Item before IsItemChanged is checked.
            await this.UpdateItemFromPropertiesAsync();
            try
            {
                this.SetIsBusy("");

                if (this.IsItemChanged)
                {
                    await this._checkListService.Value.UpdateItem(this.Item);
                    // After a successful write the note is no longer marked as changed.
                    this.Item.IsNoteChanged = false;
                }
                
                return true;
            }
            catch (Exception exc)
            {
                this.Logger.Log(AnalyticsName.Error, "Failed to update checklist item", exc, LogPriority.High);
                await this.ShowExceptionAsync(exc);
                return false;
            }
            finally
            {
                this.SetIsNotBusy();
            }

        }

        protected override void BackupItem()
        {
            // After the base copy, the backup's note-changed flag is cleared.
            base.BackupItem();
            this.Backup.IsNoteChanged = false;
        }

        private async Task _SaveAndBackupAsync()
        {
            // The backup is taken only after a successful save, so a failed save leaves the edits
            // marked as pending.
            if (await this.SaveItemAsync())
            {
                this.BackupItem();
            }
        }

        /// <summary>
        /// Compares the editable properties with the stored item field by field.
        /// </summary>
        private bool _IsCheckListItemChanged()
        {
            var isDoneChanged = this.Item.IsDone != this.IsDone;
            // Stays 0 when the note is null or cannot be parsed.
            decimal valParsed = default;
            if (this.Item.Note != null)
            {
                this.Item.Note.TryParseDecimal(out valParsed);
            }
            // A numeric item counts as changed when the parsed note differs from the entry, except
            // when the note is empty and no number is entered. An empty note with 3 entered counts
            // as a change; an empty note with an empty entry does not.
            bool isNumericChanged = this.IsNumeric && valParsed != this.NoteNumeric.Value && (!Item.Note.IsNullOrEmpty()
                || this.NoteNumeric == null || this.NoteNumeric.Value.HasValue);
            // Text counts as changed when it differs from the note, except when both are empty: a
            // null note and an empty entry do not count as a change.
            bool isNoteChanged = !this.IsNumeric && Item.Note != this.NoteText.Value
                && (!Item.Note.IsNullOrEmpty() || (this.NoteText == null || !this.NoteText.Value.IsNullOrEmpty()));
            // Only Boolean items compare the accomplished answer; a missing chip compares as null.
            bool isSwitchChanged = this.IsBoolean && this.Item.IsAccomplished != this.SelectedIsAccomplisedChip?.ItemValue;

            return this.Item != null && (isDoneChanged || isNumericChanged || isNoteChanged || isSwitchChanged);
        }

        protected override Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            // The yes and no chips are rebuilt on every navigation, and InitNewItemData later
            // selects one by value.
            this.BoolChipItems = new ObservableCollectionExt<ChipItem<bool>>
            {
                new ChipItem<bool>()
                {
                    Name = Localizer.GetText("Lbl_SwitchAccomplishedTrue"),
                    ItemValue = true
                },
                new ChipItem<bool>()
                {
                    Name = Localizer.GetText("Lbl_SwitchAccomplishedFalse"),
                    ItemValue = false
                },

            };
            // Present only when returning from the image editor; its absence keeps any result
            // still waiting.
            ImageEditorResult imageEditorResult = this.NavigationService
                .GetParameterValue<ImageEditorResult>(parameters);
            if (imageEditorResult != null)
            {
                this.ImageEditResult = imageEditorResult;
            }
            // When no item is passed, the current Item stays loaded.
            CheckListItem item = this.NavigationService.GetParameterValue<CheckListItem>(parameters);
            if (item is not null)
            {
                this.Item = item;
            }

            return Task.CompletedTask;
        }

        protected override async Task LoadItemToPropertiesAsync()
        {
            // A sketch from the image editor is stored before the items are reloaded, so the
            // attachment count includes it.
            if (this.ImageEditResult != null)
            {
                var attachments = await this._attachmentService.Value.GetAttachmentsAsync(Item, IndmAttachmentType.Attachment);
                IMediaInfo media = this._mediaService.Value.GetMediaInfo(this.ImageEditResult.Path, this.ImageEditResult.ImageName);
                string relativeSketchPath = await this._attachmentService.Value.GetRelativePath(this.ImageEditResult.Path);
                // A stored attachment whose path matches the edited image means an existing sketch
                // was edited, so it is updated instead of duplicated.
                var sketchAttachment = attachments?.FirstOrDefault(t => relativeSketchPath != null && t.LocalStoragePath == relativeSketchPath);
                if (sketchAttachment is null)
                {
                    // A new attachment needs an item with an Id.
                    if (this.Item?.Id is not null)
                    {
                        sketchAttachment = await this._attachmentService.Value.CreateAttachmentAsync(this.Item, media);
                    }
                    if (sketchAttachment is not null)
                    {
                        await this._attachmentService.Value.InsertAttachmentAsync(sketchAttachment);
                    }
                }
                else
                {
                    await this._attachmentService.Value.UpdateAttachmentAsync(sketchAttachment, media);
                }

                this.SetIsNotBusy();
                await this.RunSafe(this._attachmentService.Value.SyncAttachmentAsync(sketchAttachment),
                    Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                
                // Cleared so the same sketch is not stored again on a later load.
                this.ImageEditResult = null;
            }
            if (this.Item is not null)
            {
                // Reloads the related items first, so _InitNewItemData reads from the fresh list
                // at the new index.
                await this._LoadDataCommandExecute();
                await this._InitNewItemData();
                Logger.Log(AnalyticsName.DataLoad, $"{this.Items?.Count ?? 0} Checklist items loaded for Resource: {this.Item?.ResourceAllocationId ?? "null"}");
            }
        }

        /// <summary>
        /// Synchronizes checklists, then loads the items related to Item and places Item within
        /// them.
        /// </summary>
        private async Task _LoadDataCommandExecute()
        {
            if (this.Item is not null)
            {
                try
                {
                    this.SetIsBusy("");
                    await this._checkListService.Value.SyncAsync(false);
                    // Sorted by group name and then by sort sequence, which sets the order used by
                    // previous and next.
                    var items = (await this._checkListService.Value.GetRelatedCheckListItems(this.Item)).OrderBy(t => t.GroupDisplayName).ThenBy(t => t.SortSequence).ToList();
                    if (items is not null)
                    {
                        if (this.Items == null)
                        {
                            this.Items = new ObservableCollectionExt<CheckListItem>();
                        }
                        this.Items.Reset(items);
                        // The current item is found again by Id, so Item becomes the instance held
                        // in the fresh list.
                        var curItem = this.Items.FirstOrDefault(x => x.Id == this.Item.Id);

                        // IndexOf returns -1 when the item is not in the list.
                        this.SelectedIndex = this.Items.IndexOf(curItem);
                        this.Item = curItem;
                        this.Count = this.Items.Count;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged; Items and Item keep their previous values.
                    this.Logger.Log(AnalyticsName.Error, "CheckListRotatorViewModel.OnNavigatedTo failed to reset Items", ex, LogPriority.High);
                }
                finally
                {
                    this.SetIsNotBusy();
                }
            }
        }

        /// <summary>
        /// Rules are cleared first, so calling this once per item does not stack rules.
        /// </summary>
        protected override void AddValidations()
        {
            _noteText.Validations.Clear();
            _noteNumeric.Validations.Clear();

            // The text rule is always present, but ValidateItemCommandExecuteAsync checks it only
            // for mandatory text and pick-list items.
            _noteText.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_ChecklistNoteEmpty") });
            if (this.Item != null && this.Item.IsMandatory && this.IsNumeric)
            {
                // Only mandatory numeric items require a number; optional ones may stay empty.
                _noteNumeric.Validations.Add(new IsNotNullOrEmptyRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_ChecklistNoteEmpty") });
            }
            // The range rule applies to every numeric entry, mandatory or not.
            _noteNumeric.Validations.Add(new IsInAzureRangeRule<decimal?>
            {
                ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange")
            });
        }

        protected override Task ValidateItemCommandExecuteAsync()
        {

            // Mandatory items check their own input, while optional items check only the numeric
            // range.
            if (this.Item != null && this.Item.IsMandatory)
            {
                if (this.IsEditor || this.IsPickList)
                {
                    // A Boolean item has no note to check; its validity comes from the chip
                    // through IsAccomplishedValid.
                    if (this.Item.InputType == IndmChecklistItemType.Boolean)
                    {
                        this._noteText.IsValid = true;
                    }
                    else
                    {
                        this._noteText.Validate();
                    }
                }
                if (this.IsNumeric)
                {
                    this._noteNumeric.Validate();
                }
            }
            else
            {
                if (this.IsNumeric)
                {
                    this._noteNumeric.Validate();
                }
                // Optional items never fail on empty text.
                this._noteText.IsValid = true;
            }

            if (this.IsEditor || this.IsPickList)
            {
                this.RaisePropertyChanged(nameof(this.IsAccomplishedValid));
                // For example, a mandatory Boolean item with no chip chosen is invalid, and any
                // optional Boolean item is valid.
                this.IsValid = this.IsBoolean ? this.IsAccomplishedValid : this._noteText.IsValid;
            }
            if (this.IsNumeric)
            {
                // Numeric validity covers the range rule and, when mandatory, the not-empty rule.
                this.IsValid = this._noteNumeric.IsValid;
            }
            // The done button's IsEnabled binds CanBeDone, which follows IsValid.
            this.RaisePropertyChanged(nameof(this.CanBeDone));
            return Task.CompletedTask;
        }
        public override void Destroy()
        {
            // Item and Items are cleared after the base cleanup.
            base.Destroy();
            this.Item = null;
            this.Items = null;
        }


        #endregion Overrides
    }
}
