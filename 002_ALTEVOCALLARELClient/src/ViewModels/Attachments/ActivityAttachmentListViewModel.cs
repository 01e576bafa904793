/*
 * Shows and manages the attachments of one activity. OnNavigatedTo takes the activity from the
 * navigation parameters, stores it in Activity and then runs LoadItemsCommand. LoadItemsAsync
 * fills Items from the attachment service for that activity. The same Activity is used to propose
 * save names, compute media name options, create new attachments and build the edit-page argument,
 * so most members expect it to be set first. Text search matches an attachment's name or note
 * without regard to case.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Essentials.Interfaces;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    public class ActivityAttachmentListViewModel : BaseAttachmentViewModel<IActivityAttachmentService, IActivityAttachment>
    {
        private IActivity _activity;
        public IActivity Activity { get => _activity; set => SetProperty(ref _activity, value); }

        public ActivityAttachmentListViewModel(BaseServices baseServices,
            ISortSettings sortSettings,
            Lazy<IMediaService> mediaService,
            Lazy<IConnectivity> connectivity,
            IActivityAttachmentService attachmentService,
            Lazy<IFileNameService> fileNameService,
            ISyncService syncService,
            IFileSystemHelper fileSystemHelper) : base(baseServices, sortSettings, mediaService, connectivity, attachmentService, fileNameService, syncService, fileSystemHelper)
        {
            SortGroupId = PredefinedSortGroup.SortGroupAttachmentsId;
            // An empty search keeps every item; otherwise the lowered name or note must contain
            // the lowered text, so "Inv" matches a name "invoice.pdf". Short-circuiting means
            // SearchText.ToLower() is only reached when SearchText is non-empty.
            SearchPredicate = (t) => string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower()) || t.Note.ToLowerSafe().Contains(SearchText.ToLower());
        }

        protected override string GetProposedSaveTargetName()
        {
            // Activity must be non-null here; a null name gives an empty proposed name.
            return Activity.Name ?? "";
        }
        /// <summary>
        /// Editing needs a stored activity with a non-empty Id; a null Activity yields false
        /// through the null-conditional.
        /// </summary>
        protected override bool CanEdit => !string.IsNullOrEmpty(Activity?.Id);

        protected override bool CanSync => true;

        protected override async Task<IActivityAttachment> CreateAttachment(IMediaInfo media)
        {
            return await AttachmentService.CreateAttachmentAsync(Activity, media);
        }

        protected override async Task LoadItemsAsync()
        {
            // With no activity nothing is queried and Items keeps its current contents.
            if (Activity is not null)
            {
                var attachments = await AttachmentService.GetAttachmentsAsync(Activity);
                // A null result leaves the previous list in place instead of clearing it.
                if (attachments is not null)
                    Items.Reset(attachments);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var activity = NavigationService.GetParameterValue<IActivity>(parameters);
            // When the parameter is absent, the previously stored activity is kept and reloaded.
            if (activity is not null)
                Activity = activity;
            LoadItemsCommand.Execute();
        }

        protected override async Task<MediaNameOptions> GetMediaNameOptions(MediaTypeEnum mediaType, bool calculateCounter = true)
        {
            return await FileNameService.Value.GetMediaNameOptionsFor(Activity, mediaType, calculateCounter);
        }
        protected override async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{this.GetType().Name} - Edit", null, ALTEVO.CALLAREL.Client.Logging.Abstractions.LogLevel.Information);

            // Editing is refused while any selected document is synchronizing, checked before the
            // pending-operation guard, so that message takes precedence.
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

            // Only the first selected attachment is edited, even when several are selected.
            var t = Items?.FirstOrDefault(t => t.IsSelected);
            if (t != null)
            {
                // The item is deselected before navigating, so it is no longer selected on return.
                t.IsSelected = false;
                // The current sort descriptors for this sort group travel with the item and
                // activity to the edit page.
                var arg = new AttachmentEditPageNavigationArgument(t, Activity, _sortSettings.GetSfListSortDescriptors(SortGroupId));
                await NavigationService.NavigateToAsync<IAttachmentEditPageNavigationArgument>("AttachmentEditPage", arg);
            }
        }
    }
}
