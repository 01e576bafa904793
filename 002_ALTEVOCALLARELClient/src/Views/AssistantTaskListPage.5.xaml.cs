using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskListPage : ContentPage, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Prism calls Destroy on this page when the user navigates away from it.
        /// </summary>
        public AssistantTaskListPage()
        {
            // Builds the XAML controls; must run before any named control is used.
            InitializeComponent();
        }
    }
}
