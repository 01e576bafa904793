/*
 * Xamarin.Forms page whose XAML layout is compiled at build time.
 */
namespace ALTEVO.CALLAREL.Client.Views;

using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsEmailTemplatePage : BaseContentPage
{
    public SettingsEmailTemplatePage()
    {
        // Loads the controls declared in the XAML.
        InitializeComponent();
    }
}
