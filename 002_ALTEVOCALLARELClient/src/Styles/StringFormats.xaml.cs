/*
 * Code-behind whose constructor loads the resources declared in its XAML.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class StringFormats : ResourceDictionary
    {
        public StringFormats()
        {
            InitializeComponent();
        }
    }
}
