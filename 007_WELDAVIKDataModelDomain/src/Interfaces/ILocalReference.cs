/*
 * Adds entity type and local id to the global-id identifier contract.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface ILocalReference : IDataIdentifier
    {
        string GedmEntityType { get; set; }
        string GedmLocalId { get; set; }
    }
}
