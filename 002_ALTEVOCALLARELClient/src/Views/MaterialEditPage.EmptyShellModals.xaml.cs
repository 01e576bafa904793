using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Infrastructure;
using ALTEVO.CALLAREL.Client.Modals;
using ALTEVO.CALLAREL.Client.Util;
using ALTEVO.CALLAREL.DataModel.Domain;
using Prism.Services;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MaterialEditPage : BaseBackNavigationPage
	{
   
	}
}
