/*
 * Empty ContentPage subclass that adds no behaviour beyond the base constructor.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class BaseContentPage : ContentPage
    {
        public BaseContentPage()
        {
        }
    }
}
