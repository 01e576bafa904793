/*
 * Code-behind for a Syncfusion list view: action-bar taps select or clear its items, and Prism's
 * Destroy releases the list's data when the view is torn down. The iOS and other-platform teardown
 * paths differ.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// DocumentListView Page Content View XAML code behind
    /// Documents, Pictures and Videos list content
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentListContentView : ContentView, IDestructible
    {
        public DocumentListContentView()
        {
            InitializeComponent();
        }
        #region ===================== Event Handlers ===================
        /// <summary>
        /// Select all items for ListActionBar SelectAllTapped event
        /// </summary>
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // Select-all acts only in Multiple mode; in any other mode the tap does nothing.
            if (DocumentListView.SelectionMode == SelectionMode.Multiple)
            {
                DocumentListView.SelectAll();
            }
        }
        /// <summary>
        /// Unselect all items for ListActionBar UnselectAllTapped event
        /// </summary>
        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing runs in every mode except SingleDeselect, including None, Single and
            // Multiple.
            if (DocumentListView.SelectionMode != SelectionMode.SingleDeselect)
            {
                DocumentListView.SelectedItems.Clear();
            }
        }
        #endregion ================== Event Handlers ===================
        #region ==================== IDestructible ===================
        /// <summary>
        /// Interface IDestructible, which allows the destruction of objects
        /// </summary>
        public void Destroy()
        {
            // On iOS, teardown also drops the binding context and takes the list out of the
            // layout, ignoring any exception; other platforms only detach the data and item
            // sources.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (DocumentListView != null)
                    {
                        DocumentListView.DataSource.Items.Clear();
                        DocumentListView.ItemsSource = null;
                    }
                    // Clearing the binding context detaches the view from its bound object before
                    // the list is removed from mainGrid.
                    BindingContext = null;
                    mainGrid.Children.Remove(DocumentListView);
                }
                catch { }
            }
            else
            {
                // DataSource is cleared here rather than having its Items emptied as on iOS.
                DocumentListView.DataSource = null;
                DocumentListView.ItemsSource = null;
            }
        }
        #endregion ================== IDestructible ===================
    }
}
