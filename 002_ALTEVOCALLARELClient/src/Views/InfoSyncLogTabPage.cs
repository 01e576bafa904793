/*
 * Filters a list of sync table records by search text read from the page's view model. The view
 * model is cached whenever it becomes the binding context; typing installs a filter predicate and
 * refreshes the list, and the close button removes it.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Syncfusion.DataSource;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InfoSyncLogTabPage : ContentPage
{
    InfoSyncLogTabViewModel _pageContext;
    public InfoSyncLogTabPage()
    {
        InitializeComponent();
    }
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // If the new context is another type, the previously cached view model stays in use.
        if (BindingContext is InfoSyncLogTabViewModel vm)
        {
            _pageContext = vm;
        }
    }
    void SearchBarCloseButton_OnTapped(object sender, EventArgs e)
    {
        // Only the list's filter is cleared here, so all rows reappear while the view model's
        // search text is left as it is.
        syncLogInfoListView.DataSource.Filter = null;
        syncLogInfoListView.DataSource.RefreshFilter();
    }
    void SearchBarEntry_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Typing before the list has a data source installs no filter.
        if (syncLogInfoListView.DataSource != null)
        {
            syncLogInfoListView.DataSource.Filter = new Predicate<object>(_FilterItems);
            syncLogInfoListView.DataSource.RefreshFilter();
        }
    }
    private bool _FilterItems(object obj)
    {
        // Empty search text keeps every row.
        if (string.IsNullOrEmpty(_pageContext.SearchText))
            return true;

        var item = obj as DataAccess.SyncTableInfo;
        // Only the table name is lowercased before matching, so search "12" matches a count of
        // 120, and null fields never match.
        return item.TableName?.ToLower().Contains(_pageContext.SearchText.ToLower()) == true
            || item.LastSync?.ToString()?.Contains(_pageContext.SearchText.ToLower()) == true
            || item.RecordsCount?.ToString()?.Contains(_pageContext.SearchText.ToLower()) == true
            ? true
            : false;
    }
}
