// Stand-in for Syncfusion.SfListView.XForms: the namespace Syncfusion.SfListView.XForms, which 002 imports without
// using a type from it.
namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceAnchor
    {
    }
}
