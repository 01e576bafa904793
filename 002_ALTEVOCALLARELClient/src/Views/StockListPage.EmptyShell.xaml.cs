using ALTEVO.CALLAREL.Client.Helpers.Constants;
using ALTEVO.CALLAREL.Client.Helpers.Events;
using ALTEVO.CALLAREL.Client.Helpers.Extensions;
using ALTEVO.CALLAREL.Client.Helpers.Utils;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Stock;
using Prism.Events;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class StockListPage : ContentPage, IDestructible
    {
    }
}
