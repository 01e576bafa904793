using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeFilterPage : ContentPage
    {
        /// <summary>
        /// Constructor of the WorkingTimeFilterPage class
        /// </summary>
        public WorkingTimeFilterPage()
        {
            // Builds the XAML-declared layout, including mainGrid; named elements are null until
            // this call runs.
            this.InitializeComponent();
        }
    }
}
