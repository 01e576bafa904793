/*
 * Fetches the user's photo asynchronously as raw bytes.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMsGraphService
    {
        Task<byte[]> GetUserPhotoAsync();
    }
}
