/*
 * Loads the view's compiled XAML, then passes its list element to XAMLCustomizations.SetTemplates.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.ViewModel;
using Prism.Services.Dialogs;
using Prism.Regions;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Common;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeListContentView : ContentView, IDestructible
    {

        public WorkingTimeListContentView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which assigns the named
            // WorkingTimeListView field from the XAML.
            XAMLCustomizations.SetTemplates(WorkingTimeListView);
        }
    }
}
