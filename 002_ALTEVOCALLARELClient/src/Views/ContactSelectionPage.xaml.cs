/*
 * Holds the contact selection list and, through Prism's IDestructible, releases it in Destroy,
 * with a fuller teardown on iOS than on other platforms.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactSelectionPage : ContentPage, IDestructible
    {
        public ContactSelectionPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // Any exception in the iOS teardown is ignored, so Destroy returns without
                // throwing.
                try
                {
                    if (ContactList != null)
                    {
                        // Items are emptied while the data source is still attached, before
                        // ItemsSource is cleared.
                        ContactList.DataSource.Items.Clear();
                        ContactList.ItemsSource = null;
                    }

                    BindingContext = null;
                    mainGrid.Children.Remove(ContactList);

                }
                catch (Exception) { }
            }
            else
            {
                ContactList.DataSource = null;
                ContactList.ItemsSource = null;
            }
        }
    }
}
