/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProtocolMergeSetupPage : ContentPage
	{
		public ProtocolMergeSetupPage()
		{
			// Builds the content declared in the page's XAML, which does not exist before this
			// call.
			this.InitializeComponent();
		}
	}
}
