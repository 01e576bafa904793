/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsStocklistPage : BaseContentPage
    {
        public SettingsStocklistPage()
        {
            // Builds the page's content from its XAML markup.
            InitializeComponent();
        }
    }
}
