/*
 * Code-behind for a list cell whose layout comes only from its compiled XAML, loaded in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuGroupHeaderEmpty : ViewCell
    {
        public MenuGroupHeaderEmpty()
        {
            InitializeComponent();
        }
    }
}
