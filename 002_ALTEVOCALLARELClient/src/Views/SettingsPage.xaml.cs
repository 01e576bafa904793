/*
 * Code-behind for a BaseContentPage whose content is defined wholly in its compiled XAML.
 */
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class SettingsPage : BaseContentPage
	{
		public SettingsPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
    }
}
