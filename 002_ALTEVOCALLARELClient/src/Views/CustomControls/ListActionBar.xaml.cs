/*
 * A list toolbar that switches between a main bar of action buttons and three exclusive modes:
 * search, multi-selection and drag-and-drop reordering. Each `_Activate*Bar` helper shows its own
 * bar and toggles `MainBar` through `_InitMainBar`, so the last helper called decides whether the
 * main bar is visible. Tap handlers follow one pattern: switch the bar, run the matching bindable
 * `ICommand` only when it is set and `CanExecute` allows it, then raise a click event. Search text
 * flows from the entry into `SearchText`, `SearchTextChanged` and `SearchCommand`, with a delayed
 * `OnSearch` notice when the text becomes empty.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListActionBar : ContentView {

        /// <summary>
        /// Select-all toggle state kept only by this control; it is not read back from the list, so
        /// the first tap after opening or closing selection always selects all.
        /// </summary>
        private bool _AllItemsSelected;

        public ListActionBar() {
            InitializeComponent();
            SearchBarEntry.Completed += SearchBarEntry_Completed;

            // The order matters: `_ActivateSearchBar(false)` hides the main bar, and the selection
            // and reorder calls after it show it again because they pass `!activate`. If search
            // were deactivated last, the control would start with the main bar hidden.
            _InitMainBar(true);
            _ActivateSearchBar(false);
            _ActivateSelectionBar(false);
            _ActivateReorderBar(false);
        }

        /// <summary>
        /// Button visibility is computed only here, from which commands are non-null and whether
        /// the main bar is visible at this moment. A command assigned after the binding context is
        /// set does not reveal its button, and a hidden main bar leaves every button hidden.
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            if (this.BindingContext == null) {
                return;
            }

            SelectionBarOpenButton.IsVisible = SelectAllCommand != null && MainBar.IsVisible;
            FilterButton.IsVisible = FilterCommand != null && MainBar.IsVisible;
            SortButton.IsVisible = SortCommand != null && MainBar.IsVisible;
            SearchBarOpenButton.IsVisible = SearchCommand != null && MainBar.IsVisible;
            ReorderOpenButton.IsVisible = ReorderingOpenCommand != null && MainBar.IsVisible;
            SwitchGroupingButton.IsVisible = SwitchGroupingCommand != null && MainBar.IsVisible;
            SwitchViewButton.IsVisible = SwitchViewCommand != null && MainBar.IsVisible;
            ExpandCollapseToggleButton.IsVisible = ExpandCollapseCommand != null && MainBar.IsVisible;

            // A bound `Multiple` selection mode reopens the selection bar, which hides the main
            // bar.
            if (SelectionMode == SelectionMode.Multiple) {
                _ActivateSelectionBar(true);
            }
        }

        /// <summary>
        /// Central switch for the main bar, used by every mode helper.
        /// </summary>
        private void _InitMainBar(bool activate) {
            MainBar.IsVisible = activate;
        }

        public string InfoText {
            get => (string)GetValue(InfoTextProperty);
            set => SetValue(InfoTextProperty, value);
        }

        #region Action bar SearchBar

        public string SearchPlaceholder {
            get => (string)GetValue(SearchPlaceholderProperty);
            set => SetValue(SearchPlaceholderProperty, value);
        }

        /// <summary>
        /// Mirrors the entry text on each change; writing it does not update the entry.
        /// </summary>
        public string SearchText {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public event EventHandler<TextChangedEventArgs> SearchTextChanged;

        #endregion

        #region Action bar Functional buttons 

        /// <summary>
        /// Besides being bindable, this is written by `_ActivateSelectionBar`: `Multiple` when
        /// selection opens and `SingleDeselect` when it closes, including once during construction.
        /// </summary>
        public SelectionMode SelectionMode {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public ICommand SearchCommand {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public ICommand SortCommand {
            get => (ICommand)GetValue(SortCommandProperty);
            set => SetValue(SortCommandProperty, value);
        }

        public bool IsSortActive {
            get => (bool)GetValue(IsSortActiveProperty);
            set => SetValue(IsSortActiveProperty,value);
        }

        public ICommand FilterCommand {
            get => (ICommand)GetValue(FilterCommandProperty);
            set => SetValue(FilterCommandProperty, value);
        }

        public bool IsFilterActive {
            get => (bool)GetValue(IsFilterActiveProperty);
            set => SetValue(IsFilterActiveProperty, value);
        }

        public ICommand SwitchGroupingCommand {
            get => (ICommand)GetValue(SwitchGroupingCommandProperty);
            set => SetValue(SwitchGroupingCommandProperty, value);
        }

        public ICommand SwitchViewCommand {
            get => (ICommand)GetValue(SwitchViewCommandProperty);
            set => SetValue(SwitchViewCommandProperty, value);
        }

        public ICommand ExpandCollapseCommand {
            get => (ICommand)GetValue(ExpandCollapseCommandProperty);
            set => SetValue(ExpandCollapseCommandProperty, value);
        }

        #endregion

        #region Action bar Selection Mode

        public ICommand SelectAllCommand {
            get => (ICommand)GetValue(SelectAllCommandProperty);
            set => SetValue(SelectAllCommandProperty, value);
        }

        public ICommand UnselectAllCommand {
            get => (ICommand)GetValue(UnselectAllCommandProperty);
            set => SetValue(UnselectAllCommandProperty, value);
        }

        public ICommand SelectionCloseCommand {
            get => (ICommand)GetValue(SelectionCloseCommandProperty);
            set => SetValue(SelectionCloseCommandProperty, value);
        }

        public event EventHandler<EventArgs> SelectAllTapped;
        public event EventHandler<EventArgs> UnselectAllTapped;
        public event EventHandler<EventArgs> SelectionCloseTapped;

        #endregion

        #region Action bar Drag and Drop (reorder) Mode

        public ICommand ReorderingOpenCommand {
            get => (ICommand)GetValue(ReorderingOpenCommandProperty);
            set => SetValue(ReorderingOpenCommandProperty, value);
        }

        public ICommand ReorderingCloseCommand {
            get => (ICommand)GetValue(ReorderingCloseCommandProperty);
            set => SetValue(ReorderingCloseCommandProperty, value);
        }

        public ICommand ReorderingAcceptCommand {
            get => (ICommand)GetValue(ReorderingAcceptCommandProperty);
            set => SetValue(ReorderingAcceptCommandProperty, value);
        }

        #endregion

        /// <summary>
        /// Hides the main bar in both directions, so closing search needs a separate
        /// `_InitMainBar(true)`. On deactivate the entry is emptied and unfocused before it is
        /// hidden, and it is focused only after it is made visible.
        /// </summary>
        private void _ActivateSearchBar(bool activate) {
            _InitMainBar(false);

            SearchBar.IsVisible = activate;
            SearchBarCloseButton.IsVisible = activate;
            if (!activate) {
                SearchBarEntry.Text = null;
                SearchBarEntry.Unfocus();
            }

            SearchBarEntry.IsVisible = activate;
            if (activate) {
                SearchBarEntry.Focus();
            }

            // On UWP the clear button stays hidden even in search mode, and the entry gets a
            // 16-unit right margin instead.
            if (Device.RuntimePlatform == "UWP") {
                SearchBarEntry.Margin = new Thickness(0, 0, 16, 0);
                SearchBarClearButton.IsVisible = false;
            }
            else {
                SearchBarClearButton.IsVisible = activate;
            }
        }
        private void SearchBarOpenButton_OnTapped(object sender, EventArgs e) {
            _ActivateSearchBar(true);
            SearchBarOpenClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// `_InitMainBar(true)` must follow `_ActivateSearchBar(false)`, which leaves the main bar
        /// hidden.
        /// </summary>
        private void SearchBarCloseButton_OnTapped(object sender, EventArgs e) {
            _ActivateSearchBar(false);
            _InitMainBar(true);
            SearchBarCloseClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Setting `Text` to null also goes through `SearchBarEntry_TextChanged`, which can
        /// schedule a second, delayed `OnSearch` after this immediate one.
        /// </summary>
        private void SearchBarClearButton_OnTapped(object sender, EventArgs e) {
            SearchBarEntry.Text = null;
            OnSearch?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Each change updates `SearchText`, raises `SearchTextChanged` and passes the new text to
        /// `SearchCommand`, in that order.
        /// </summary>
        private void SearchBarEntry_TextChanged(object sender, TextChangedEventArgs e) {
            this.SearchText = e.NewTextValue;
            SearchTextChanged?.Invoke(this, e);
            if (SearchCommand != null && SearchCommand.CanExecute(e.NewTextValue)) {
                SearchCommand.Execute(e.NewTextValue);
            }
            // `searchResetHandled` makes the delayed reset fire once per run of empty values. For
            // example, "ab" to "" schedules `OnSearch`, and a further null or empty change does
            // nothing until non-empty text clears the flag.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                if (!searchResetHandled)
                {
                    // `OnSearch` is raised 500 ms later from a `ContinueWith` given no scheduler,
                    // and the flag is set before the delay ends.
                    Task.Delay(500).ContinueWith((t) =>
                    {
                        OnSearch?.Invoke(this, EventArgs.Empty);
                    });
                    searchResetHandled = true;
                }
            }
            else
            {
                searchResetHandled = false;
            }
        }


        /// <summary>
        /// The filter, sort, grouping and view handlers run their command with a null parameter
        /// when allowed, and always raise their click event, even with no command bound.
        /// </summary>
        private void FilterButton_OnTapped(object sender, EventArgs e) {
            if (FilterCommand != null && FilterCommand.CanExecute(null)) {
                FilterCommand.Execute(null);
            }
            FilterClicked?.Invoke(this, EventArgs.Empty);
        }
        private void SortButton_OnTapped(object sender, EventArgs e) {
            if (SortCommand != null && SortCommand.CanExecute(null)) {
                SortCommand.Execute(null);
            }
            SortClicked?.Invoke(this, EventArgs.Empty);
        }
        private void SwitchGroupingButton_OnTapped(object sender, EventArgs e) {
            if (SwitchGroupingCommand != null && SwitchGroupingCommand.CanExecute(null)) {
                SwitchGroupingCommand.Execute(null);
            }
            SwitchGroupingClicked?.Invoke(this, EventArgs.Empty);
        }
        private void SwitchViewButton_OnTapped(object sender, EventArgs e) {
            if (SwitchViewCommand != null && SwitchViewCommand.CanExecute(null)) {
                SwitchViewCommand.Execute(null);
            }
            SwitchViewClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Unlike the other buttons, `ToggleExpandTapped` is raised only when the command actually
        /// ran, while `ExpandCollapseClicked` is raised every time.
        /// </summary>
        private void ExpandCollapseToggle_OnClicked(object sender, EventArgs e) {
            if (ExpandCollapseCommand != null && ExpandCollapseCommand.CanExecute(null)) {
                ExpandCollapseCommand.Execute(null);
                ToggleExpandTapped?.Invoke(this, e);
            }
            ExpandCollapseClicked?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Opening hides the main bar and switches the list to multiple selection; closing shows
        /// the main bar again and sets `SingleDeselect`.
        /// </summary>
        private void _ActivateSelectionBar(bool activate) {
            _InitMainBar(!activate);

            SelectionBar.IsVisible = activate;
            SelectionMode = activate ? SelectionMode.Multiple : SelectionMode.SingleDeselect;
        }
        private void SelectionBarOpenButton_OnTapped(object sender, EventArgs e) {
            _ActivateSelectionBar(true);
            SelectionOpenClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Alternates between unselect-all and select-all based on `_AllItemsSelected`. Each branch
        /// raises its event before running its command, and the flag flips even if the command is
        /// null or refuses to run.
        /// </summary>
        private void SelectionBarSelectAllButton_OnTapped(object sender, EventArgs e) {
            if (_AllItemsSelected) {
                UnselectAllTapped?.Invoke(this, e);
                if (UnselectAllCommand != null && UnselectAllCommand.CanExecute(null)) {
                    UnselectAllCommand.Execute(null);
                }

                _AllItemsSelected = false;
            }
            else {
                SelectAllTapped?.Invoke(this, e);
                if (SelectAllCommand != null && SelectAllCommand.CanExecute(null)) {
                    SelectAllCommand.Execute(null);
                }

                _AllItemsSelected = true;
            }
            SelectionSelectAllClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Closing clears the selection first, then runs the close notifications, then restores the
        /// main bar. `_AllItemsSelected` is reset so the next selection session starts with
        /// select-all.
        /// </summary>
        private void SelectionBarCloseButton_OnTapped(object sender, EventArgs e) {
            UnselectAllTapped?.Invoke(this, e);
            if (UnselectAllCommand != null && UnselectAllCommand.CanExecute(null)) {
                UnselectAllCommand.Execute(null);
            }

            _AllItemsSelected = false;

            SelectionCloseTapped?.Invoke(this, e);
            if (SelectionCloseCommand != null && SelectionCloseCommand.CanExecute(null)) {
                SelectionCloseCommand.Execute(null);
            }

            // This also writes `SelectionMode` back to `SingleDeselect`.
            _ActivateSelectionBar(false);
            SelectionCloseClicked?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// The accept button is enabled only while reordering, so it cannot be tapped from a hidden
        /// bar.
        /// </summary>
        private void _ActivateReorderBar(bool activate) {
            _InitMainBar(!activate);

            ReorderBar.IsVisible = activate;
            ReorderCloseButton.IsVisible = activate;
            ReorderAcceptButton.IsEnabled = activate;
        }
        /// <summary>
        /// The reorder bar is shown before `ReorderingOpenCommand` runs; close and accept hide it
        /// before their commands run.
        /// </summary>
        private void ReorderOpenButton_OnTapped(object sender, EventArgs e) {
            _ActivateReorderBar(true);
            if (ReorderingOpenCommand != null && ReorderingOpenCommand.CanExecute(null)) {
                ReorderingOpenCommand.Execute(null);
            }
            ReorderOpenClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Cancel and accept differ only in which command runs and which event is raised.
        /// </summary>
        private void ReorderCloseButton_OnTapped(object sender, EventArgs e) {
            _ActivateReorderBar(false);
            if (ReorderingCloseCommand != null && ReorderingCloseCommand.CanExecute(null)) {
                ReorderingCloseCommand.Execute(null);
            }
            ReorderCancelClicked?.Invoke(this, EventArgs.Empty);
        }
        private void ReorderAcceptButton_OnTapped(object sender, EventArgs e) {
            _ActivateReorderBar(false);
            if (ReorderingAcceptCommand != null && ReorderingAcceptCommand.CanExecute(null)) {
                ReorderingAcceptCommand.Execute(null);
            }
            ReorderFinishClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only from `ExpandCollapseToggle_OnClicked`, with the original click args, and
        /// only when `ExpandCollapseCommand` executed.
        /// </summary>
        public event EventHandler<EventArgs> ToggleExpandTapped;
    }
}
