using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public partial class Sizes : ResourceDictionary
    {
        public Sizes()
        {
            InitializeComponent();
        }
    }
}
