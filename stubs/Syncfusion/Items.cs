// Stand-in for Syncfusion.SfRangeSlider.XForms: a labelled value of the range slider.
namespace Syncfusion.SfRangeSlider.XForms
{
    public class Items
    {
        public string Label { get; set; }

        public double Value { get; set; }
    }
}
