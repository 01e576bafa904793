/*
 * Declares the stock list page, whose XAML is compiled at build time, and marks it for Prism
 * teardown through IDestructible.
 */
using ALTEVO.CALLAREL.Client.ViewModels.Stock;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ALTEVO.CALLAREL.Client.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class StockListPage : ContentPage, IDestructible
  {
    public StockListPage()
    {
      // Builds the controls declared in the page's XAML, so they exist before any code uses them.
      InitializeComponent();
    }
  }
}
