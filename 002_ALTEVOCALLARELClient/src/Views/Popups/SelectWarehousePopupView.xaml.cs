/*
 * Defines a popup page from Rg.Plugins.Popup whose controls come from its XAML markup, compiled at
 * build time.
 */
using System.Diagnostics.CodeAnalysis;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("Style", "IDE0060:Rimuovi il parametro non usato", Justification = "<Sospeso>")]
    public partial class SelectWarehousePopupView : PopupPage
    {
        public SelectWarehousePopupView()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
