/*
 * Drives the detail screen for a single task: it holds the task, its contact person and short
 * previews of the task's attachments and of its system's documents. OnNavigatedTo takes the task
 * from the navigation parameters, loads the attachment preview, then resolves the contact, fills
 * in a blank system note, and for service tasks loads the system-document preview. Commands are
 * created lazily and cached in fields. They hand work to the map, contact and attachment services
 * or navigate to list and detail pages. Both document-tap handlers follow the same order: download
 * if needed, with the user's consent where required, then open the local copy or warn.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Services wrapped in Lazy are not resolved until their Value is first read, so a screen that
    /// never opens a document or map never creates those services.
    /// </summary>
    public class MyTaskDetailViewModel : BaseViewModel
    {
        private readonly Lazy<IMapService> _mapService;
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<IContactService> _contactService;
        private readonly Lazy<ISystemAttachmentService> _documentService;
        private readonly IServiceSystemService _systemService;

        private IMyTask _item;
        private IContact _contact;
        /// <summary>
        /// Both collections start empty rather than null, so bindings and the HasMore flags work
        /// before any load; the load methods still re-create them if they were set to null.
        /// </summary>
        private ObservableCollectionExt<IAttachment> _documents = new ObservableCollectionExt<IAttachment>();
        private ObservableCollectionExt<ISystemAttachment> _systemDocuments = new ObservableCollectionExt<ISystemAttachment>();

        private DelegateCommand _showSystemOnMapCommand;
        private DelegateCommand _showContactOnMapCommand;
        private DelegateCommand _showSystemDetailCommand;
        private DelegateCommand _callContactPersonCommand;
        private DelegateCommand _emailContactPersonCommand;
        private DelegateCommand _showOtherContactsCommand;
        private DelegateCommand _showAllDocumentsCommand;
        private DelegateCommand _showAllSystemDocumentsCommand;
        private DelegateCommand<Attachment> _documentTappedCommand;
        private DelegateCommand<ISystemAttachment> _systemDocumentTappedCommand;
        private DelegateCommand<string> _showWholeNoteCommand;

        public MyTaskDetailViewModel(BaseServices baseServices,
            Lazy<IMapService> mapService,
            Lazy<IAttachmentService> attachmentService,
            Lazy<ISystemAttachmentService> documentService,
            Lazy<IContactService> contactService,
            IServiceSystemService systemService) : base(baseServices)
        {
            // The four lazy wrappers are checked here so that a missing registration fails at
            // construction rather than on the first command; the system service goes through
            // Ensure.NotNull instead.
            _mapService = mapService ?? throw new ArgumentNullException(nameof(mapService));
            _attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            _documentService = documentService ?? throw new ArgumentNullException(nameof(documentService));
            _contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            _systemService = Ensure.NotNull(systemService, nameof(systemService));
        }

        public IMyTask Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        public IContact Contact
        {
            get => _contact;
            set => SetProperty(ref _contact, value);
        }

        /// <summary>
        /// Reads Item without a null check, so Item must be set before this is evaluated; a null
        /// ContactId makes the comparison null, which is not false, so the result is false.
        /// </summary>
        public bool HasContactPerson => Item.ContactId?.IsNullOrEmpty() == false;

        /// <summary>
        /// True whenever the preview holds any item, which after loading means the source had at
        /// least one attachment.
        /// </summary>
        public bool HasMoreDocuments => Documents?.Any() == true;

        public bool HasMoreSystemDocuments => SystemDocuments?.Any() == true;

        /// <summary>
        /// Refers to the task's own note, not the system note filled in during navigation; it is
        /// raised again after the system documents load.
        /// </summary>
        public bool HasNote => Item?.Note?.IsNullOrWhiteSpace() == false;

        public bool HasSystem => Item?.System != null;

        public ObservableCollectionExt<IAttachment> Documents
        {
            get => _documents;
            set => SetProperty(ref _documents, value);
        }

        public ObservableCollectionExt<ISystemAttachment> SystemDocuments
        {
            get => _systemDocuments;
            set => SetProperty(ref _systemDocuments, value);
        }

        /// <summary>
        /// CanExecute requires a non-empty system address; ObservesProperty makes Prism re-query it
        /// when that property path raises a change. Item itself must be non-null when CanExecute
        /// runs.
        /// </summary>
        public DelegateCommand ShowSystemOnMapCommand =>
            _showSystemOnMapCommand ?? (_showSystemOnMapCommand =
                new DelegateCommand(_ShowSystemCommandExecute, () => !string.IsNullOrEmpty(Item.System?.FullAddress))
                    .ObservesProperty(() => Item.System.FullAddress));

        /// <summary>
        /// Disabled until a contact with a non-empty address is loaded; re-evaluated as Contact or
        /// its address changes.
        /// </summary>
        public DelegateCommand ShowContactOnMapCommand =>
            _showContactOnMapCommand ?? (_showContactOnMapCommand =
                new DelegateCommand(_ShowContactCommandExecute, () => !string.IsNullOrEmpty(Contact?.FullAddress))
                    .ObservesProperty(() => Contact.FullAddress));

        public DelegateCommand ShowSystemDetailsCommand =>
            _showSystemDetailCommand ?? (_showSystemDetailCommand = new DelegateCommand(async () => await _ShowSystemDetailCommand()));

        /// <summary>
        /// ObservesProperty re-queries CanExecute when Contact is replaced, but no predicate is
        /// given, so the command stays enabled even while Contact is null.
        /// </summary>
        public DelegateCommand CallContactPersonCommand =>
            _callContactPersonCommand ?? (_callContactPersonCommand =
                new DelegateCommand(_CallContactPersonCommandExecute).ObservesProperty(() => Contact));

        public DelegateCommand EmailContactPersonCommand =>
            _emailContactPersonCommand ?? (_emailContactPersonCommand =
                new DelegateCommand(_EmailContactPersonCommandExecute));

        /// <summary>
        /// The whole task is passed on, so the contact list page works from the same task object as
        /// this screen.
        /// </summary>
        public DelegateCommand ShowOtherContactsCommand =>
            _showOtherContactsCommand ?? (_showOtherContactsCommand = new DelegateCommand(
                () => NavigationService.NavigateToAsync<IMyTask>("ContactListPage", Item)));

        public DelegateCommand ShowAllDocumentsCommand =>
            _showAllDocumentsCommand ?? (_showAllDocumentsCommand = new DelegateCommand(
                () => NavigationService.NavigateToAsync<IMyTask>("AttachmentListPage", Item)));

        /// <summary>
        /// Passes only Item.System; the system document list page is keyed by the system, not by
        /// the task.
        /// </summary>
        public DelegateCommand ShowAllSystemDocumentsCommand =>
            _showAllSystemDocumentsCommand ?? (_showAllSystemDocumentsCommand = new DelegateCommand(
                () => NavigationService.NavigateToAsync<IServiceSystem>("SystemAttachmentListPage", Item.System)));

        /// <summary>
        /// The parameter is the concrete Attachment type, unlike the IAttachment items in
        /// Documents; the bound item must be an Attachment for the handler to receive it.
        /// </summary>
        public DelegateCommand<Attachment> DocumentTappedCommand =>
            _documentTappedCommand ?? (_documentTappedCommand = new DelegateCommand<Attachment>(
                async attachment => await _DocumenTappedCommandExecute(attachment)));

        public DelegateCommand<ISystemAttachment> SystemDocumentTappedCommand =>
            _systemDocumentTappedCommand ?? (_systemDocumentTappedCommand = new DelegateCommand<ISystemAttachment>(
                async attachment => await _SystemDocumentTappedCommandExecute(attachment)));

        public DelegateCommand<string> ShowNoteCommand =>
            _showWholeNoteCommand ?? (_showWholeNoteCommand = new DelegateCommand<string>(async s => await _ShowNoteCommandExeucte(s)));

        private void _ShowSystemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show System on map");
            _mapService.Value.SearchOnMapAsync(Item.System?.FullAddress);
        }

        private void _ShowContactCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show Contact on map");
            _mapService.Value.SearchOnMapAsync(Contact?.FullAddress);
        }

        private async Task _ShowSystemDetailCommand()
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show System detail");
            // Navigates with the system Id, which is null when the task has no system.
            await NavigationService.NavigateToAsync<string>("SystemDetailPage", Item.System?.Id);
        }

        private void _CallContactPersonCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Call contact person");
            // DialToEnum.Any is passed as the dial target for the contact.
            _contactService.Value.CallAsync(Contact, DialToEnum.Any);
        }

        private void _EmailContactPersonCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Email contact person");
            _contactService.Value.Email(Contact);
        }

        private async Task _DocumenTappedCommandExecute(Attachment attachment)
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show document");

            // Downloading is only considered when the service reports it is needed. If neither
            // CanDownload overload allows it, the code falls through to the local-storage check,
            // which then normally shows the warning.
            if (await _attachmentService.Value.ShouldRequestDownloadAsync(attachment))
            {
                // The single-argument CanDownload covers downloads that can start without asking;
                // the overload with true covers those allowed only after the user confirms in the
                // dialog.
                if (_attachmentService.Value.CanDownload(attachment))
                {
                    // The busy indicator wraps only the download. If the download throws,
                    // SetIsNotBusy is skipped and the exception leaves the command handler.
                    SetIsBusy(Localizer.GetText(LocKeys.Bsy_Downloading));
                    await _attachmentService.Value.DownloadContentFromCloudAsync(attachment);
                    SetIsNotBusy();
                }
                else if (_attachmentService.Value.CanDownload(attachment, true))
                {
                    // Only an explicit Yes (true) downloads; No or a dismissed dialog returns
                    // without trying to open anything.
                    if (await ShowDialogAsync(Localizer.GetText(LocKeys.Dlg_Warning), Localizer.GetText(LocKeys.Dlg_QuestionDownloadAttachment), Localizer.GetText(LocKeys.Dlg_Yes), Localizer.GetText(LocKeys.Dlg_No)) == true)
                    {
                        SetIsBusy(Localizer.GetText(LocKeys.Bsy_Downloading));
                        await _attachmentService.Value.DownloadContentFromCloudAsync(attachment);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Opening is attempted only when a local copy exists, whether it was just downloaded
            // or was already stored; otherwise the user gets the cannot-open warning.
            if (await _attachmentService.Value.ExistsOnLocalStorage(attachment))
            {
                try
                {
                    await _attachmentService.Value.OpenAttachmentAsync(attachment);
                }
                catch (Exception e)
                {
                    // Errors from opening are caught and shown here, so a failed viewer launch
                    // does not escape the command.
                    await ShowExceptionAsync(e, Localizer.GetText("Open attachment failed."));
                    return;
                }
            }
            else
            {
                await ShowWarningAsync(Localizer.GetText(LocKeys.Dlg_CantOpenAttachment));
            }
        }

        private async Task _SystemDocumentTappedCommandExecute(ISystemAttachment document)
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show system document");

            // Same flow as the task-attachment handler, applied to system documents through the
            // system attachment service.
            if (await _documentService.Value.ShouldRequestDownloadAsync(document))
            {
                if (_documentService.Value.CanDownload(document))
                {
                    SetIsBusy(Localizer.GetText(LocKeys.Bsy_Downloading));
                    await _documentService.Value.DownloadContentFromCloudAsync(document);
                    SetIsNotBusy();
                }
                else if (_documentService.Value.CanDownload(document, true))
                {
                    if (await ShowDialogAsync(Localizer.GetText(LocKeys.Dlg_Warning), Localizer.GetText(LocKeys.Dlg_QuestionDownloadAttachment), Localizer.GetText(LocKeys.Dlg_Yes), Localizer.GetText(LocKeys.Dlg_No)) == true)
                    {
                        SetIsBusy(Localizer.GetText(LocKeys.Bsy_Downloading));
                        await _documentService.Value.DownloadContentFromCloudAsync(document);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (await _documentService.Value.ExistsOnLocalStorage(document))
            {
                try
                {
                    await _documentService.Value.OpenAttachmentAsync(document);
                }
                catch (Exception e)
                {
                    await ShowExceptionAsync(e, Localizer.GetText("Open document failed."));
                    return;
                }
            }
            else
            {
                await ShowWarningAsync(Localizer.GetText(LocKeys.Dlg_CantOpenAttachment));
            }
        }

        private async Task _ShowNoteCommandExeucte(string note)
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show whole note");
            // The note text is passed under NavigationParameterKey.Note rather than as the default
            // parameter used by the other navigations.
            await NavigationService.NavigateToAsync("NotePage", NavigationParameterKey.Note, note);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A task in the parameters replaces Item; without one the current Item is kept, so
            // returning to this page reloads the same task.
            var item = NavigationService.GetParameterValue<IMyTask>(parameters);
            if (item != null)
            {
                Item = item;
            }

            // Everything below needs a task with a non-empty Id; otherwise nothing is loaded and
            // the collections keep their current contents.
            if (Item != null && Item.Id.IsNullOrEmpty() == false)
            {
                // The attachment preview is awaited first, so its busy indicator ends before
                // contact and system data are fetched.
                await _LoadDocuments();

                if (Item.ContactId.IsNullOrEmpty() == false)
                {
                    Contact = await _contactService.Value.GetContactAsync(Item.ContactId);

                    // A missing contact triggers one synchronization and a single retry; if it is
                    // still not found, Contact stays null and the contact commands have nothing to
                    // act on.
                    if (Contact == null)
                    {
                        await _contactService.Value.SynchronizeAsync();
                        Contact = await _contactService.Value.GetContactAsync(Item.ContactId);
                    }
                }

                // The system is fetched only to fill in a blank note, and only its Note is copied
                // onto the existing Item.System object; other fields of the fetched system are
                // ignored.
                if (Item.System?.Id != null && Item.System.Note.IsNullOrWhiteSpace())
                {
                    var system = await _systemService.GetServiceSystem(Item.System.Id);

                    Item.System.Note = system.Note;
                }

                // System documents are loaded only for service tasks, so for other tasks
                // SystemDocuments keeps its current contents.
                if (Item?.IsService == true)
                {
                    await _LoadSystemDocuments();

                    RaisePropertyChanged(nameof(HasNote));
                }
            }
        }

        private async Task _LoadSystemDocuments()
        {
            // Reads Item.System without a check, so a service task is expected to carry a system.
            if (_documentService == null) return;

            SetIsBusy(Localizer.GetText(LocKeys.Bsy_Loading));

            try
            {
                var systemDocuments = await _documentService.Value.GetAttachmentsAsync(Item.System);

                // The preview is capped at three items. For example, five documents put the first
                // three into SystemDocuments and HasMoreSystemDocuments becomes true; no documents
                // clear the collection and the flag is false.
                if (systemDocuments.Any())
                {
                    if (SystemDocuments == null)
                        SystemDocuments = new ObservableCollectionExt<ISystemAttachment>();

                    var documents = systemDocuments.Take(3).ToList();

                    SystemDocuments.Reset(documents);
                }
                else
                {
                    if (SystemDocuments == null)
                        SystemDocuments = new ObservableCollectionExt<ISystemAttachment>();
                    else
                        SystemDocuments.Clear();
                }

            }
            catch (Exception e)
            {
                // A load failure is logged with high priority and shown to the user, and the
                // collection keeps its previous contents.
                Logger.Log(AnalyticsName.DataLoad, "Load of System Documents failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText(LocKeys.Err_DataLoadFailed));                
            }
            finally
            {
                // Runs on success and failure alike, so the busy state is always cleared and the
                // HasMore flag re-read after a load attempt.
                SetIsNotBusy();
                RaisePropertyChanged(nameof(HasMoreSystemDocuments));
            }
        }

        private async Task _LoadDocuments()
        {
            if (_attachmentService == null) return;

            SetIsBusy(Localizer.GetText(LocKeys.Bsy_Loading));

            try
            {
                // Only attachments of type IndmAttachmentType.Attachment belonging to the task's
                // order item are requested.
                var documents = await _attachmentService.Value.GetAttachmentsAsync(Item.OrderItem, IndmAttachmentType.Attachment);

                if (documents.Any())
                {
                    if (Documents == null)
                        Documents = new ObservableCollectionExt<IAttachment>();

                    // As with system documents, at most three attachments are shown; the full list
                    // is reached through ShowAllDocumentsCommand.
                    Documents.Reset(documents.Take(3));
                }
                else
                {
                    // An empty result clears an existing collection in place, keeping the same
                    // instance bound to the view.
                    if (Documents != null)
                        Documents.Clear();
                    else
                        Documents = new ObservableCollectionExt<IAttachment>();
                }
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load of Documents failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText(LocKeys.Err_DataLoadFailed));
            }
            finally
            {
                SetIsNotBusy();
                RaisePropertyChanged(nameof(HasMoreDocuments));
            }
        }

        /// <summary>
        /// Clears the cached commands and the Documents collection before the base teardown;
        /// reading a cleared command property afterwards builds a new command.
        /// </summary>
        public override void Destroy()
        {
            _showSystemOnMapCommand = null;
            _showSystemDetailCommand = null;
            _callContactPersonCommand = null;
            _emailContactPersonCommand = null;
            _showOtherContactsCommand = null;
            _showAllDocumentsCommand = null;
            _documentTappedCommand = null;
            _systemDocumentTappedCommand = null;
            // After this Documents is null, so RaiseCollectionsChanged must not be called once the
            // view model is destroyed.
            Documents = null;
            base.Destroy();
        }

        public void RaiseCollectionsChanged()
        {
            // Odrazi se promjena kolekcija
            var items = Documents.ToList();
            Documents.Reset(items);
            var systemItems = SystemDocuments.ToList();
            SystemDocuments.Reset(systemItems);
        }
    }
}
