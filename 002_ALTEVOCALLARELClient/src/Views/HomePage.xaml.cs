using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Builds the compiled XAML; its named controls stay null until this runs.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
