using Xamarin.Essentials;
using ALTEVO.CALLAREL.Client.Localization;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeFilterPage : ContentPage
    {
        /// <summary>
        /// Constructor of the WorkingTimeFilterPage class
        /// Initializes a new instance of the WorkingTimeFilterPage class.
        /// Code-behind only loads the XAML; all behaviour lives in bound commands and properties.
        /// </summary>
        public WorkingTimeFilterPage()
        {
            // Builds the XAML-declared layout, including mainGrid; named elements are null until
            // this call runs.
            // Builds the compiled XAML tree; named elements such as mainGrid are null until this
            // call returns.
            this.InitializeComponent();
        }
    }
}
