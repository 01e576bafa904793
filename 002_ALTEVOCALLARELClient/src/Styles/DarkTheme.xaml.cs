/*
 * Resource dictionary loaded from its XAML; StyleHelper adds it to resources for dark mode.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XForms = Syncfusion.XForms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class DarkTheme : ResourceDictionary
    {

        public DarkTheme()
        {
            this.InitializeComponent();
        }

    }
}
