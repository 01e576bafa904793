using ALTEVO.Infra.Client.Helpers;
using ALTEVO.CALLAREL.Client.Service;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskListPage : ContentPage, IDestructible
    {
    }
}
