namespace ALTEVO.CALLAREL.Client.Views
{
    using ALTEVO.CALLAREL.Client.Entities;
    using ALTEVO.CALLAREL.Client.Enums;
    using ALTEVO.CALLAREL.Client.Services.Interfaces;
    using ALTEVO.CALLAREL.Client.Services.WorkingTimeServices;
    using ALTEVO.CALLAREL.Client.ViewModels;
    using Prism;
    using Prism.Navigation;
    using Prism.Services;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeListContentView : ContentView, IDestructible
    {
    }
}
