/*
 * Code-behind for a Xamarin.Forms view that loads its compiled XAML on construction and, as a
 * Prism IDestructible, clears its binding context when destroyed.
 */
using ALTEVO.CALLAREL.Client.Dto;
using ALTEVO.CALLAREL.Client.Interfaces.API;
using Prism.Navigation;
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoworkerListContentView : ContentView, IDestructible
    {
        public CoworkerListContentView()
        {
            InitializeComponent();
        }
        public void Destroy()
        {
            // Setting the context to null detaches the view's bindings from the previous view
            // model.
            this.BindingContext = null;
        }
    }
}
