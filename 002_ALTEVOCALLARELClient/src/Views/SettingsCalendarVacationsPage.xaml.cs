/*
 * Code-behind for a Xamarin.Forms page with no logic beyond its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsCalendarVacationsPage : BaseContentPage
	{
		public SettingsCalendarVacationsPage()
		{
			// Builds the controls declared in the compiled XAML.
			InitializeComponent();
		}
	}
}
