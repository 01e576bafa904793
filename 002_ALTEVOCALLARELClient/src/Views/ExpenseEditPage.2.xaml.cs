using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseEditPage : BaseBackNavigationPage
    {
    }
}
