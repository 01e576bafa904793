using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Navigation;

using Syncfusion.DataSource.Extensions;

using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferWorkingTimePage : ContentPage, IDestructible
    {
    }
}
