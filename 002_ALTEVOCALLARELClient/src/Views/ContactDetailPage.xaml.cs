/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; its constructor only
 * loads that markup.
 */
namespace ALTEVO.CALLAREL.Client.Views {
    
    
    /// <summary>
    /// ContactDetailPage
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ContactDetailPage : global::Xamarin.Forms.ContentPage {
        public ContactDetailPage() {
            // Builds the markup-defined content; skipping it leaves the page empty.
            this.InitializeComponent();
        }
    }
}
