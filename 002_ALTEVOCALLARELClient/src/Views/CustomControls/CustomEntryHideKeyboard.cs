using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// An entry whose keyboard the platform hides when it is not needed.
    /// </summary>
    public class CustomEntryHideKeyboard : Entry
    {
    }
}
