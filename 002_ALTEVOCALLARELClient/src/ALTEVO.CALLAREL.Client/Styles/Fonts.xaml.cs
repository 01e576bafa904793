/*
 * Code-behind for the Fonts resource dictionary; its constructor loads the XAML entries.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            InitializeComponent();
        }
    }
}
