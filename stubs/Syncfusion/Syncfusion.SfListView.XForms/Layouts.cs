// Stand-in for Syncfusion.SfListView.XForms: layout managers, drag helpers and the item containers.
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView { get; set; }

        /// <summary>
        /// Ignores position and disableAnimation here, unlike Syncfusion's, which scrolls the row
        /// to that position, animated unless disabled.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position, bool disableAnimation)
        {
            ListView.TopIndex = rowIndex;
        }
    }

    public class LinearLayout : LayoutBase
    {
    }

    public class GridLayout : LayoutBase
    {
        public int SpanCount { get; set; } = 1;
    }

    public class DragDropController
    {
        public bool UpdateSource { get; set; }
    }

    public class DragIndicatorView : ContentView
    {
        public static readonly BindableProperty ListViewProperty =
            BindableProperty.Create(nameof(ListView), typeof(SfListView), typeof(DragIndicatorView));

        public SfListView ListView
        {
            get => (SfListView)GetValue(ListViewProperty);
            set => SetValue(ListViewProperty, value);
        }
    }

    public class GroupHeaderItem : ContentView
    {
    }

    public class VisualContainer : StackLayout
    {
    }
}
