/*
 * Code-behind for a view that lists working-time entries in a Syncfusion list view bound to a
 * WorkingTimeListViewModel. The constructor subscribes to DataSourceRefreshedEvent, and each time
 * it fires the view re-applies the expanded or collapsed state stored in the view model's
 * CurrentGrouping to the list's groups. Action-bar handlers select, clear, expand or collapse
 * rows, while combo box handlers filter the time zones and pass the chosen one to the view model.
 * Destroy drops the subscription and detaches the list.
 */
using System;
using System.Linq;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
  {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeListContentView : ContentView, IDestructible
      {
        private readonly PubSubEvent _dataSourceRefreshedEvent;
        /// <summary>
        /// Kept so Destroy can unsubscribe; otherwise the aggregator would keep calling into a
        /// discarded view.
        /// </summary>
        private readonly SubscriptionToken __dataSourceRefreshedToken;

        public WorkingTimeListContentView(IEventAggregator eventAggregator)
          {
            InitializeComponent();

            _dataSourceRefreshedEvent = eventAggregator.GetEvent<DataSourceRefreshedEvent>();
            // Subscribed after InitializeComponent, so WorkingTimeListView exists whenever the
            // handler runs.
            __dataSourceRefreshedToken = _dataSourceRefreshedEvent.Subscribe(_RestoreGroupsExpandState);
          }

        #region ListActionBar event handling

        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
          {
            // SelectAll runs only in Multiple mode, so a single-selection list never gets every
            // row selected.
            if(WorkingTimeListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple)
              {
                WorkingTimeListView.SelectAll();
              }
          }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
          {
            // Clearing is allowed in both Single and Multiple modes; only None is skipped.
            if(WorkingTimeListView.SelectionMode != Syncfusion.ListView.XForms.SelectionMode.None)
              {
                WorkingTimeListView.SelectedItems.Clear();
              }
          }

        #endregion

        #region IDestructible

        public void Destroy()
          {
            _dataSourceRefreshedEvent.Unsubscribe(__dataSourceRefreshedToken);

            // On iOS the items, ItemsSource and BindingContext are cleared and the list is removed
            // from the grid, with any exception swallowed; other platforms only null DataSource
            // and ItemsSource.
            if(Device.RuntimePlatform == Device.iOS)
              {
                try
                  {
                    if (WorkingTimeListView != null)
                      {
                        WorkingTimeListView.DataSource.Items.Clear();
                        WorkingTimeListView.ItemsSource = null;
                      }

                    BindingContext = null;

                    mainGrid.Children.Remove(WorkingTimeListView);
                  }
                catch (Exception) { }
              }
            else
              {
                WorkingTimeListView.DataSource = null;
                WorkingTimeListView.ItemsSource = null;
              }
          }

        #endregion

        #region DataSource refreshed event handler

        private void _RestoreGroupsExpandState()
          {
            // Nothing happens when the context is another type or no grouping state is recorded.
            if (BindingContext is WorkingTimeListViewModel vm && vm.CurrentGrouping != null && vm.CurrentGrouping.Any())
              {
                foreach (var item in WorkingTimeListView.DataSource.Groups)
                  {
                    // Keys missing from the dictionary leave their group untouched; with {"A":
                    // true, "B": false}, A expands, B collapses and C stays as it is.
                    if(vm.CurrentGrouping.TryGetValue(item.Key, out bool isExpanded))
                      {
                        if(isExpanded)
                          {
                            WorkingTimeListView.ExpandGroup(item);
                          }
                        else
                          {
                            WorkingTimeListView.CollapseGroup(item);
                          }
                      }
                  }
              }
          }

        #endregion

        private void ComboBox_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
           if (BindingContext is WorkingTimeListViewModel viewModel)
           {
              if (sender is ComboBox comboBox)
              {
                 // The cast gives null if the item is not a TimeZoneInfoExt, and the command still
                 // runs with that null.
                 viewModel.SelectedTimeZoneInfo = comboBox.SelectedItem as TimeZoneInfoExt;
                 viewModel.OnTimeZoneChangedCommand.Execute();
              }
           }

        }

        private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
           if (BindingContext is WorkingTimeListViewModel viewModel)
           {
              if (sender is ComboBox comboBox)
              {
                 if (!e.NewTextValue.IsNullOrEmpty())
                 {
                    // Matching is a case-insensitive substring test on DisplayName, and results
                    // are sorted by base UTC offset.
                    comboBox.ItemsSource = viewModel.TimeZoneInfos.Where(x => x.DisplayName.ToLower().Contains(e.NewTextValue.ToLower())).OrderBy(x => x.ZoneInfo.BaseUtcOffset).ToList();
                 }
                 else
                 {
                    // With null or empty text the full list is restored in the view model's own
                    // order, unsorted.
                    comboBox.ItemsSource = viewModel.TimeZoneInfos;
                 }
              }
           }
        }

        #region UI actions

        public void ListActionBar_ToggleExpandTapped(object sender, EventArgs e)
        {
           ToggleExpand();
        }

        private void ToggleExpand()
        {
           if (BindingContext is WorkingTimeListViewModel vm)
           {
              // Any expanded group makes this collapse all, so a mixed state always ends fully
              // collapsed.
              if (!vm.IsAnyGroupExpanded)
              {
                 ExpandAll();
              }
              else
              {
                 CollapseAll();
              }
           }
        }

        private void ExpandAll()
        {
           WorkingTimeListView.ExpandAll();
        }

        private void CollapseAll()
        {
           WorkingTimeListView.CollapseAll();
        }

        #endregion

    }
}
