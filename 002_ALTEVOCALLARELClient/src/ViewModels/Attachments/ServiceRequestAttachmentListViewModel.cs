/*
 * Lists the attachments of one service request on top of the shared attachment base view model.
 * Navigation supplies the request, then LoadItemsCommand runs, and LoadItemsAsync replaces Items
 * with the attachments fetched for that request. Creating, naming and editing attachments all go
 * through the same request. Editing is allowed only for an editable request, and the edit command
 * hands the first selected item to the edit page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    public class ServiceRequestAttachmentListViewModel : BaseAttachmentViewModel<IServiceRequestAttachmentService, IServiceRequestAttachment>
    {
        #region Fields
        private readonly IFileSystemHelper _fileSystemHelper;

        private IServiceRequest _serviceRequest;

        #endregion

        #region Properties
        public IServiceRequest ServiceRequest
        {
            get => _serviceRequest;
            set => SetProperty(ref _serviceRequest, value);
        }

        #endregion
        public ServiceRequestAttachmentListViewModel(
            BaseServices baseServices,
            ISortSettings sortSettings,
            Lazy<IMediaService> mediaService,
            Lazy<Xamarin.Essentials.Interfaces.IConnectivity> connectivity,
            IServiceRequestAttachmentService attachmentService,
            Lazy<IFileNameService> fileNameService,
            ISyncService syncService,
            IFileSystemHelper fileSystemHelper)
            : base(baseServices, sortSettings, mediaService, connectivity, attachmentService, fileNameService, syncService, fileSystemHelper)
        {
            _fileSystemHelper = Ensure.NotNull(fileSystemHelper, nameof(fileSystemHelper));
            SortGroupId = PredefinedSortGroup.SortGroupAttachmentsId;
            // An item matches when the search text is empty, or when the text occurs, ignoring
            // case, in its name or note; SearchText is lowered only after the empty check has
            // passed.
            SearchPredicate =
                t =>
                    string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                    t.Note.ToLowerSafe().Contains(SearchText.ToLower());
        }


        protected override string GetProposedSaveTargetName()
        {
            // Expects ServiceRequest to be set; a request without a name gives an empty proposed
            // name.
            return ServiceRequest.Name ?? "";
        }

        /// <summary>
        /// With a null request the comparison is false, so nothing is editable until navigation
        /// supplies one.
        /// </summary>
        protected override bool CanEdit => (ServiceRequest?.IsEditable == true);
        /// <summary>
        /// Syncing needs a request and no operation in progress.
        /// </summary>
        protected override bool CanSync => (ServiceRequest != null && IsNotBusy);

        protected override async Task<IServiceRequestAttachment?> CreateAttachment(IMediaInfo media)
        {
            return await AttachmentService.CreateAttachmentAsync(ServiceRequest, media);
        }

        protected override async Task LoadItemsAsync()
        {
            if (ServiceRequest is not null)
            {
                var itemList = await AttachmentService.GetAttachmentsAsync(ServiceRequest);
                // A null result leaves the current items in place instead of clearing them.
                if (itemList != null)
                {
                    Items.Reset(itemList);
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            var serviceRequest = NavigationService.GetParameterValue<IServiceRequest>(parameters);
            // Without the parameter, the request already held is kept, so the list reloads for
            // that request.
            if (serviceRequest is not null)
            {
                ServiceRequest = serviceRequest;
            }

            // Runs after the request is set, because loading reads ServiceRequest.
            LoadItemsCommand.Execute();
        }

        /// <summary>
        /// Names for new media come from the file name service for the current request; the counter
        /// flag is passed through unchanged.
        /// </summary>
        protected override async Task<MediaNameOptions?> GetMediaNameOptions(MediaTypeEnum mediaType,
            bool hasToReplaceCounter = true) => await FileNameService.Value.GetMediaNameOptionsFor(ServiceRequest,
            mediaType, hasToReplaceCounter);


        protected override async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Edit");
            // Both guards show a message and stop before anything is deselected or opened.
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"));
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation));
                return;
            }

            // Only the first selected item is edited, and it is deselected before the edit page
            // opens.
            var selItem = Items?.FirstOrDefault(t => t.IsSelected);
            if (selItem != null)
            {
                selItem.IsSelected = false;
                // The edit page receives the item, its request and the current sort descriptors
                // for this list's sort group.
                IAttachmentEditPageNavigationArgument navArgs =
                    new AttachmentEditPageNavigationArgument(selItem, ServiceRequest,
                        _sortSettings.GetSfListSortDescriptors(SortGroupId));
                await NavigationService.NavigateToAsync<IAttachmentEditPageNavigationArgument>("AttachmentEditPage",
                    navArgs);
            }
        }
    }
}
