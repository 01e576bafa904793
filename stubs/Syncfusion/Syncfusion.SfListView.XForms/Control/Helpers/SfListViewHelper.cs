// Stand-in for Syncfusion.SfListView.XForms: Syncfusion.ListView.XForms.Control.Helpers.
namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class SfListViewHelper
    {
        public static VisualContainer GetVisualContainer(this SfListView listView)
        {
            return listView.Container;
        }
    }
}
