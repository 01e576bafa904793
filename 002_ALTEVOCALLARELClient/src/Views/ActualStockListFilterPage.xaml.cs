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

        public ActualStockListFilterPage()
        {
            this.InitializeComponent();
        }

        private async void LabeledSwitch_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            ActualStockListFilterViewModel vm = BindingContext as ActualStockListFilterViewModel;

            if (vm != null)
            {
                await vm.GetAvailableWarehouses();
            }
        }
    }
}
