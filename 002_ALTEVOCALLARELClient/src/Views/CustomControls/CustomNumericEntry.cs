using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// An entry with the numeric keyboard.
    /// </summary>
    public class CustomNumericEntry : Entry
    {
        public CustomNumericEntry()
        {
            Keyboard = Keyboard.Numeric;
        }
    }
}
