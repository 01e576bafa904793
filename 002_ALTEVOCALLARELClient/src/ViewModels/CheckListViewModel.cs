/*
 * Drives a checklist tab for one task: when navigated to, it takes the task from the region
 * context, syncs the checklist service, and loads that task's items into a grouped, searchable
 * list. Tapping a done mark, editing a note or confirming changes the items' IsDone flags, and
 * each changed item is saved at once through the service's UpdateItem. Confirming all items or one
 * group also publishes IsDoneChangedEvent, carrying the group or null. Editing and confirming are
 * allowed only while CanEdit holds, which depends on MyTaskItem being set and on the service's
 * judgement for that task.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;

using WELDAVIK.DataModel.Enums.Confirmation;

using Prism.Regions.Navigation;

using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;

using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CheckListViewModel : BaseSfTabListViewModel<CheckListItem>
    {
        /// <summary>
        /// Lazy, so the service is only resolved the first time Value is read.
        /// </summary>
        private readonly Lazy<ICheckListService> _checkListService;

        /// <summary>
        /// The task whose checklist is shown; set only from the navigation region context, and all
        /// loading and edit checks depend on it.
        /// </summary>
        private IMyTask _myTaskItem;


        #region Properties

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;

            set => SetProperty(ref _myTaskItem, value);
        }

        private ObservableCollectionExt<CheckListItem> _items = new ObservableCollectionExt<CheckListItem>();
        public override ObservableCollectionExt<CheckListItem> Items
        {
            get => _items;

            set => SetProperty(ref _items, value);
        }

        private CheckListItem _selectedItem;
        public CheckListItem SelectedItem
        {
            get => _selectedItem;

            set => SetProperty(ref _selectedItem, value);
        }

        /// <summary>
        /// The service field is assigned in the constructor and cannot be null there, so in
        /// practice this depends on MyTaskItem being set and on the service's answer for that task.
        /// </summary>
        public bool CanEdit => _checkListService != null && MyTaskItem != null && _checkListService.Value.CanEditChecklist(MyTaskItem);

        /// <summary>
        /// Depends on the item count, so it is re-raised from OnItemsCollectionChanged whenever the
        /// collection changes.
        /// </summary>
        public bool CanConfirm => Items != null && Items.Any() && CanEdit && !IsBusy;

        #endregion

        #region Commands

        private DelegateCommand<CheckListItem> _itemTappedCommand;
        public DelegateCommand<CheckListItem> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<CheckListItem>(async i => { await _ItemTappedCommandExecute(i); }));

        private DelegateCommand<CheckListItem> _isDoneTappedCommand;
        /// <summary>
        /// ObservesProperty re-queries CanEdit when MyTaskItem changes, so the command enables once
        /// a task arrives.
        /// </summary>
        public DelegateCommand<CheckListItem> IsDoneTappedCommand =>
            _isDoneTappedCommand ?? (_isDoneTappedCommand = new DelegateCommand<CheckListItem>(async i => { await _IsDoneTappedCommandExecute(i); }, i => { return CanEdit; })
            .ObservesProperty(() => MyTaskItem));

        private DelegateCommand<CheckListItem> _noteEditedCommand;
        public DelegateCommand<CheckListItem> NoteEditedCommand =>
            _noteEditedCommand ?? (_noteEditedCommand = new DelegateCommand<CheckListItem>(async i => { await _NoteEditedCommandExecute(i); }));

        private DelegateCommand _confirmCommand;
        public DelegateCommand ConfirmCommand =>
            _confirmCommand ?? (_confirmCommand = new DelegateCommand(async () => { await _ConfirmCommandExecute(); }, () => { return CanConfirm; })
            .ObservesProperty(() => IsBusy)
            .ObservesProperty(() => CanConfirm));

        private DelegateCommand<GroupResult> _confirmGroupCommand;
        public DelegateCommand<GroupResult> ConfirmGroupCommand =>
            _confirmGroupCommand ?? (_confirmGroupCommand =
               new DelegateCommand<GroupResult>(async gr => { await _ConfirmGroupCommandExecute(gr); }, gr => { return CanEdit; })
               .ObservesProperty(() => MyTaskItem));

        /// <summary>
        /// Publishing the group result lets listeners tell a group confirm apart from a whole-list
        /// confirm, which publishes null.
        /// </summary>
        private async Task _ConfirmGroupCommandExecute(GroupResult gr)
        {
            var _items = gr.Items.ToList<CheckListItem>().ToList();
            await _ConfirmItems(_items);

            EventAggr.GetEvent<IsDoneChangedEvent>().Publish(gr);
        }

        private async Task _ConfirmCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"CheckListViewModel - Confirm", null, LogLevel.Information);

            if (Items == null)
            {
                return;
            }

            await _ConfirmItems(Items);

            EventAggr.GetEvent<IsDoneChangedEvent>().Publish(null);
        }

        /// <summary>
        /// Items are saved one at a time, each awaited in turn; if one update throws, the items
        /// after it stay unsaved even though earlier ones were already marked done.
        /// </summary>
        private async Task _ConfirmItems(IList<CheckListItem> items)
        {
            //ako stavka nije obavezna ili je obavezna i ima sadrzaja za notes tada update, a obavezne i prazan note odbacuje
            var _items = items.Where(i => i.InputType == IndmChecklistItemType.Boolean ||
                                          !i.IsMandatory ||
                                          (i.IsMandatory && !string.IsNullOrWhiteSpace(i.Note)))
                           .ToList();

            foreach (var item in _items)
            {
                item.IsDone = true;
                await _checkListService.Value.UpdateItem(item);
            }
        }

        private async Task _NoteEditedCommandExecute(CheckListItem item)
        {
            Logger.LogActivity(AnalyticsName.Command, $"CheckListViewModel - Edit note", null, LogLevel.Information);

            // IsNoteChanged keeps repeated end-of-edit events from saving an unchanged note again.
            if (item == null || !item.IsNoteChanged)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, $"Note edited", null, LogLevel.Information);

            // A note with text counts as done and a blank note as not done, so clearing a note
            // undoes completion.
            item.IsDone = !string.IsNullOrWhiteSpace(item.Note);

            await _checkListService.Value.UpdateItem(item);

            // Cleared only after a successful save; if UpdateItem throws, the flag stays set and
            // the next edit event retries.
            item.IsNoteChanged = false;
        }

        private async Task _ItemTappedCommandExecute(CheckListItem item)
        {
            if (item == null)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, $"CheckListViewModel - Item tapped {item.HeaderLine}", null, LogLevel.Information);

            await NavigationService.NavigateToAsync<CheckListItem>( "CheckListRotatorPage", item);
        }

        /// <summary>
        /// Four cases. A Boolean item that is done or has IsAccomplished set is toggled and becomes
        /// the only selected item. A Boolean item with neither opens the rotator page. A
        /// non-Boolean item with a blank note is reset if done, and otherwise opens the rotator
        /// page so a note can be entered. A non-Boolean item with a note is toggled.
        /// </summary>
        private async Task _IsDoneTappedCommandExecute(CheckListItem item)
        {
            if (item == null || !CanEdit)
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, $"CheckListViewModel - Is Done", null, LogLevel.Information);

            SelectedItem = item;

            //ima jos 2 slucaja sa note - da je IsAccomplishedit postoje tada dopustimo promjenu

            if (item.InputType == IndmChecklistItemType.Boolean && (item.IsDone || item.IsAccomplished != null))
            {
                item.IsDone = !item.IsDone;
                item.IsSelected = true;

                foreach (var i in Items.Where(i => i.Id != item.Id))
                {
                    i.IsSelected = false;
                }

                await _checkListService.Value.UpdateItem(item);
            }
            else if (item.InputType == IndmChecklistItemType.Boolean)
            {
                await NavigationService.NavigateToAsync<CheckListItem>("CheckListRotatorPage", item);
            }
            else if (item.InputType != IndmChecklistItemType.Boolean && string.IsNullOrWhiteSpace(item.Note))
            {
                if (item.IsDone)
                {
                    item.IsDone = false;
                    await _checkListService.Value.UpdateItem(item);
                }
                else
                {
                    await NavigationService.NavigateToAsync<CheckListItem>("CheckListRotatorPage", item);
                }
            }
            else
            {
                item.IsDone = !item.IsDone;
                await _checkListService.Value.UpdateItem(item);
            }
        }

        #endregion

        public CheckListViewModel(BaseServices baseServices, ISortSettings sortSettings, Lazy<ICheckListService> checkListService) : base(baseServices, sortSettings)
        {
            // Fails fast on construction, which lets CanEdit and the commands read Value without
            // their own null checks.
            _checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));

            SortGroupId = PredefinedSortGroup.SortGroupChecklistId;

            _InitGroupingParameters();

            // Search is case-insensitive because both the field and SearchText are lowered. An
            // empty SearchText matches every item, and otherwise a hit in the header, group id,
            // group description or note is enough.
            SearchPredicate = (CheckListItem a) =>
            {
                return string.IsNullOrEmpty(SearchText) ||
                       a.HeaderLine.ToLowerSafe().Contains(SearchText.ToLower()) ||
                       a.GroupId.ToLowerSafe().Contains(SearchText.ToLower()) ||
                       a.GroupDescription.ToLowerSafe().Contains(SearchText.ToLower()) ||
                       a.Note.ToLowerSafe().Contains(SearchText.ToLower());
            };

            SelectMode = SelectionMode.Single;
        }


        public override async Task LoadItemsCommandExecuteAsync()
        {
            // Without a task id there is nothing to request, so the current Items are left as they
            // are.
            if (MyTaskItem == null || string.IsNullOrEmpty(MyTaskItem.Id))
            {
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, $"CheckListViewModel - Load Data", null, LogLevel.Information);

            await RunSafe(_LoadCheckListItems());
        }

        private async Task _LoadCheckListItems()
        {
            // The sync runs before the fetch, so the list reflects whatever the sync brought in.
            await _checkListService.Value.SyncAsync(false);

            var items = await _checkListService.Value.GetCheckListItems(MyTaskItem);

            // A null result keeps the previous items on screen rather than clearing them.
            if (items != null)
            {
                try
                {
                    Items.Reset(items);

                }
                catch (Exception ex)
                {
                    // A failed reset is logged and not rethrown, and the count below is still
                    // logged from whatever Items holds.
                    Logger.Log(AnalyticsName.Error,
                               $"CheckListViewModel._LoadCheckListItems failed to reset Items",
                               ex,
                                LogPriority.High);
                }

                Logger.Log(AnalyticsName.DataLoad, $"{Items.Count} Checklist items loaded for Resource: {MyTaskItem.Id}");
            }
        }

        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // If the context is not a task, the previous MyTaskItem is kept, and the load below
            // still runs.
            if (navigationContext.NavigationService.Region.Context is IMyTask taskItem)
            {
                MyTaskItem = taskItem;
            }

            // Loading runs on every navigation to the view, so returning from the rotator page
            // refreshes the items.
            LoadItemsCommand.Execute();
        }

        private void _InitGroupingParameters()
        {
            // A single grouping level by GroupDisplayName; the key selector returns null for any
            // object that is not a CheckListItem.
            GroupingParameters = new List<GroupDescriptor>
            {
                 new GroupDescriptor()
                 {
                     PropertyName = nameof(CheckListItem.GroupDisplayName),
                     KeySelector = (object x) =>
                     {
                         return (x as CheckListItem)?.GroupDisplayName;
                     }
                 }
            };
        }

        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            RaisePropertyChanged(nameof(CanConfirm));
        }

        /// <summary>
        /// Only the item-tap command field is cleared, and reading ItemTappedCommand afterwards
        /// builds a new command.
        /// </summary>
        public override void Destroy()
        {
            _itemTappedCommand = null;
            base.Destroy();
        }
    }
}
