/*
 * Opens a map search for text, or directions to an address, asynchronously.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMapService
    {
        Task SearchOnMapAsync(string searchText);
        Task OpenDirectionsAsync(string destinationAddress);
    }
}
