/*
 * Code-behind of a XAML content view; construction only runs InitializeComponent on the compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveFileDialogView : ContentView
    {
        public SaveFileDialogView()
        {
            InitializeComponent();
        }
    }
}
