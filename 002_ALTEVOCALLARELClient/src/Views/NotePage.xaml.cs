/*
 * Code-behind for a view whose layout is declared in XAML, compiled at build time.
 */
using ALTEVO.CALLAREL.Client.Localization;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotePage 
    {
        public NotePage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
