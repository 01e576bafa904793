using ALTEVO.CALLAREL.Client.Controls.TabPages;
using ALTEVO.CALLAREL.Client.Controls.WorkingSpace.Interfaces;
using ALTEVO.CALLAREL.Client.DAL;
using ALTEVO.CALLAREL.Client.DI;
using ALTEVO.CALLAREL.Client.Domain;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.WorkingSpace.Controls.ControlParameters;
using ALTEVO.CALLAREL.Client.WorkingSpace.Drawing.Interfaces;
using ALTEVO.CALLAREL.Client.WorkingSpace.Service;
using ALTEVO.CALLAREL.Client.WorkingSpace.Service.Interface;
using ALTEVO.CALLAREL.Client.WorkingSpace.Service.Model;
using ALTEVO.CALLAREL.Client.WorkingSpace.Service.SyncStructures;
using ALTEVO.CALLAREL.Client.WorkingSpace.Views;
using WELDAVIK.DataModel.Domain.Model.ConfigurableMaterial;
using WELDAVIK.FileService.Client;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
    }
}
