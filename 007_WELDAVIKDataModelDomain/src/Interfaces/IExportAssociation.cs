/*
 * Exposes a single settable GedmIsReplication flag.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IExportAssociation
    {
        bool GedmIsReplication { get; set; }
    }
}
