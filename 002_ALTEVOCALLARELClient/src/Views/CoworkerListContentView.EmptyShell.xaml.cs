using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Model;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.MyTask;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CoworkerListContentView : ContentView, IDestructible
	{
	}
}
