/*
 * Adds a global identifier string to the IData record contract.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IDataIdentifier : IData
    {
        string GedmGlobalId { get; set; }
    }
}
