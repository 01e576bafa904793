/*
 * Partial content view, compiled from XAML and marked destructible for Prism, whose constructor
 * builds its layout from XAML.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// 任務
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListContentView : ContentView, IDestructible
    {
        /// <summary>
        /// 建構式
        /// </summary>
        public CheckListContentView()
        {
            // Creates the XAML-declared elements, which don't exist before this call.
            this.InitializeComponent();
        }
    }
}
