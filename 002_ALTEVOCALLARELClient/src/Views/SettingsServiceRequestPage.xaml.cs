/*
 * Code-behind for a XAML page compiled at build time; it only loads its markup on top of the base
 * page.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <inheritdoc cref="BaseContentPage"/>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsServiceRequestPage : BaseContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsServiceRequestPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
