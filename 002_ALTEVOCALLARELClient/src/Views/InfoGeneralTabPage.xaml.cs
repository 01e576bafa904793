/*
 * Shows Info items in a Syncfusion list grouped by their Group value, collapsed once loaded and
 * filtered by the view model's search text. A new binding context stores the view model and adds
 * the grouping. Typing in the search bar installs a filter over Attribute and Value, and the close
 * button removes it.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using System;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoGeneralTabPage : ContentPage
    {
        private InfoGeneralTabViewModel _pageContext;

        public InfoGeneralTabPage()
        {
            InitializeComponent();
            generalInfoListView.Loaded += _generalInfoListView_Loaded;
        }

        private void _generalInfoListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            generalInfoListView.CollapseAll();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only an InfoGeneralTabViewModel is kept; any other context leaves the stored view
            // model and grouping as they were.
            if ((BindingContext as InfoGeneralTabViewModel) is var pageContext && pageContext is not null)
            {
                _pageContext = pageContext;
                _InitListViewGrouping();
            }
        }

        private void _InitListViewGrouping()
        {
            generalInfoListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "Group",
                KeySelector = (object obj) =>
                {
                    // Items that are not Info get a null group key.
                    return (obj as Info)?.Group;
                }
            });
        }

        private void SearchBarCloseButton_OnTapped(object sender, EventArgs e)
        {
            generalInfoListView.DataSource.Filter = null;
            generalInfoListView.DataSource.RefreshFilter();
        }

        private void SearchBarEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {

            if (generalInfoListView.DataSource is not null)
            {
                // The filter reads SearchText from the stored view model when it runs, not from
                // the event arguments.
                generalInfoListView.DataSource.Filter = _FilterItems;
                generalInfoListView.DataSource.RefreshFilter();
            }
        }


        private bool _FilterItems(object obj)
        {
            // Null or empty search text lets every item through.
            if (string.IsNullOrEmpty(_pageContext.SearchText))
            {
                return true;
            }

            var data = obj as Info;

            // Both sides are lowercased, so "ab" matches Attribute "Tab"; a null Attribute or
            // Value counts as no match.
            if ((data.Attribute?.ToLower()?.Contains(_pageContext.SearchText.ToLower()) ?? false)
                || (data.Value?.ToLower()?.Contains(_pageContext.SearchText.ToLower()) ?? false))
            {
                return true;
            }

            return false;
        }
    }
}
