/*
 * Shows one service system in detail. On navigation it takes the system ID passed as a string,
 * synchronizes systems under a busy message, fetches the system and then loads its attachments,
 * keeping at most three for display and flagging whether more exist. Commands open the system's
 * address on a map, go to the full attachment list with the current item, show a note on its own
 * page, or open a tapped attachment. Opening may first download the file, asking the user when the
 * service allows the download only in its second mode. A file is opened only if it ends up on
 * local storage.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Service system detail model.
    /// </summary>
    public class SystemDetailViewModel : BaseViewModel
    {
        private readonly IServiceSystemService _serviceSystemService;

        private readonly ISystemAttachmentService _documentService;

        private readonly IMapService _mapService;
        private IServiceSystem _item;
        /// <summary>
        /// True when the system has more attachments than the three kept in SystemDocuments.
        /// </summary>
        private bool _hasMoreSystemDocuments;

        private DelegateCommand _showSystemOnMapCommand;
        private DelegateCommand _showAllSystemDocumentsCommand;
        private DelegateCommand<SystemAttachment> _systemDocumentTappedCommand;
        private DelegateCommand<string> _showWholeNoteCommand;

        private ObservableCollectionExt<ISystemAttachment> _systemDocuments = new ObservableCollectionExt<ISystemAttachment>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDetailViewModel"/> class.
        /// </summary>
        /// <param name="baseServices">Set of basic our services.</param>
        /// <param name="documentService">Document service.</param>
        /// <param name="serviceSystemService">Service system service.</param>
        /// <param name="mapService">Map service for navigation.</param>
        public SystemDetailViewModel(BaseServices baseServices, ISystemAttachmentService documentService, IServiceSystemService serviceSystemService, IMapService mapService)
            : base(baseServices)
        {
            _serviceSystemService = Ensure.NotNull(serviceSystemService, nameof(serviceSystemService));
            _documentService = Ensure.NotNull(documentService, nameof(documentService));
            _mapService = Ensure.NotNull(mapService, nameof(mapService));
        }

        /// <summary>
        /// Gets or sets detail of model.
        /// </summary>
        public IServiceSystem Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether exists more system documents not shown.
        /// </summary>
        public bool HasMoreSystemDocuments
        {
            get => _hasMoreSystemDocuments;
            set => SetProperty(ref _hasMoreSystemDocuments, value);
        }

        /// <summary>
        /// Gets If system has documents.
        /// </summary>
        public bool HasSystemDocuments => SystemDocuments?.Any() == true;

        /// <summary>
        /// Gets or sets the service system documents.
        /// </summary>
        public ObservableCollectionExt<ISystemAttachment> SystemDocuments
        {
            get => _systemDocuments;
            set => SetProperty(ref _systemDocuments, value);
        }

        /// <summary>
        /// Command to show service system on a map.
        /// </summary>
        public DelegateCommand ShowSystemOnMapCommand =>
            _showSystemOnMapCommand ?? (_showSystemOnMapCommand = new DelegateCommand(_ShowSystemCommandExecute, ()
                => !string.IsNullOrEmpty(Item?.FullAddress))
                .ObservesProperty(() => Item.FullAddress));

        /// <summary>
        /// Command to show all system documents.
        /// </summary>
        public DelegateCommand ShowAllSystemDocumentsCommand =>
            _showAllSystemDocumentsCommand ?? (_showAllSystemDocumentsCommand = new DelegateCommand(()
                => NavigationService.NavigateToAsync("SystemAttachmentListPage", Item)));

        /// <summary>
        /// Command to show system document.
        /// </summary>
        public DelegateCommand<SystemAttachment> SystemDocumentTappedCommand =>
            _systemDocumentTappedCommand ?? (_systemDocumentTappedCommand = new DelegateCommand<SystemAttachment>(async (a)
                => await _SystemDocumentTappedCommandExecute(a)));

        /// <summary>
        /// Command to show whole note in dialog.
        /// </summary>
        public DelegateCommand<string> ShowNoteCommand =>
            _showWholeNoteCommand ?? (_showWholeNoteCommand = new DelegateCommand<string>(async (s)
                => await _ShowNoteCommandExecute(s)));

        /// <summary>
        /// Command to show system location on a map.
        /// </summary>
        private void _ShowSystemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "SystemDetailViewModel - Show System on map");
            // Reached through the command, whose CanExecute has already required a non-empty
            // address.
            _mapService.SearchOnMapAsync(Item.FullAddress);
        }

        /// <summary>
        /// Open system attachment.
        /// </summary>
        /// <param name="document">SystemDocument instance to open.</param>
        /// <returns>Task with async function.</returns>
        private async Task _SystemDocumentTappedCommandExecute(SystemAttachment document)
        {
            Logger.LogActivity(AnalyticsName.Command, "SystemDetailViewModel - Show system document");

            // When a download is needed, one allowed by the one-argument CanDownload starts at
            // once, while one allowed only by CanDownload(document, true) needs the user's
            // consent, and declining ends the method without opening anything. If neither check
            // passes, nothing is downloaded and the local storage check below decides.
            if (await _documentService.ShouldRequestDownloadAsync(document))
            {
                if (_documentService.CanDownload(document))
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    await _documentService.DownloadContentFromCloudAsync(document);
                    SetIsNotBusy();
                }
                else if (_documentService.CanDownload(document, true))
                {
                    if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_QuestionDownloadAttachment"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                    {
                        SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                        await _documentService.DownloadContentFromCloudAsync(document);
                        SetIsNotBusy();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Runs after any download, so a file fetched just now is opened here; a file still
            // missing produces a warning instead.
            if (await _documentService.ExistsOnLocalStorage(document))
            {
                try
                {
                    await _documentService.OpenAttachmentAsync(document);
                }
                catch (Exception e)
                {
                    // Errors while opening are shown to the user rather than leaving the command.
                    await ShowExceptionAsync(e, Localizer.GetText("Open document failed."));
                }
            }
            else
            {
                await ShowWarningAsync(Localizer.GetText("Dlg_CantOpenAttachment"));
            }
        }

        /// <summary>
        /// Command to show whole note in a dialog.
        /// </summary>
        /// <param name="note">Note to show.</param>
        /// <returns>Task.</returns>
        private async Task _ShowNoteCommandExecute(string note)
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskDetailViewModel - Show whole note");

            // The note text travels as a navigation parameter under the Note key; nothing is
            // loaded here.
            await NavigationService.NavigateToAsync("NotePage", NavigationParameterKey.Note, note);
        }

        /// <summary>
        /// Screen navigated to.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            // The expected parameter is the system ID as a string, as sent by SystemListViewModel;
            // without it the page stays empty and nothing is synchronized.
            var value = NavigationService.GetParameterValue<string>(parameters);

            if (value != null)
            {
               // Synchronizes first under a busy message, so the lookup below reads current data.
               await RunSafe(_serviceSystemService.SynchronizeAsync(), Localizer.GetText("Bsy_Loading"));

                // Item must be set before attachments load, because the attachment query takes it
                // as its argument.
                Item = await _serviceSystemService.GetServiceSystem(value);
                await _LoadSystemDocuments();
            }
        }

        /// <summary>
        /// Load up to three documents to detail.
        /// </summary>
        /// <returns>Async function.</returns>
        private async Task _LoadSystemDocuments()
        {
            if (_documentService == null)
            {
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_Loading"));

            try
            {
                var attachments = await _documentService.GetAttachmentsAsync(Item);
                if (attachments.Any())
                {
                    if (SystemDocuments == null)
                    {
                        SystemDocuments = new ObservableCollectionExt<ISystemAttachment>();
                    }

                    // Example: five attachments give three entries and HasMoreSystemDocuments
                    // true; exactly three give three entries and false.
                    HasMoreSystemDocuments = attachments.Count > 3;
                    var agentDocuments = attachments.Take(3).ToList();
                    SystemDocuments.Reset(agentDocuments);
                }
                else if (SystemDocuments == null)
                {
                    // With no attachments the list is created or emptied, so a previous system's
                    // documents do not remain on screen.
                    SystemDocuments = new ObservableCollectionExt<ISystemAttachment>();
                }
                else
                {
                    SystemDocuments.Clear();
                }
            }
            catch (Exception e)
            {
                // A load failure is logged with high priority and also shown; the busy state and
                // HasSystemDocuments are still updated in finally.
                Logger.Log(AnalyticsName.DataLoad, "Load of System Documents failed.", e, Logging.Abstractions.LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_DataLoadFailed"));
            }
            finally
            {
                SetIsNotBusy();
                RaisePropertyChanged(nameof(HasSystemDocuments));
            }
        }

        public void RaiseCollectionsChanged()
        {
            // ToList takes a snapshot, so Reset is not handed the very collection it is refilling;
            // refilling with the same items makes bound views draw them again.
            var list = SystemDocuments.ToList();
            SystemDocuments.Reset(list);
        }
    }
}
