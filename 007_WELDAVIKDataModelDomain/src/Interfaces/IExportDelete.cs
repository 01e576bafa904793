/*
 * Exposes a single settable IndmIsDeleted flag.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IExportDelete
    {
        bool IndmIsDeleted { get; set; }
    }
}
