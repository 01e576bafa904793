/*
 * Lets the user edit a sort group in a popup: each ISortDefinition can be flipped between
 * directions or switched on and off. Apply writes the edited list back to the group, saves it
 * through ISortSettings and closes the popup. Reset restores the stored defaults and reloads the
 * group. The group arrives as a navigation parameter, and a CollectionChanged handler renumbers
 * Sequence on additions until Destroy detaches it.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Specialized;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class SortPopupViewModel : BasePopupViewModel, IDestructible
    {
        #region --- Services ---

        ISortSettings _sortSettings { get; }

        #endregion

        #region --- Private fields ---


        /// <summary>
        /// The constructor attaches the handler to this instance; replacing it through the
        /// SortDefinitions setter would leave the handler on the old collection.
        /// </summary>
        ObservableCollectionExt<ISortDefinition> _sortDefinitions = new ObservableCollectionExt<ISortDefinition>();

        ISortGroup _sortGroupDef;

        #endregion

        #region --- Commands ---

        DelegateCommand _applyCommand;
        public DelegateCommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new DelegateCommand(_ApplyCommandExecute));

        DelegateCommand _resetCommand;
        public DelegateCommand ResetCommand =>
            _resetCommand ?? (_resetCommand = new DelegateCommand(_ResetCommandExecute));

        DelegateCommand<ISortDefinition> _toggleSortCommand;
        public DelegateCommand<ISortDefinition> ToggleSortCommand =>
            _toggleSortCommand ?? (_toggleSortCommand = new DelegateCommand<ISortDefinition>(s => _ToggleSortCommandExecute(s)));

        DelegateCommand<ISortDefinition> _toggleIsActiveCommand;
        public DelegateCommand<ISortDefinition> ToggleIsActiveCommand =>
            _toggleIsActiveCommand ?? (_toggleIsActiveCommand = new DelegateCommand<ISortDefinition>(s => _ToggleIsActiveCommandExecute(s)));

        #endregion

        #region --- Properties ---

        public ISortGroup SortGroupDef
        {
            get => _sortGroupDef;
            set
            {
                SetProperty(ref _sortGroupDef, value);
            }
        }

        public ObservableCollectionExt<ISortDefinition> SortDefinitions
        {
            get => _sortDefinitions;
            set
            {
                SetProperty(ref _sortDefinitions, value);
            }
        }

        #endregion

        #region --- Constructor ---

        public SortPopupViewModel(BaseServices baseServices, ISortSettings sortSettings) :
            base(baseServices)
        {
            Ensure.NotNull(sortSettings, null);

            _sortSettings = sortSettings;

            SortDefinitions.CollectionChanged += SortDefinitions_CollectionChanged;
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Each toggle switches between ascending and descending; unspecified gives descending.
        /// </summary>
        private void _ToggleSortCommandExecute(ISortDefinition sortDefinition)
        {
            if (sortDefinition.SortDirection != ListSortDirection.Descending)
            {
                sortDefinition.SortDirection = ListSortDirection.Descending;
            }
            else
            {
                sortDefinition.SortDirection = ListSortDirection.Ascending;
            }
        }

        private void _ToggleIsActiveCommandExecute(ISortDefinition sortDefinition)
        {
            // Only changes the object; this view model writes to the settings store only in Apply
            // and Reset.
            sortDefinition.IsActive = !sortDefinition.IsActive;
        }

        private void _ResetCommandExecute()
        {
            // Writes the defaults to the store at once, before any Apply and without closing the
            // popup.
            _sortSettings.RestoreDefaults(SortGroupDef.Id);
            // Refresh local view
            SortGroupDef = _sortSettings.GetSortGroup(SortGroupDef.Id);
            // If the restored group has no definitions, the list keeps showing the previous
            // entries.
            if (SortGroupDef.SortDefinitions.Any())
            {
                SortDefinitions.Reset(SortGroupDef.SortDefinitions);
            }
        }

        private void _ApplyCommandExecute()
        {
            // Copies the current order of the observable list into the group, so the saved order
            // is the order shown.
            SortGroupDef.SortDefinitions = SortDefinitions.ToList();
            _sortSettings.SaveSortGroup(SortGroupDef);
            // Not awaited; the save above has already been issued before navigation begins.
            NavigationService.NavigateBackAsync();
        }

        private void SortDefinitions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add notifications renumber; removals, moves and other actions leave Sequence as
            // it was. After adding to a list of two, the three items get Sequence 0, 1 and 2 in
            // list order.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                int index = 0;
                foreach (var item in SortDefinitions)
                {
                    item.Sequence = index++;
                }
            }
        }

        #endregion

        #region --- Overrides ---

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            SortGroupDef = NavigationService.GetParameterValue<ISortGroup>(parameters);
            // With no group parameter, SortGroupDef is now null and the list is left as it was.
            if (SortGroupDef == null)
            {
                return;
            }

            // An empty group keeps the existing list rather than clearing it.
            if (SortGroupDef.SortDefinitions.Any())
            {
                SortDefinitions.Reset(SortGroupDef.SortDefinitions);
            }
        }

        /// <summary>
        /// Method for Prism.Navigation.IDestructible implementation - use for unsubscribing collection changed event only!!!
        /// </summary>
        public void Destroy()
        {
            // Matches the subscription made in the constructor; after this, additions no longer
            // renumber Sequence.
            SortDefinitions.CollectionChanged -= SortDefinitions_CollectionChanged;
        }
        #endregion
    }
}
