/*
 * Lists activities, either all of them or only those of the service request passed in navigation
 * parameters, and lets the user open, add, delete and send them. The activity service is resolved
 * lazily and first used when items load or a command runs. Sending all or selected activities runs
 * in a fixed order: send, then synchronize, then look for unsent attachments and offer to upload
 * them. The Can... flags are computed from IsBusy and per-item flags, and they are raised again
 * whenever the items collection changes, so the command buttons bound to them update.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// ViewModel for activity list page.
    /// </summary>
    public class ActivityListViewModel : BaseListViewModel<IActivity>
    {
        #region Backing Fields

        /// <summary>
        /// A null value means the list is not scoped to a service request, which changes how
        /// activities are loaded and created.
        /// </summary>
        private IServiceRequest _serviceRequest = null;
        private DelegateCommand<IActivity> _itemTappedCommand;
        private DelegateCommand _addActivityCommand;
        private DelegateCommand _deleteActivityCommand;
        private DelegateCommand _sendActivitiesCommand;
        private DelegateCommand _sendSelectedActivitiesCommand;

        #endregion

        #region Services

        /// <summary>
        /// Activity service object.
        /// </summary>
        private Lazy<IActivityService> ActivityService { get; }

        /// <summary>
        /// Attachment service object.
        /// </summary>
        private IActivityAttachmentService AttachmentService { get; }

        #endregion
        #region Ctors

        /// <summary>
        /// Inicializes a new instance of the <see cref="ActivityListViewModel"/> class.
        /// </summary>
        /// <param name="baseServices">Base services.</param>
        /// <param name="sortSettings">Sort settings.</param>
        /// <param name="activityService">Activity service.</param>
        /// <param name="attachmentService">Activity attachment service.</param>
        public ActivityListViewModel(BaseServices baseServices, ISortSettings sortSettings, Lazy<IActivityService> activityService, IActivityAttachmentService attachmentService)
            : base(baseServices, sortSettings)
        {
            // The Lazy wrapper is checked here, but the service inside it is not created until
            // .Value is first read in a command or in loading.
            Ensure.NotNull(activityService);

            ActivityService = activityService;
            // Unlike the check above, the result of Ensure.NotNull is used here as the assigned
            // value.
            AttachmentService = Ensure.NotNull(attachmentService, nameof(attachmentService));

            // Selects the activity sort group, so sorting uses the activity settings rather than
            // those of another list.
            SortGroupId = PredefinedSortGroup.SortGroupActivitiesId;

            // An item is rejected only when search text is present and none of name, note,
            // processor full name, order reference or customer display name contains it, ignoring
            // case. For example, the text "Abc" is lowered to "abc", so a note "ABC-12" matches. A
            // null processor or order reference counts as not matching.
            this.SearchPredicate = (t) =>
            {
                if (!string.IsNullOrEmpty(SearchText) && !t.Name.ToLowerSafe().Contains(SearchText.ToLower()) &&
                    !t.Note.ToLowerSafe().Contains(SearchText.ToLower()) &&
                    (t.Processor == null || !t.Processor.FullName.ToLowerSafe().Contains(SearchText.ToLower())) &&
                    (t.OrderReference == null || !t.OrderReference.ToLowerSafe().Contains(SearchText.ToLower())) &&
                    !t.CustomerDisplayName.ToLowerSafe().Contains(SearchText.ToLower()))
                { return false; }
                // Reached when the search text is empty or at least one field matched.
                return true;
            };
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets or sets activity items collection.
        /// </summary>
        private ObservableCollectionExt<IActivity> _items = new ObservableCollectionExt<IActivity>();

        /// <summary>
        /// Gets or sets activity items collection.
        /// </summary>
        public override ObservableCollectionExt<IActivity> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// Gets or sets service request from which this ViewModel can be opened.
        /// </summary>
        public IServiceRequest ServiceRequest
        {
            get => _serviceRequest;
            set => SetProperty(ref _serviceRequest, value);
        }

        /// <summary>
        /// Can user delete activities?.
        /// </summary>
        public bool CanDeleteActivities
        {
            // True only when the view model is not busy and at least one item is both selected and
            // deletable. DeleteActivityCommand uses this as its can-execute.
            get => !IsBusy && Items != null && Items.Any(t => t.IsSelected && t.CanDelete);
        }

        /// <summary>
        /// Can user send selected activities?.
        /// </summary>
        public bool CanSendSelectedActivities
        {
            // Same rule as delete, but each qualifying item must be selected and ready to send.
            get => !IsBusy && Items != null && Items.Any(t => t.IsSelected && t.IsReadyToSend);
        }

        /// <summary>
        /// Can user send all activities.
        /// </summary>
        public bool CanSendActivities
        {
            // Ignores selection: one ready-to-send item anywhere in the list is enough.
            get => !IsBusy && Items != null && Items.Any(t => t.IsReadyToSend);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Returns command which handles activity selection.
        /// </summary>
        public DelegateCommand<IActivity> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IActivity>(async (a) => await _ItemTappedCommandExecute(a)));

        /// <summary>
        /// Returns command which add activity.
        /// </summary>
        public DelegateCommand AddActivityCommand =>
            _addActivityCommand ?? (_addActivityCommand = new DelegateCommand(async () => await _AddActivityCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));

        /// <summary>
        /// Returns command which deletes selected activities.
        /// </summary>
        public DelegateCommand DeleteActivityCommand =>
            _deleteActivityCommand ?? (_deleteActivityCommand = new DelegateCommand(async () => await _DeleteActivityCommandExecute(), () => CanDeleteActivities)
                    .ObservesProperty(() => IsBusy)
                    .ObservesProperty(() => IsAnySelected)
                    .ObservesProperty(() => CanDeleteActivities));

        /// <summary>
        /// Returns command which sends all activities to server.
        /// </summary>
        public DelegateCommand SendActivitiesCommand =>
            _sendActivitiesCommand ?? (_sendActivitiesCommand = new DelegateCommand(async () => await _SendActivitiesCommandExecute(), () => CanSendActivities)
                    .ObservesProperty(() => IsBusy));

        /// <summary>
        /// Returns command which sends selected acitivities to server.
        /// </summary>
        public DelegateCommand SendSelectedActivitiesCommand =>
            _sendSelectedActivitiesCommand ?? (_sendSelectedActivitiesCommand = new DelegateCommand(async () => await _SendSelectedActivitiesCommandExecute())
                .ObservesProperty(() => IsBusy)
                .ObservesProperty(() => IsAnySelected)
                .ObservesCanExecute(() => CanSendSelectedActivities));

        #endregion

        #region Private

        /// <summary>
        /// Executes command which opens selected activity.
        /// </summary>
        /// <param name="activity">Selected activity.</param>
        private async Task _ItemTappedCommandExecute(IActivity activity)
        {
            // Opening the edit page happens only when SelectMode is Multiple; in any other mode
            // this handler does nothing with the tap.
            if (SelectMode == SelectionMode.Multiple)
            {
                if (activity != null
                )
                {
                    Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Open");
                    // The tapped activity itself is passed as the navigation parameter to the edit
                    // page.
                    await NavigationService.NavigateToAsync("ActivityEditPage", activity);
                }
            }
        }

        /// <summary>
        /// Executes command which add new activity.
        /// </summary>
        private async Task _AddActivityCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Add");

            // AddActivityCommand observes IsBusy, so the button is disabled while the activity is
            // created and a second tap cannot start another creation.
            SetIsBusy();

            Result<IActivity> result;

            // Without a service request, a standalone activity is created; otherwise the new
            // activity is created for the current request.
            if (ServiceRequest == null)
            {
                result = await ActivityService.Value.CreateActivityAsync();
            }
            else
            {
                result = await ActivityService.Value.CreateActivityAsync(ServiceRequest);
            }


            // Busy is cleared before navigating or showing the error, so neither the next page nor
            // the message opens under a busy state.
            SetIsNotBusy();

            if (result.IsSuccess)
            {
                await NavigationService.NavigateToAsync("ActivityEditPage", result.Value);
            }
            else
            {
                await this.ShowResultAsync(result);
            }
        }

        /// <summary>
        /// Executes command which deletes activity.
        /// </summary>
        private async Task _DeleteActivityCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Delete");

            // Deleted items are collected and removed after the loop, because removing from Items
            // while the Where query enumerates it would break the enumeration.
            List<IActivity> toRemove = new List<IActivity>();

            foreach (IActivity item in Items.Where(t => t.IsSelected && t.CanDelete))
            {
                // Busy is set inside the loop, so when no item qualifies it is never set;
                // SetIsNotBusy after the loop still runs.
                SetIsBusy(Localizer.GetText("Bsy_Deleting"));

                var result = await ActivityService.Value.DeleteActivityAsync(item);

                // A failed delete shows its message and moves on to the next item. The failed item
                // is not added to toRemove, so it stays in the list.
                if (result.IsFailed)
                {
                    await this.ShowResultAsync(result);
                    continue;
                }

                toRemove.Add(item);
            }

            // Removing the whole batch at once raises a single Reset notification instead of one
            // per item.
            Items?.RemoveRange(toRemove, NotifyCollectionChangedAction.Reset);

            SetIsNotBusy();
        }

        /// <summary>
        /// Executes command which sends takss to server.
        /// </summary>
        private async Task _SendActivitiesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Send");

            // The whole Items collection is handed to the service. The command can execute only
            // when at least one item is ready to send.
            SetIsBusy(Localizer.GetText("Bsy_SendingActivity"));

            var result = await ActivityService.Value.SendActivitiesAsync(Items);

            // Busy is cleared before synchronizing because _SyncData passes its own busy text to
            // RunSafe.
            SetIsNotBusy();

            if (result.IsSuccess)
            {
                // Synchronization runs before the attachment check. The check receives every item
                // in the list, not only the ones that were sent.
                await _SyncData();
                await CheckUnSyncedAttachments(Items);
                
            }
            else
            {
                await this.ShowResultAsync(result);
            }
        }

        /// <summary>
        /// Executes command which send selected tasks to server.
        /// </summary>
        private async Task _SendSelectedActivitiesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Send");

            // ToList takes a snapshot, so the same activities are both sent and checked for
            // attachments even if the selection changes while the calls are running.
            var itemsToSend = Items.Where(t => t.IsSelected && t.IsReadyToSend).ToList();

            var result = await ActivityService.Value.SendActivitiesAsync(itemsToSend);

            if (result.IsSuccess)
            {
                await _SyncData();
                // Only the activities that were actually sent are checked for pending attachments.
                await CheckUnSyncedAttachments(itemsToSend);
                
            }
            else
            {
                await this.ShowResultAsync(result);
            }
        }

        /// <summary>
        /// Informs user about unsynced attachments, which will be lost on server, if activity will be sent
        /// </summary>
        private async Task CheckUnSyncedAttachments(IEnumerable<IActivity> itemsToSend)
        {
            // Attachments are read one activity at a time, and only those whose CloudStatus is
            // ToUpload are kept.
            var attachmentsToUpload = new List<IActivityAttachment>();
            foreach (IActivity item in itemsToSend)
            {
                var attachments = (await AttachmentService.GetAttachmentsAsync(item)).ToList();
                attachmentsToUpload.AddRange(attachments.Where(x => x.CloudStatus == DataModelLocal.AttachmentCloudStatus.ToUpload));
            }
            // No dialog is shown when nothing is pending. For example, two activities with 1 and 2
            // pending attachments give a count of 3, which is passed into the localized question.
            if (attachmentsToUpload.Any())
            {
                // The upload starts only when the dialog returns true for the Yes/No question.
                if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_QuestionSendActivity_AttachmentsNotUploaded", attachmentsToUpload.Count), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    // Only the pending attachments collected above are passed to the sync, with
                    // the synchronizing busy text and the sync-failed error text.
                    await RunSafe(AttachmentService.SyncAttachmentsAsync(attachmentsToUpload), Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        /// <summary>
        /// Synchronize data with server.
        /// </summary>
        private async Task _SyncData()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Synchronize");

            // RunSafe receives the synchronize task together with the busy and error texts.
            await RunSafe(ActivityService.Value.SynchronizeAsync(), Localizer.GetText("Bsy_Synchronizing"), Localizer.GetText("Err_SynchronizationFailed"));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Executes when navigation is done and page is initialized.
        /// </summary>
        /// <param name="parameters">Initialization parameters.</param>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Adds nothing beyond the base initialization.
            await base.InitializeAsync(parameters);
        }

        /// <summary>
        /// Executes when navigation is done.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A service request in the parameters replaces the current one. When there is none,
            // the previously set ServiceRequest stays, so returning to this page keeps the list
            // scoped.
            var serviceRequest = NavigationService.GetParameterValue<IServiceRequest>(parameters);
            if (serviceRequest != null)
            {
                ServiceRequest = serviceRequest;
            }

            // Items are reloaded on every navigation to this page, so changes made on the edit
            // page appear here.
            LoadItemsCommand.Execute();
        }

        /// <summary>
        /// Loads data from services to UI.
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, "ActivityListViewModel - Load data");

            // Logging happens outside RunSafe; only the loading itself is wrapped.
            await RunSafe(_LoadData());
        }

        private async Task _LoadData()
        {
            // The scope decides which overload fetches the activities.
            if (ServiceRequest != null)
            {
                var result = await ActivityService.Value.GetActivitiesAsync(ServiceRequest);
                // A null result leaves the current items untouched instead of clearing them.
                if (result != null)
                {
                    Items.Reset(result);
                }
            }
            else
            {
                var result = await ActivityService.Value.GetActivitiesAsync();
                if (result != null)
                {
                    // Reset replaces the contents in place, so the collection instance bound
                    // through Items stays the same.
                    Items.Reset(result);
                }
            }
        }

        /// <summary>
        /// Called when items collection has changed.
        /// </summary>
        /// <param name="sender">Observable collection object.</param>
        /// <param name="e">Changed arguments.</param>
        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The base handling runs first; the three flags are raised afterwards so buttons
            // re-evaluate after items are added, removed or reset.
            base.OnItemsCollectionChanged(sender, e);

            RaisePropertyChanged(nameof(CanSendSelectedActivities));
            RaisePropertyChanged(nameof(CanSendActivities));
            RaisePropertyChanged(nameof(CanDeleteActivities));
        }

        /// <summary>
        /// Destroys objects.
        /// </summary>
        public override void Destroy()
        {
            // No extra cleanup happens beyond the base.
            base.Destroy();
        }

        #endregion
    }
}
