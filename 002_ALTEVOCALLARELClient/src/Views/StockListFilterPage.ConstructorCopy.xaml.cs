/*
 * Creates the stock list filter page, whose constructor only builds the controls declared in its
 * XAML.
 */
using ALTEVO.CALLAREL.Client.Model.Domain.WMSManager;
using ALTEVO.CALLAREL.Client.ViewModels.Filters;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StockListFilterPage : ContentPage
	{
		public StockListFilterPage()
		{
			// Named XAML controls stay null until this call creates them.
			InitializeComponent();
		}
	}
}
