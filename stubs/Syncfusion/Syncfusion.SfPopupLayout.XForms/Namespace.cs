// Stand-in for Syncfusion.SfPopupLayout.XForms: the namespace Syncfusion.SfPopupLayout.XForms, which 002 imports
// without using a type from it.
namespace Syncfusion.SfPopupLayout.XForms
{
    internal static class NamespaceAnchor
    {
    }
}
