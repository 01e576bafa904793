using Prism.Navigation;
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderProtocolsListPage : ContentPage, IDestructible
    {
        #region Ctor
        /// <summary>
        /// Code-behind for the order protocol list; Prism calls Destroy when the page is removed
        /// from navigation, which releases the list data and bindings.
        /// </summary>
        public OrderProtocolsListPage()
        {
            // Must run before CreateProtocolItemView is used, because the row bindings take
            // ProtocolListView as their source and the page resources are loaded here.
            InitializeComponent();
        }
        #endregion

        #region Events
        void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            // SelectAll only makes sense when several items can be selected, so other modes leave
            // the selection as it is.
            if (ProtocolListView.SelectionMode == SelectionMode.Multiple)
            {
                this.ProtocolListView.SelectAll();
            }
        }

        void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            // Clearing is allowed in Single and Multiple mode, but not when selection is off.
            if (ProtocolListView.SelectionMode != SelectionMode.None)
            {
                this.ProtocolListView.SelectedItems.Clear();
            }
        }
        #endregion

        #region IDestructible segítség a memória-környezet tisztán tartása végett
        /// <summary>
        /// On iOS only, the items are cleared before ItemsSource is nulled, the binding is dropped
        /// and the list is taken out of mainGrid. Any exception there is swallowed, so teardown
        /// never throws.
        /// </summary>
        public void Destroy()
        {
            // Passes the teardown on to the view model only if it implements IDestructible.
            (BindingContext as IDestructible)?.Destroy();
            // iOS-en van egy probléma a listview-val, hogy a memóriából nem akarja kirúgni az adatokat
            // ezért külön megcsináltuk ezt a chatet iOS-re ami az adtok törlése után töröli az ItemsSource-t
            // illetve visszavesszük a ListView-t a mainGridből, ha a memóriába maradna referenciaként

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                try
                {
                    if (ProtocolListView != null)
                    {
                        // Remove the Items of the List
                        this.ProtocolListView.DataSource.Items.Clear();

                        // Set the ItemsSource of the ListView to null, it frees a little memory
                        this.ProtocolListView.ItemsSource = null;
                    }

                    // Unbind the page
                    // This is extreme important, otherwise the page will stay in the memory
                    BindingContext = null;

                    // Remove the ProtocolListView from the Grid's children collection
                    // This prevent to stay a reference of the ProtocolListView in the memory
                    this.mainGrid.Children.Remove(ProtocolListView);
                }
                catch
                {

                }
            }
            else
            {
                // On other platforms, detaching DataSource and ItemsSource is the whole cleanup.
                ProtocolListView.DataSource = null;
                ProtocolListView.ItemsSource = null;
            }
        }
        #endregion
    }
}
