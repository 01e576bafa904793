using Prism.DryIoc;
using Prism.Forms;
using Prism.Services.Dialogs;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.Models;
using DryIoc;
using ALTEVO.CALLAREL.DataModel.Domain;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskFilterPage : ContentPage
    {
    }
}
