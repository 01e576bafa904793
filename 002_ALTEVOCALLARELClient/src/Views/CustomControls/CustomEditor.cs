using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// An editor that, growing with its text, never gets lower than AutoSizeMinimumHeight.
    /// </summary>
    public class CustomEditor : Editor
    {
        public static readonly BindableProperty AutoSizeMinimumHeightProperty =
            BindableProperty.Create(nameof(AutoSizeMinimumHeight), typeof(double), typeof(CustomEditor), -1d,
                propertyChanged: (b, o, n) => ((CustomEditor)b).MinimumHeightRequest = (double)n);

        public double AutoSizeMinimumHeight
        {
            get => (double)GetValue(AutoSizeMinimumHeightProperty);
            set => SetValue(AutoSizeMinimumHeightProperty, value);
        }
    }
}
