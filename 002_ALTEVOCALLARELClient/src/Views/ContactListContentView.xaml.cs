/*
 * Shows a contact list and, when Prism tears the view down through Destroy, detaches the list's
 * data and bindings, with a separate cleanup path on iOS.
 */
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using System;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ContactListContentView : ContentView, IDestructible
    {
        public ContactListContentView()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            // On iOS, any exception during cleanup is swallowed, and the list is also removed from
            // mainGrid; other platforms only null the data and items sources.
            if (Device.RuntimePlatform == "iOS")
            {
                try
                {
                    if (contactListView!=null)
                    {
                        contactListView.DataSource.Items.Clear();

                        contactListView.ItemsSource = null;
                    }
                    this.BindingContext = null;
                    mainGrid.Children.Remove(contactListView);

                }
                catch (Exception e)
                {
                }
            }
            else
            {
                contactListView.DataSource = null;
                contactListView.ItemsSource = null;
            }
        }
    }
}
