/*
 * Settings menu page that Prism tears down through Destroy, which detaches the settings list
 * view's data in one way on iOS and another way on every other platform.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// Settings menu page.cs
    /// </summary>
    public partial class SettingsMenuPage : ContentPage, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public SettingsMenuPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Destroys this page.
        /// </summary>
        public void Destroy()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS, any exception raised during cleanup is caught and ignored, so Destroy
                // returns normally.
                try
                {
                    if (this.menuSettingsListView != null)
                    {
                        this.menuSettingsListView.DataSource.Items.Clear();
                        this.menuSettingsListView.ItemsSource = null;
                    }

                    this.BindingContext = null;
                    // After its items and binding context are cleared, the list view is also taken
                    // out of the grid.
                    this.mainGrid.Children.Remove(this.menuSettingsListView);
                }
                catch
                {
                }
            }
            else
            {
                // On other platforms the list view stays in the grid and the page's binding
                // context is kept.
                this.menuSettingsListView.DataSource = null;
                this.menuSettingsListView.ItemsSource = null;
            }
        }
    }
}
