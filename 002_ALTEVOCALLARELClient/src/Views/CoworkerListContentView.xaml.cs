/*
 * Shows coworkers as a grouped, checkbox-driven list and keeps the group headers in step with item
 * selection. Clicking an item's checkbox flips that coworker's selection, and clicking a header's
 * checkbox toggles the checkbox shown on it. Either click then finds the affected groups, clears
 * the binding contexts of their visible header containers, and refreshes the list so the headers
 * rebind. Both paths end by running the view model's selection command. Records without an
 * attachment are sized to zero height, and Destroy tears the list down differently on iOS than on
 * other platforms.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using System;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource.Extensions;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoworkerListContentView : ContentView, IDestructible
    {
        /// <summary>
        /// Set whenever the binding context changes, and null when that context is not a
        /// CoworkerListViewModel, which is why every command call goes through a null-conditional.
        /// </summary>
        CoworkerListViewModel vm = null;

        public CoworkerListContentView()
        {
            InitializeComponent();
            // Group headers go through a selector, so employee groups get a header built in code
            // while resource groups use the template from the view's resources.
            CoworkerListView.GroupHeaderTemplate = new CoworkerGroupHeaderTemplateSelector
            {
                EmployeeTemplate = CreateGroupHeaderTemplate(),
                ResourceTemplate = (DataTemplate)Resources["CoworkerListGroupTemplate"]
            };
            CoworkerListView.ItemTemplate = new DataTemplate(CreateCoworkerItemCell);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            vm = this.BindingContext as CoworkerListViewModel;
        }

        void GroupHeaderCheckBoxButton_Clicked(object sender, EventArgs e)
        {
            var button = (sender as SfButton);
            var group = button.CommandParameter as GroupResult;
            if (group != null)
            {
                _RefreshGroupHeaders(group);
                CoworkerListView.RefreshView();
            }
            // Runs after the header refresh so the view model acts on selection state that is
            // already updated.
            vm?.OnSelectionCommand.Execute();
            try
            {
                if (sender is Syncfusion.XForms.Buttons.SfButton checkBoxButton
                    && checkBoxButton.Content is Syncfusion.XForms.Buttons.SfCheckBox checkBox)
                {
                    checkBox.IsChecked = !checkBox.IsChecked;
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "CoworkerListContentView_GroupHeaderCheckBoxButton_Clicked", ex.ToString() } };
                Crashes.TrackError(ex, properties);
            }
        }

        // Toggle checkbox button
        void AttachmentItemCheckBoxButton_Clicked(object sender, EventArgs e)
        {
            var button = (sender as SfButton);
            var id = button.CommandParameter as ICoworker;
            // The coworker itself is the command parameter, so flipping IsSelected here changes
            // the bound model directly.
            id.IsSelected = !id.IsSelected;

            var group = _GetGroup(id);
            if (group != null)
            {
                _RefreshGroupHeaders(group);
                CoworkerListView.RefreshView();
            }
            vm?.OnSelectionCommand.Execute();
        }


        private void _RefreshGroupHeader(GroupResult group)
        {
            // Only realized containers are visited, so headers that are scrolled out of view are
            // not touched here.
            foreach (View childItem in SfListViewHelper.GetVisualContainer(CoworkerListView).Children)
            {
                if (childItem.BindingContext == group)
                {
                    // Clearing the container's and its content's contexts makes the header rebind
                    // and recompute its state on the next RefreshView.
                    childItem.BindingContext = null;
                    (childItem as GroupHeaderItem).Content.BindingContext = null;
                }
            }
        }
        void _RefreshGroupHeaders(GroupResult group)
        {
            var parentGroup = _GetParentGroup(group);
            // Keys are compared because _GetParentGroup hands back the input group itself when it
            // is top level, and that group should not be refreshed twice.
            if (parentGroup.Key != group.Key)
            {
                _RefreshGroupHeader(parentGroup);
            }
            _RefreshGroupHeader(group);
            // Only direct subgroups are refreshed, one level down.
            if (group.SubGroups != null)
            {
                foreach (GroupResult result in group.SubGroups)
                {
                    _RefreshGroupHeader(result);
                }
            }
        }
        private GroupResult _GetGroup(object itemData)
        {
            GroupResult item = null;
            // Display items are flat and in order, so remembering the last group seen gives the
            // group just above the item; for [G1, A, G2, B], B yields G2.
            foreach (var displayItem in CoworkerListView.DataSource.DisplayItems)
            {
                if (displayItem is GroupResult)
                    item = displayItem as GroupResult;
                if (displayItem == itemData)
                    break;
            }
            return item;
        }

        private GroupResult _GetParentGroup(GroupResult inputGroup)
        {
            foreach (var parentItem in CoworkerListView.DataSource.DisplayItems)
            {
                GroupResult parentGroup = parentItem as GroupResult;
                if (parentGroup != null && parentGroup.SubGroups != null)
                {
                    foreach (GroupResult group in parentGroup.SubGroups)
                    {
                        if (group.Key == inputGroup.Key)
                            return parentGroup;
                    }
                }
            }
            // Returned when no group lists the input among its subgroups, meaning the input is top
            // level.
            return inputGroup;
        }

        // When no attachment, collapse the item
        void ListView_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            // Only records are collapsed, so group headers keep their size.
            if (e.ItemType == ItemType.Record && (e.ItemData as ICoworker).Attachment == null)
            {
                e.ItemSize = 0.0;
                // Handled makes the list use the zero size instead of its default measurement.
                e.Handled = true;
            }
        }

        public void Destroy()
        {
            if(Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    // On iOS the items are cleared and the list is pulled out of the grid, with
                    // any exception during this teardown discarded.
                    if (CoworkerListView != null)
                    {
                        CoworkerListView.DataSource.Items.Clear();
                        CoworkerListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(CoworkerListView);
                }
                catch (Exception) { }
            }
            else
            {
                CoworkerListView.DataSource = null;
                CoworkerListView.ItemsSource = null;
            }
        }
    }
}
