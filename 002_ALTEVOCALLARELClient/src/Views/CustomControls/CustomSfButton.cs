using Syncfusion.XForms.Buttons;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// The app's button; its look comes from the button styles.
    /// </summary>
    public class CustomSfButton : SfButton
    {
    }
}
