using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
	public partial class ActualStockListFilterPage : ContentPage
	{
	}
}
