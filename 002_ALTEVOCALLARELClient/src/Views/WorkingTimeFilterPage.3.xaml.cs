using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeFilterPage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads the XAML; all behaviour lives in bound commands and properties.
        /// </summary>
        public WorkingTimeFilterPage()
        {
            InitializeComponent();
        }
    }
}
