using ALTEVO.CALLAREL.Client.Views.CustomControls;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views;

/// <summary>
/// View for ProtocolGenerationSetup page.
/// </summary>
[SuppressMessage("Usage", "CA2245:Do not assign a property to itself.", Justification = "External bug")]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProtocolGenerationSetupPage : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProtocolGenerationSetupPage"/> class.
    /// </summary>
    public ProtocolGenerationSetupPage()
	{
		// Builds the page from its compiled XAML and assigns named fields such as
		// ComboBoxTimeZone, so those fields stay null until this call returns.
		this.InitializeComponent();
    }
}
