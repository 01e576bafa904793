using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Stock\\StockListPage.xaml")]
    public partial class StockListPage : ContentPage, Prism.Navigation.IDestructible
    {
    }
}
