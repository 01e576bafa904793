/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from compiled XAML.
 */
using FluentResults;
using Syncfusion.SfPopupLayout.XForms;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestFilterPage : ContentPage {
        public ServiceRequestFilterPage() {
            // Must run first: controls named in the XAML stay null until it does.
            InitializeComponent();
        }


    }
}
