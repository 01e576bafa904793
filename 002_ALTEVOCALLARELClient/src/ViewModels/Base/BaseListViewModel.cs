/*
 * Base class for list pages that show an entity collection through a Syncfusion DataSource.
 * Loading runs on the main thread. The subclass fills Items, then sort descriptors come from the
 * sort settings by SortGroupId and grouping is applied. A refresh event is published and the info
 * bar text is rebuilt. Filtering joins the current filter's predicate and SearchPredicate into one
 * DataSource filter, and the shared EmptyFilter instance means "unfiltered". Selection is stored
 * in each entity's IsSelected. Selection changes raise the selection properties, call a hook and
 * refresh ListInfo, and reorder commands switch drag mode.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.ViewModels.Base
{
    public abstract class BaseListViewModel<T> : BaseViewModel where T : class, IBaseEntity
    {
        /// <summary>
        /// Source of sort groups and descriptors, keyed by SortGroupId. The constructor requires it
        /// to be non-null.
        /// </summary>
        protected readonly ISortSettings _sortSettings;

        #region Settings ViewModel Properties
        private bool _isSearchEnabled;
        private bool _isSortEnabled;
        private bool _isFilterEnabled;
        private bool _isSelectionEnabled;

        private string _searchText;

        /// <summary>
        /// Created at declaration so the constructor can subscribe to FilterChanged on this
        /// instance.
        /// </summary>
        private DataSource _itemsDs = new DataSource();

        /// <summary>
        /// Multiple selection is the default.
        /// </summary>
        private SelectionMode _selectMode = SelectionMode.Multiple;

        private DragStartMode _dragMode;

        private string _listInfo;
        #endregion

        #region Commands
        private DelegateCommand _loadItemsCommand;

        private DelegateCommand _searchCommand;

        private DelegateCommand _sortCommand;

        private DelegateCommand _selectAllItemsCommand;

        private DelegateCommand _unselectAllItemsCommand;

        private DelegateCommand<ItemSelectionChangedEventArgs> _onSelectionChangedCommand;

        private DelegateCommand _reorderOpenCommand;
        private DelegateCommand _reorderCloseCommand;
        private DelegateCommand _reorderAcceptCommand;

        private DelegateCommand _clearFiltersCommand;
        private DelegateCommand _refreshFiltersCommand;
        #endregion

        #region Constructors
        public BaseListViewModel(BaseServices baseServices, ISortSettings sortSettings) : base(baseServices)
        {
            Ensure.NotNull(sortSettings);
            _sortSettings = sortSettings;
            
            // Items is abstract and read here, during the base constructor and before the subclass
            // constructor body runs. Its override must already return a non-null collection at
            // this point.
            Items.CollectionChanged += OnItemsCollectionChanged;
            ItemsDs.FilterChanged += ItemsDs_FilterChanged;
        }
        #endregion

        #region ViewModel Properties
        public abstract ObservableCollectionExt<T> Items { get; set; }

        public DataSource ItemsDs {
            get => _itemsDs;
            set => SetProperty(ref _itemsDs, value);
        }

        public bool IsSearchEnabled
        {
            get => _isSearchEnabled;
            set => SetProperty(ref _isSearchEnabled, value);
        }        
        
        public bool IsSortEnabled
        {
            get => _isSortEnabled;
            set => SetProperty(ref _isSortEnabled, value);
        }        
        
        public bool IsFilterEnabled
        {
            get => _isFilterEnabled;
            set => SetProperty(ref _isFilterEnabled, value);
        }        
        
        public bool IsSelectionEnabled
        {
            get => _isSelectionEnabled;
            set => SetProperty(ref _isSelectionEnabled, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public SelectionMode SelectMode
        {
            get => _selectMode;
            set => SetProperty(ref _selectMode, value);
        }

        public DragStartMode DragMode
        {
            get => _dragMode;
            set => SetProperty(ref _dragMode, value);
        }

        public string ListInfo
        {
            get => _listInfo;
            set => SetProperty(ref _listInfo, value);
        }
        #endregion

        #region Sorting & Grouping Parameters
        public string SortGroupId { get; protected set; }
        public List<SortDescriptor> SortDescriptors { get; protected set; }
        public ICollection<GroupDescriptor> GroupingParameters { get; protected set; } 
        #endregion

        #region Search & Filter Parameters
        /// <summary>
        /// Both start as the shared EmptyFilter delegate. Filter logic compares against that exact
        /// instance by reference.
        /// </summary>
        public Predicate<T> SearchPredicate { get; protected set; } = EmptyFilter;
        public Predicate<T> FilterPredicate { get; protected set; } = EmptyFilter;
        public IEntityFilter<T> CurrentFilter { get; protected set; }
        #endregion



        #region Selection Methods
        /// <summary>
        /// If Items is null the comparison is against null, which gives false rather than throwing.
        /// </summary>
        public bool IsAnySelected => Items?.Where( t => t.IsSelected).Count() > 0;
        public bool IsOneSelected => Items?.Where( t => t.IsSelected).Count() == 1;
        #endregion

        #region Filtering & Sorting Methods
        /// <summary>
        /// Drag is shown only on the drag indicator while reordering, and turned off otherwise.
        /// </summary>
        static DragStartMode DragModeOn = DragStartMode.OnDragIndicator;
        static DragStartMode DragModeOff = DragStartMode.None;

        /// <summary>
        /// A reference comparison. Only the shared EmptyFilter counts as unfiltered, so any other
        /// always-true lambda still reports the list as filtered.
        /// </summary>
        public bool IsListFiltered => ItemsDs != null
                                       && ItemsDs.Filter != null
                                       && ItemsDs.Filter != EmptyFilter;

        /// <summary>
        /// True as soon as at least one sort descriptor is applied.
        /// </summary>
        public bool IsListSorted => ItemsDs != null && ItemsDs.SortDescriptors.Any();

        // This must not be a method -> new bool throws predicates
        public static Predicate<object> EmptyFilter = (obj) => true;
        #endregion

        #region Commands
        public DelegateCommand LoadItemsCommand
        {
            get
            {
                if (_loadItemsCommand == null)
                {
                    // The command posts the work to the main thread and returns before loading
                    // ends. Sorting, grouping, the refresh event and the info text are applied
                    // only after LoadItemsCommandExecuteAsync completes.
                    _loadItemsCommand = new DelegateCommand(() =>
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await LoadItemsCommandExecuteAsync();
                            InitializeSorting();
                            InititalizeGrouping();
                            EventAggr.GetEvent<DataSourceRefreshedEvent>().Publish();
                            _RefreshListInfo();
                        });
                    });
                }
                return _loadItemsCommand;
            }
        }        

        public DelegateCommand SearchCommand
        {
            get
            {
                if (_searchCommand == null)
                {
                    // Search reuses the filter refresh. SearchText only decides whether a filter
                    // is applied; the matching is done by SearchPredicate.
                    _searchCommand = new DelegateCommand(_RefreshFilterCommandExecute);
                }
                return _searchCommand;
            }
        }

        public DelegateCommand SortCommand
        {
            get
            {
                if (_sortCommand == null)
                {
                    // Disabled while busy. Opening the popup is delegated to _SortCommandExecute.
                    _sortCommand = new DelegateCommand( async () => await _SortCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsNotBusy);
                }
                return _sortCommand;
            }
        }

        public DelegateCommand SelectAllItemsCommand
        {
            get
            {
                if (_selectAllItemsCommand == null)
                {
                    _selectAllItemsCommand = new DelegateCommand(() =>
                    {
                        _MarkAllItemsSelected(true);
                    });
                }
                return _selectAllItemsCommand;
            }
        }

        public DelegateCommand UnselectAllItemsCommand
        {
            get
            {
                if (_unselectAllItemsCommand == null)
                {
                    _unselectAllItemsCommand = new DelegateCommand(() =>
                    {
                        _MarkAllItemsSelected(false);
                    });
                }
                return _unselectAllItemsCommand;
            }
        }

        public DelegateCommand<ItemSelectionChangedEventArgs> OnSelectionChangedCommand
        {
            get
            {
                if (_onSelectionChangedCommand == null)
                {
                    _onSelectionChangedCommand = new DelegateCommand<ItemSelectionChangedEventArgs>((o) =>
                    {
                        _OnSelectionChangedCommandExecute(o);
                    });
                }
                return _onSelectionChangedCommand;
            }
        }

        public DelegateCommand ReorderOpenCommand
        {
            get
            {
                if (_reorderOpenCommand == null)
                {
                    // Entering reorder mode is blocked while busy, like sorting.
                    _reorderOpenCommand = new DelegateCommand( async () => await ReorderOpenCommandExecuteAsync(), () => IsNotBusy).ObservesProperty(() => IsNotBusy);
                }
                return _reorderOpenCommand;
            }
        }

        public DelegateCommand ReorderCloseCommand
        {
            get
            {
                if (_reorderCloseCommand == null)
                {
                    _reorderCloseCommand = new DelegateCommand(async () => await ReorderCloseCommandExecuteAsync());
                }
                return _reorderCloseCommand;
            }
        }

        public DelegateCommand ReorderAcceptCommand
        {
            get
            {
                if (_reorderAcceptCommand == null)
                {
                    _reorderAcceptCommand = new DelegateCommand(async () => await ReorderAcceptCommandExecuteAsync());
                }
                return _reorderAcceptCommand;
            }
        }

        public DelegateCommand ClearFiltersCommand
        {
            get
            {
                if (_clearFiltersCommand == null)
                {
                    _clearFiltersCommand = new DelegateCommand(_ClearFilterCommandExecute);
                }
                return _clearFiltersCommand;
            }
        }

        public DelegateCommand RefreshFiltersCommand
        {
            get
            {
                if (_refreshFiltersCommand == null)
                {
                    _refreshFiltersCommand = new DelegateCommand(_RefreshFilterCommandExecute);
                }
                return _refreshFiltersCommand;
            }
        }        
        #endregion

        #region _Command Executes
        private void _RefreshListInfo()
        {
            // An active filter's name takes precedence over counts. Without a filter, 3 of 10
            // items selected gives the selected label plus "3/10", and none selected gives the
            // items label plus "10".
            if (CurrentFilter != null)
            {
                ListInfo = CurrentFilter?.FilterName;
            }
            else if (Items != null)
            {
                if (Items.IsNullOrEmpty())
                {
                    // An empty list shows the no-items label instead of a zero count.
                    ListInfo = Localizer.GetText("Lbl_ListBarNoItems");
                }
                else
                {
                    int selected = Items.Count(t => t.IsSelected);
                    if (selected > 0)
                    {
                        ListInfo = Localizer.GetText("Lbl_ListBarSelected") + $"{selected}/{Items.Count}";
                    }
                    else
                    {
                        ListInfo = Localizer.GetText("Lbl_ListBarItems") + Items.Count.ToString();
                    }
                }
            }
        }

        private void ItemsDs_FilterChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The filter can change outside this class's own methods, so the flag and the info
            // text are refreshed here too.
            RaisePropertyChanged(nameof(IsListFiltered));
            _RefreshListInfo();
        }

        /// <summary>
        /// Removes the entity filter only. SearchText and SearchPredicate are kept, but the
        /// DataSource filter becomes EmptyFilter, so the search also stops applying until the next
        /// refresh.
        /// </summary>
        protected void _ClearFilterCommandExecute()
        {
            if (ItemsDs == null)
            {
                ItemsDs = new DataSource();
            }

            CurrentFilter = null;
            FilterPredicate = EmptyFilter;
            ItemsDs.Filter = EmptyFilter;
            ItemsDs.RefreshFilter();
            RaisePropertyChanged(nameof(IsListFiltered));
        }

        protected void _RefreshFilterCommandExecute()
        {
            if (ItemsDs == null)
            {
                ItemsDs = new DataSource();
            }

            // Normalized so the comparison below and the combined lambda never call a null
            // delegate.
            if (FilterPredicate == null)
            {
                FilterPredicate = EmptyFilter;
            }

            // A filter is applied when an entity filter is set or search text is present.
            // Otherwise everything is cleared. For example, with EmptyFilter and SearchText "ab",
            // only SearchPredicate decides.
            if (FilterPredicate != EmptyFilter || !SearchText.IsNullOrEmpty())
            {
                // The lambda reads both properties at evaluation time, so later changes to them
                // apply on the next refresh. Every item is cast to T, so items of another type
                // throw InvalidCastException.
                ItemsDs.Filter = (item) => FilterPredicate((T)item) && SearchPredicate((T)item);
                ItemsDs.RefreshFilter();
            }
            else
            {
                ClearFiltersCommand.Execute();
            }
        }
        
        protected void LoadCurrentFilter(IEntityFilter<T> filter)
        {
            // A null filter with search text still resets CurrentFilter and FilterPredicate, while
            // the search stays applied. A null filter with no search text clears everything.
            if (filter != null || !SearchText.IsNullOrEmpty())
            {
                // Don't clear filter and search when null
                CurrentFilter = filter;
                FilterPredicate = filter?.GetFilterPredicate() ?? EmptyFilter;
                RefreshFiltersCommand.Execute();
            }
            else
            {
                ClearFiltersCommand.Execute();
            }
            RaisePropertyChanged(nameof(IsListFiltered));
        }

        protected virtual Task ReorderAcceptCommandExecuteAsync()
        {
            // The base versions only switch DragMode; overrides can add the actual reorder
            // handling.
            DragMode = DragModeOff;

            return Task.CompletedTask;
        }

        protected virtual Task ReorderOpenCommandExecuteAsync()
        {
            DragMode = DragModeOn;         

            return Task.CompletedTask;
        }

        protected virtual Task ReorderCloseCommandExecuteAsync()
        {
            // Leaving reorder mode re-applies the filter and the sort descriptors, so the list
            // returns to its sorted and filtered view.
            DragMode = DragModeOff;
            RefreshFiltersCommand.Execute();
            InitializeSorting();

            return Task.CompletedTask;
        }


        private async Task _SortCommandExecute()
        {
            // The sort popup receives the group that the settings return for this page's
            // SortGroupId.
            ISortGroup parameters = _sortSettings.GetSortGroup(SortGroupId);

            await NavigationService.NavigateToAsync(NavigationConstants.SortPopup, parameters);
        }

        /// <summary>
        /// Warninng: Runs over all items in DS.Items - not just visible items! <br></br>
        /// Filtered out items are also selected.
        /// </summary>
        private void _MarkAllItemsSelected(bool valueToSet)
        {
            // Runs over all items in the DataSource and skips null entries. Selection state is
            // refreshed even when the list is empty.
            if (ItemsDs != null && !ItemsDs.Items.IsNullOrEmpty())
            {
                foreach (IBaseEntity item in ItemsDs.Items)
                {
                    if (item != null)
                    {
                        item.IsSelected = valueToSet;
                    }
                }
            }
            _ExecuteOnSelectionChange();
        }

        private void _OnSelectionChangedCommandExecute(ItemSelectionChangedEventArgs eventArgs)
        {
            // Reset the state
            foreach (object obj in eventArgs.AddedItems)
            {
                // Added items are toggled rather than set, so tapping an already selected entity
                // deselects it.
                if (obj is IBaseEntity item)
                {
                    item.IsSelected = !item.IsSelected;
                }
            }
            foreach (var obj in eventArgs.RemovedItems)
            {
                (obj as IBaseEntity).IsSelected = false;
            }

            _ExecuteOnSelectionChange();
        }

        /// <summary>
        /// Shared by every selection path: the two selection flags, the subclass hook, and then the
        /// info text.
        /// </summary>
        private void _ExecuteOnSelectionChange()
        {
            RaisePropertyChanged(nameof(IsAnySelected));
            RaisePropertyChanged(nameof(IsOneSelected));
            OnItemSelectionChanged();
            _RefreshListInfo();
        }
        #endregion

        #region Virtual Methods
        protected virtual void OnItemSelectionChanged()
        {
        }
        
        /// <summary>
        /// Overrides that do not call the base lose these selection and info refreshes when Items
        /// changes.
        /// </summary>
        protected virtual void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(IsAnySelected));
            RaisePropertyChanged(nameof(IsOneSelected));
            _RefreshListInfo();
        }

        /// <summary>
        /// Called at the end of each successful InitializeSorting.
        /// </summary>
        protected virtual void OnSortingInitialized() { }
        #endregion

        #region Public Methods
        protected void InitializeSorting()
        {
                // Without a sort group nothing is touched, and any existing descriptors stay in
                // place.
                if (SortGroupId.IsNullOrEmpty())
                {
                    return;
                }

                //Get sorting initialization data
                SortDescriptors = _sortSettings.GetSfListSortDescriptors(SortGroupId);

                if (ItemsDs == null)
                {
                    ItemsDs = new DataSource();
                }

                // Cleared first so repeated loads do not stack descriptors. A null or empty list
                // from the settings leaves the list unsorted.
                ItemsDs.SortDescriptors.Clear();

                if (!SortDescriptors.IsNullOrEmpty())
                {
                    foreach (SortDescriptor sortDescriptor in SortDescriptors)
                    {
                        ItemsDs.SortDescriptors.Add(sortDescriptor);
                    }
                }
                RaisePropertyChanged(nameof(IsListSorted));

                OnSortingInitialized();
        }
        
        protected void InititalizeGrouping()
        {
            // With no grouping parameters, existing group descriptors are left as they are.
            if (GroupingParameters.IsNullOrEmpty()) return;

            ItemsDs.GroupDescriptors.Clear();

            foreach (GroupDescriptor groupDescriptor in GroupingParameters)
            {
                ItemsDs.GroupDescriptors.Add(groupDescriptor);

            }
        }

        /// <summary>
        /// Subclasses fill Items here. LoadItemsCommand runs it on the main thread before sorting
        /// and grouping.
        /// </summary>
        public abstract Task LoadItemsCommandExecuteAsync();
        #endregion

        #region Destructors
        public override void Destroy()
        {
            // Removes the handlers added in the constructor, so the collection and DataSource no
            // longer hold references to this view model.
            if (Items != null)
            {
                Items.CollectionChanged -= OnItemsCollectionChanged;
            }
            if (ItemsDs != null)
            {
                ItemsDs.FilterChanged -= ItemsDs_FilterChanged;
            }

            base.Destroy();
        }
        #endregion

        #region Overrides 
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Rebuilds the info bar text each time the page is shown.
            _RefreshListInfo();
        }
        #endregion
    }
}
