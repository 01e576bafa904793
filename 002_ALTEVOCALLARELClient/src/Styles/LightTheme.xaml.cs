/*
 * Resource dictionary loaded from its XAML; StyleHelper adds it to resources for light mode.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XForms = Syncfusion.XForms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class LightTheme : ResourceDictionary
    {

        public LightTheme()
        {
            this.InitializeComponent();
        }

    }
}
