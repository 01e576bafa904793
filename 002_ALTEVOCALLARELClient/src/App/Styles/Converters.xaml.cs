/*
 * Code-behind for the Converters resource dictionary; its constructor loads the XAML entries.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class Converters : ResourceDictionary
    {
        public Converters()
        {
            InitializeComponent();
        }
    }
}
