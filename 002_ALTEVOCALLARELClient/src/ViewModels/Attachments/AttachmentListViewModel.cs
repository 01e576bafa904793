/*
 * Shows and manages the attachments of one owner received through navigation: an expense, a
 * checklist item or a task. OnNavigatedTo copies whichever of these parameters are present into
 * properties, switches category grouping on only when a task arrives, then runs the load command.
 * Loading, creating, naming and editing then each choose their target from those same properties.
 * Most branches test the expense before the checklist item, but GetMediaNameOptions tests the
 * checklist item first. Search, sorting, media capture and sync are inherited from the base class
 * and filled in by these overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments.Model;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Enums.Confirmation;
using PCLExt.FileStorage.Folders;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels.Attachments
{
    public class AttachmentListViewModel : BaseAttachmentViewModel<IAttachmentService, IAttachment>
    {
        /// <summary>
        /// Owner fields stay null until OnNavigatedTo finds a matching navigation parameter.
        /// </summary>
        private Expense _expense = null;
        private CheckListItem _checkListItem = null;
        private IMyTask _myTaskItem = null;

        public AttachmentListViewModel(BaseServices baseServices,
                                       ISortSettings sortSettings, 
                                       Lazy<IMediaService> mediaService,
                                       Lazy<IConnectivity> connectivity,
                                       IAttachmentService attachmentService,
                                       Lazy<IFileNameService> fileNameService,
                                       ISyncService syncService,
                                       IFileSystemHelper fileSystemHelper)
            : base(baseServices, sortSettings, mediaService, connectivity, attachmentService, fileNameService, syncService, fileSystemHelper)
        {
            // The sort group id picks which stored sort descriptors apply to this list; the edit
            // command passes the same group's descriptors on.
            SortGroupId = PredefinedSortGroup.SortGroupAttachmentsId;
            // An empty search matches every item; otherwise the lowered search text must occur in
            // the lowered name or note, so "Inv" matches a name of "invoice.pdf".
            SearchPredicate = (t) => string.IsNullOrEmpty(SearchText) ||
                                     t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                                     t.Note.ToLowerSafe().Contains(SearchText.ToLower());
        }

        public Expense Expense
        {
            get => _expense;
            set => SetProperty(ref _expense, value);
        }

        public CheckListItem CheckListItem
        {
            get => _checkListItem;
            set => SetProperty(ref _checkListItem, value);
        }

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        /// <summary>
        /// A checklist item or expense counts only when its Id is non-empty, so an object that has
        /// no Id falls through to the later branches.
        /// </summary>
        bool IsCheckList => !string.IsNullOrEmpty(CheckListItem?.Id);

        bool IsExpense => !string.IsNullOrEmpty(Expense?.Id);

        /// <summary>
        /// Joins order reference and name with an underscore, so reference "R1" and name "Pump"
        /// give "R1_Pump". The task branch is reached whenever neither an expense nor a checklist
        /// item has an Id.
        /// </summary>
        protected override string GetProposedSaveTargetName()
        {
            if (IsExpense)
            {
                return Expense.OrderItem.OrderReference + "_" + Expense.OrderItem.Name;
            }

            if (IsCheckList)
            {
                return CheckListItem.OrderItem.OrderReference + "_" + CheckListItem.OrderItem.Name;
            }

            return MyTaskItem.Reference + "_" + MyTaskItem.Name;
        }

        /// <summary>
        /// Editing is allowed for any expense, for a checklist item only when it is editable, and
        /// not in the task-only case.
        /// </summary>
        protected override bool CanEdit => IsExpense || (IsCheckList && CheckListItem.IsEditable);

        protected override bool CanSync => true;

        /// <summary>
        /// Computed from MyTaskItem, so it raises no change notice by itself; OnNavigatedTo raises
        /// one after setting the task.
        /// </summary>
        public bool IsActionsEnabled => MyTaskItem == null;

        /// <summary>
        /// Uses the same expense-then-checklist order as the other methods; with only a task set,
        /// the result is null.
        /// </summary>
        protected override async Task<IAttachment> CreateAttachment(IMediaInfo media)
        {
            if (IsExpense)
            {
                return await AttachmentService.CreateAttachmentAsync(Expense, media);
            }

            if (IsCheckList)
            {
                return await AttachmentService.CreateAttachmentAsync(CheckListItem, media);
            }

            // Not implemented for myTasks
            return await Task.FromResult<IAttachment>(null);
        }

        /// <summary>
        /// The three checks are not exclusive. Each non-null result replaces the whole list, so
        /// when several owners are set, the last matching one wins, with the task coming last. A
        /// null result leaves the current items in place. A task loads the attachments of its
        /// OrderItem.
        /// </summary>
        protected override async Task LoadItemsAsync()
        {
            if (IsExpense)
            {
                var items = await AttachmentService.GetAttachmentsAsync(Expense);
                if (items != null) { Items.Reset(items); }
            }

            if (IsCheckList)
            {
                var items = await AttachmentService.GetAttachmentsAsync(CheckListItem);
                if (items != null) { Items.Reset(items); }
            }

            if (MyTaskItem != null)
            {
                var items = await AttachmentService.GetAttachmentsAsync(MyTaskItem.OrderItem);
                if (items != null) { Items.Reset(items); }
            }
        }

        public override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            // Only parameters that are present overwrite the properties, so an owner set by an
            // earlier navigation stays in place when a later one omits it.
            base.OnNavigatedTo(parameters);

            // Check passed navigation parameter: expense object, checkList object, myTask object

            var pEx = NavigationService.GetParameterValue<Expense>(parameters);
            if (pEx != null)
            {
                Expense = pEx;
            }

            var pChk = NavigationService.GetParameterValue<CheckListItem>(parameters);
            if (pChk != null)
            {
                CheckListItem = pChk;
            }

            var pTask = NavigationService.GetParameterValue<IMyTask>(parameters);
            if (pTask != null)
            {
                MyTaskItem = pTask;
                // Only a task list is grouped by file category; for every other navigation,
                // grouping is cleared.
                _InitGroupingParameters();
            }
            else
            {
                _DeactivateGrouping();
            }

            // The change notice must come before loading so bindings see the new value of
            // IsActionsEnabled.
            RaisePropertyChanged(nameof(IsActionsEnabled));
            LoadItemsCommand.Execute();
        }

        private void _InitGroupingParameters()
        {
            // The group key is the category name, then the category id, then "N/A". As a result,
            // an attachment with no category at all still falls into a single shared group.
            const string FILECATEGORY_NAME = "FileCategoryId";
            GroupingParameters = new List<GroupDescriptor>()
            {
                new GroupDescriptor()
                {
                    PropertyName = FILECATEGORY_NAME,
                    KeySelector = (obj) =>
                    {
                        var attach = obj as IAttachment;
                        return attach?.FileCategory?.Name
                        ?? attach?.FileCategoryId
                        ?? "N/A"
                        ;
                    },
                    Comparer = new Models.Comparers.CustomCategoryGroupComparer(),
                },
            };
        }

        private void _DeactivateGrouping()
        {
            // GroupingParameters may not be set yet, so it is only cleared when it exists.
            if (this.GroupingParameters != null)
            {
                this.GroupingParameters.Clear();
            }
        }

        /// <summary>
        /// Gets the media name options.
        /// </summary>
        /// <returns>The media name options.</returns>
        /// <param name="mediaType">Media type.</param>
        protected override async Task<MediaNameOptions> GetMediaNameOptions(MediaTypeEnum mediaType, bool hasToReplaceCounter = true)
        {
            MediaNameOptions options;
            // Here the checklist item wins over the expense, the reverse of the order used
            // elsewhere; the task is the fallback when neither has an Id.
            if (this.IsCheckList)
            {
                //If we have checklist, we get the name of the media a checklist
                options = await FileNameService.Value.GetMediaNameOptionsFor(CheckListItem, mediaType, hasToReplaceCounter);
            }
            else if (this.IsExpense)
            {
                options = await FileNameService.Value.GetMediaNameOptionsFor(Expense, mediaType, hasToReplaceCounter);
            }
            else
            {
                options = await FileNameService.Value.GetMediaNameOptionsFor(MyTaskItem, mediaType, hasToReplaceCounter);
            }
            return options;
        }

        protected override async Task _EditExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Edit");

            // Editing is refused with a message while selected documents are syncing or a
            // background operation is pending; the sync check is done first.
            if (_CheckSelectedIsSynchronizing())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_SelectedDocumentsAreBeingSynchronized"), null);
                return;
            }

            if (!PendingOperation.IsNullOrWhiteSpace())
            {
                await ShowInfoAsync(Localizer.GetText("Msg_PendingOperationInBackground", PendingOperation), null);
                return;
            }

            // Only the first selected attachment is edited. It is deselected before navigation, so
            // the selection is already cleared on return.
            var attachmentModel = Items?.FirstOrDefault(t => t.IsSelected);
            if (attachmentModel != null)
            {
                // Unselect item selected
                attachmentModel.IsSelected = false;

                IAttachmentEditPageNavigationArgument pageNavigationArgument = null;
                if (IsExpense)
                {
                    pageNavigationArgument = new AttachmentEditPageNavigationArgument(attachmentModel, 
                                                                                      Expense,
                                                                                      _sortSettings.GetSfListSortDescriptors(SortGroupId));
                }
                else if (IsCheckList)
                {
                    pageNavigationArgument = new AttachmentEditPageNavigationArgument(attachmentModel,
                                                                                      CheckListItem,
                                                                                      _sortSettings.GetSfListSortDescriptors(SortGroupId));

                }
                else if (MyTaskItem != null)
                {
                    // A task hands its OrderItem to the edit page, matching the source
                    // LoadItemsAsync used.
                    pageNavigationArgument = new AttachmentEditPageNavigationArgument(attachmentModel,
                                                                                      MyTaskItem.OrderItem,
                                                                                      _sortSettings.GetSfListSortDescriptors(SortGroupId));
                }
                else
                {
                    // Reached only when no owner is set.
                    throw new NotSupportedException();
                }

                // The edit page receives the current sort descriptors, so it can keep the same
                // item order as this list.
                await NavigationService.NavigateToAsync<IAttachmentEditPageNavigationArgument>("AttachmentEditPage", pageNavigationArgument);
            }
        }
    }
}
