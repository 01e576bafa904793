/*
 * Combines export references with navigation rules and adds a CanExport check.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IExportReferenceHeader : IExportReference, INavigationRules
    {
        bool CanExport();
    }
}
