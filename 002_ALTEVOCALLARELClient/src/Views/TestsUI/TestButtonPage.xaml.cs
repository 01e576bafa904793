/*
 * Page with compiled XAML markup whose constructor only loads that markup.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace ALTEVO.CALLAREL.Client.Views.TestsUI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestButtonPage : Xamarin.Forms.ContentPage
    {
        public TestButtonPage()
        {
            // Builds the page from its XAML; any named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
