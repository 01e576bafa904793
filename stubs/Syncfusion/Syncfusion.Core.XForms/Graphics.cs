// Stand-in for Syncfusion.Core.XForms: gradient stops, a linear gradient brush and a view that paints one.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Offset { get; set; }
    }

    public class SfLinearGradientBrush : BindableObject
    {
        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();
    }

    /// <summary>
    /// Paints nothing in this stub; Syncfusion's view fills itself with BackgroundBrush.
    /// </summary>
    public class SfGradientView : View
    {
        public SfLinearGradientBrush BackgroundBrush { get; set; }
    }
}
