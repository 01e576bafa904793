/*
 * Code-behind of a XAML content view whose constructor just loads the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptView : ContentView
    {
        public PromptView()
        {
            InitializeComponent();
        }
    }
}
