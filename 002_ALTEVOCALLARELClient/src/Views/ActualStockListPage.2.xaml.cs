using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActualStockListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// The view model is attached by Prism through AutowireViewModel in the XAML, not here.
        /// </summary>
        public ActualStockListPage()
        {
            // Builds the XAML tree; named elements like StockListView are null before this call.
            InitializeComponent();
        }
    }
}
