/*
 * Custom Xamarin.Forms view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingItem : ContentView
    {
        public SettingItem()
        {
            // Builds the children declared in the XAML; none exist before this call.
            InitializeComponent();
        }
    }
}
