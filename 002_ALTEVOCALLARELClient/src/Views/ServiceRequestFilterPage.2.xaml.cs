using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestFilterPage : ContentPage
    {
        /// <summary>
        /// Builds the page's controls from its compiled XAML markup.
        /// </summary>
        public ServiceRequestFilterPage()
        {
            // Must run first; named elements from markup are null until it returns.
            InitializeComponent();
        }
    }
}
