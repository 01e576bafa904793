using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Search
{
    /// <summary>
    /// Page for searching and loading Customers data.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadCustomersPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadCustomersPage"/> class.
        /// </summary>
        public LoadCustomersPage()
        {
            // Builds the compiled XAML tree; Prism's ViewModelLocator attaches the view model, so
            // no BindingContext is set here for the bindings.
            InitializeComponent();
        }
    }
}
