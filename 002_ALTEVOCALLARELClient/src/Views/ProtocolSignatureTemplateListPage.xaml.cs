/*
 * Defines a XAML-compiled page that, through Prism's IDestructible, releases its signature
 * template list when destroyed, with a fuller teardown on iOS than on other platforms.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProtocolSignatureTemplateListPage : ContentPage, IDestructible
    {
        public ProtocolSignatureTemplateListPage()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (SignatureTemplateListView != null)
                    {
                        // On iOS the items are emptied first, then the list is detached from its
                        // source, the binding context and the grid; any exception is caught and
                        // ignored.
                        SignatureTemplateListView.DataSource.Items.Clear();
                        SignatureTemplateListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(SignatureTemplateListView);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // On other platforms only both data references on the list are cleared.
                SignatureTemplateListView.DataSource = null;
                SignatureTemplateListView.ItemsSource = null;
            }
        }
    }
}
