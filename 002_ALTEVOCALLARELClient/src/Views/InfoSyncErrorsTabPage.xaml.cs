/*
 * Shows sync errors in a list grouped by table name, with a search box that filters it. Once the
 * binding context becomes the view model, the page keeps it and sets up grouping. The filter
 * predicate reads the view model's SearchText, so it only works after that step.
 */
using System;

using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoSyncErrorsTabPage : ContentPage
    {
        InfoSyncErrorsTabViewModel _pageContext;
        public InfoSyncErrorsTabPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if ((BindingContext as InfoSyncErrorsTabViewModel) is InfoSyncErrorsTabViewModel model)
            {
                _pageContext = model;
                _InitListViewGrouping();
            }
        }

        void _InitListViewGrouping()
        {
            // Groups errors by table name, and every group starts collapsed.
            this.syncErrorsInfoListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "TableName",
                KeySelector = (obj1) =>
                {
                    var item = (obj1 as MobileServiceTableOperationError);
                    return item?.TableName;
                }
            });

            this.syncErrorsInfoListView.CollapseAll();
        }

        void SearchBarCloseButton_OnTapped(object sender, EventArgs e)
        {
            // Clears the predicate so every error shows again, but the view model's SearchText is
            // left unchanged.
            this.syncErrorsInfoListView.DataSource.Filter = null;
            this.syncErrorsInfoListView.DataSource.RefreshFilter();
        }
        
        void SearchBarEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.syncErrorsInfoListView.DataSource != null)
            {
                // Refreshes on each keystroke so the current SearchText is applied.
                this.syncErrorsInfoListView.DataSource.Filter = _FilterItems;
                this.syncErrorsInfoListView.DataSource.RefreshFilter();
            }
        }
        bool _FilterItems(object obj)
        {
            // Does a case-insensitive substring match on table name, status or operation kind, and
            // a null name or status is no match. For example, "upd" keeps an Update error.
            if (string.IsNullOrEmpty(_pageContext.SearchText)) return true;
            else
            {
                var item = obj as MobileServiceTableOperationError;
                if ((item.TableName?.ToLower().Contains(_pageContext.SearchText.ToLower()) ?? false) ||
                    ((item.Status?.ToString().ToLower().Contains(_pageContext.SearchText.ToLower()) ?? false)) ||
                    item.OperationKind.ToString().ToLower().Contains(_pageContext.SearchText.ToLower())
                    )
                    return true;
                else
                    return false;
            }
        }
    }
}
