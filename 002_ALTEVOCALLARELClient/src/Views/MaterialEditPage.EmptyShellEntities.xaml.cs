using ALTEVO.CALLAREL.Client.Common;
using ALTEVO.CALLAREL.Client.Entities;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
    }
}
