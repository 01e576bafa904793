namespace ALTEVO.CALLAREL.Client.Views
{
    using System.CodeDom.Compiler;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Prism.Navigation;
    using Syncfusion.ListView.XForms;
    
    
    public partial class OrderProtocolsListPage : Xamarin.Forms.ContentPage, Prism.Navigation.IDestructible {
        
        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(OrderProtocolsListPage));
            mainGrid = this.FindByName<Xamarin.Forms.Grid>("mainGrid");
            ProtocolListView = this.FindByName<Syncfusion.ListView.XForms.SfListView>("ProtocolListView");
        }
    }
}
