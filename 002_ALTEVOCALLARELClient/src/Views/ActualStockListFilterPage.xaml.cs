using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.ViewModels;
using WELDAVIK.DataModel;
using WELDAVIK.DataModel.Domain;
using System.CodeDom.Compiler;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Filters\\ActualStockListFilterPage.xaml")]
    public partial class ActualStockListFilterPage : ContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Grid mainGrid;

        /// <summary>
        /// While the switch animates, the whole page is disabled so no other control can be tapped
        /// mid-transition; input is re-enabled once the state change reports it is no longer
        /// animating.
        /// </summary>
        private async void LabeledSwitch_OnStateChanged(object sender, Client.Views.CustomControls.SwitchStateChangedEventArgs e)
        {
            mainGrid.IsEnabled = !e.IsAnimating;
            ActualStockListFilterViewModel vm = BindingContext as ActualStockListFilterViewModel;

            if (vm != null)
            {
                await vm.GetAvailableWarehouses();
            }
        }
    }
}
