/*
 * A StackLayout whose children are declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentInfoStack : StackLayout
    {
        public AttachmentInfoStack()
        {
            // Builds the children declared in the XAML into this layout.
            InitializeComponent();
        }
    }
}
