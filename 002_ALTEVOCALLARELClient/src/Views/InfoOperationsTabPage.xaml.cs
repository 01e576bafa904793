/*
 * Shows table operations in a Syncfusion list view, grouped by table name and collapsed once
 * loaded, with a search filter driven by the view model's search text. When the binding context
 * becomes an InfoOperationsTabViewModel, the page keeps it and adds the grouping. Typing installs
 * FilterItems as the data source filter, and the close button removes it. FilterItems reads the
 * stored context, so the context must be bound before any search text arrives.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GroupHelper = Syncfusion.DataSource.GroupDescriptor;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoOperationsTabPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Set only in OnBindingContextChanged; FilterItems reads SearchText from it.
        /// </summary>
        private InfoOperationsTabViewModel _pageContext;

        #endregion Fields

        #region Constructor

        public InfoOperationsTabPage()
        {
            InitializeComponent();
            // Collapsing waits for Loaded so that the groups exist before CollapseAll runs.
            operationsInfoListView.Loaded += _operationsInfoListView_Loaded;
        }

        private void _operationsInfoListView_Loaded(object sender, ListViewLoadedEventArgs e) => operationsInfoListView.CollapseAll();

        #endregion Constructor

        #region Methods

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is InfoOperationsTabViewModel context)
            {
                _pageContext = context;
                _InitListViewGrouping();
            }
        }

        private void _InitListViewGrouping()
        {
            // Items that are not TableOperation, or have a null TableName, get a null group key.
            operationsInfoListView.DataSource.GroupDescriptors
                .Add(new GroupHelper()
                {
                    PropertyName = "TableName",
                    KeySelector = (obj) =>
                    {
                        var item = obj as DataAccess.TableOperation;
                        return item?.TableName;
                    }
                });
        }

        private void SearchBarCloseButton_OnTapped(object sender, EventArgs e)
        {
            // Clearing Filter alone does not update the view; RefreshFilter shows every item
            // again.
            operationsInfoListView.DataSource.Filter = null;
            operationsInfoListView.DataSource.RefreshFilter();
        }

        private void SearchBarEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (operationsInfoListView.DataSource != null)
            {
                // Each text change re-runs FilterItems over all items, reading the current
                // SearchText.
                operationsInfoListView.DataSource.Filter = FilterItems;
                operationsInfoListView.DataSource.RefreshFilter();
            }
        }

        private bool FilterItems(object obj)
        {
            if (string.IsNullOrEmpty(_pageContext.SearchText)) return true;
            else
            {
                var item = obj as DataAccess.TableOperation;

                // The match ignores case on table name, item id and kind text, so the search "ord"
                // keeps an item whose table is "Orders".
                if (item.TableName?.ToLower().Contains(_pageContext.SearchText.ToLower()) == true || item.ItemId.ToLower().Contains(_pageContext.SearchText.ToLower())
                    || item.Kind.ToString().ToLower().Contains(_pageContext.SearchText.ToLower()))
                {
                    return true;
                }
                else return false;
            }
        }

        #endregion Methods
    }
}
