/*
 * Builds a Xamarin.Forms content view whose layout is declared in XAML and compiled at build time,
 * so the constructor only needs to load that layout.
 */
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Resource;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.MyTaskTabbed;
using ALTEVO.CALLAREL.Client.ViewModels.ServiceTask;
using ALTEVO.CALLAREL.Client.Views.MyTaskTabbed.CheckListModal;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Syncfusion.ListView.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListContentView : ContentView, IDestructible
    {
	    public CheckListContentView()
		{
			// Creates the controls declared in the XAML and fills the generated fields for named
			// elements, so it must run before any code touches those elements.
			InitializeComponent ();
        }
    }
}
