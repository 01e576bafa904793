/*
 * Supplies the parameterless constructor of the XAML-compiled MaterialEditPage partial class,
 * which derives from BaseBackNavigationPage.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.DataModel.Domain.V2Cost;

using FluentResults;

using Prism.Navigation;
using Syncfusion.XForms.ComboBox;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static ALTEVO.CALLAREL.Client.Helpers.Constants;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
        /// <summary>
        /// InitializeComponent is generated from the page's XAML and builds its declared elements,
        /// so it must run before code uses any named control.
        /// </summary>
        public MaterialEditPage() => InitializeComponent();
        
    }
}
