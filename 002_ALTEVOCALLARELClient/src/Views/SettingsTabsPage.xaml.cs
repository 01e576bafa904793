/*
 * A settings page that, when Prism destroys it, detaches its Syncfusion list view from its data,
 * with a different teardown on iOS.
 */
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTabsPage : ContentPage, IDestructible
    {
        public SettingsTabsPage()
        {
            InitializeComponent();
        }

        #region - - - - - - IDestructible - - - - - -

        public void Destroy()
        {
            // On iOS the items are emptied before the source is dropped, then the binding context
            // and the list itself are removed; any exception is swallowed.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (tabsSettingsListView != null)
                    {
                        tabsSettingsListView.DataSource.Items.Clear();
                        tabsSettingsListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    mainGrid.Children.Remove(tabsSettingsListView);                    
                }
                catch { }
            }
            else
            {
                // Other platforms only drop both sources, leaving the list in the grid and the
                // binding context set.
                tabsSettingsListView.DataSource = null;
                tabsSettingsListView.ItemsSource = null;
            }
        }
        #endregion
    }
}
