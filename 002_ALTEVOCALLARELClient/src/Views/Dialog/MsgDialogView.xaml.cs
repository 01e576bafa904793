/*
 * Code-behind of a XAML content view; the constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MsgDialogView : ContentView
    {
        public MsgDialogView()
        {
            InitializeComponent();
        }
    }
}
