/*
 * Code-behind for a XAML page that is compiled at build time and extends BaseContentPage.
 */
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsWorkingTimePage : BaseContentPage
	{
		public SettingsWorkingTimePage()
			: base()
		{
			// Builds the controls declared in this page's XAML.
			InitializeComponent();
		}
	}
}
