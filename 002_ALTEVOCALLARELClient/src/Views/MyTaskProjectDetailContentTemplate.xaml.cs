/*
 * Grid-based view whose layout is declared in XAML, compiled with the build.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyTaskProjectDetailContentTemplate : Grid
	{
		public MyTaskProjectDetailContentTemplate()
		{
			// Builds the children declared in XAML; without this the grid stays empty.
			InitializeComponent();			
		}
	}
}
