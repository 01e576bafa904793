/*
 * Shows protocols in a Syncfusion list whose item templates come from a ProtocolItemTemplate
 * holding a reference to this view. Action-bar taps select or clear all items, and Destroy, from
 * Prism's IDestructible, detaches the list's data and binding context.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using System;

using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ProtocolListContentView : ContentView, IDestructible
    {
        public ProtocolListContentView()
        {
            InitializeComponent();
            ProtocolListView.ItemTemplate = new DataTemplate(new ProtocolItemTemplate { root = this }.LoadDataTemplate);
        }

        private void ListActionBar_SelectAllTapped(object sender, EventArgs e) {
            // Select-all acts only in Multiple mode; other modes ignore the tap.
            if (this.ProtocolListView.SelectionMode == SelectionMode.Multiple) {
                this.ProtocolListView.SelectAll();
            }
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e) {
            if (this.ProtocolListView.SelectionMode == SelectionMode.Multiple){
                this.ProtocolListView.SelectedItems.Clear();
            }
        }

        public void Destroy()
        {
            // On iOS the list's items are cleared and the list is removed from mainGrid, and any
            // exception is swallowed so teardown still continues.
            if (Device.RuntimePlatform == "iOS")
            {
                try
                {
                    if (ProtocolListView != null)
                    {
                        ProtocolListView.DataSource.Items.Clear();
                        ProtocolListView.ItemsSource = null;

                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(ProtocolListView);
                }
                catch
                {
                }
            }
            else
            {
                // Other platforms only drop the data and items sources, and the list stays in the
                // grid.
                ProtocolListView.DataSource = null;
                ProtocolListView.ItemsSource = null;
            }
            // This runs on both paths, so the binding context is cleared even if the iOS block
            // threw early.
            BindingContext = null;
        }
    }
}
