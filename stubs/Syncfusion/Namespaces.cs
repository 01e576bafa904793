// Stand-in for Syncfusion's SfDataGrid, Data, EffectsView and TouchHandling packages: only their namespaces, which
// 002 imports without using a type from them.
namespace Syncfusion.SfDataGrid.XForms
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Syncfusion.Data.Extensions
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Syncfusion.XForms.EffectsView
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Syncfusion.XForms.TouchHandling
{
    internal static class NamespaceAnchor
    {
    }
}
