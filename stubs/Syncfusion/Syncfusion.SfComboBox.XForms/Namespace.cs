// Stand-in for Syncfusion.SfComboBox.XForms: the namespace Syncfusion.SfComboBox.XForms, which 002 imports
// without using a type from it.
namespace Syncfusion.SfComboBox.XForms
{
    internal static class NamespaceAnchor
    {
    }
}
