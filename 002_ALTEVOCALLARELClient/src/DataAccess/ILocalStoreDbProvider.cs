/*
 * Supplies the full path of the local store database, asynchronously.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface ILocalStoreDbProvider
    {
        Task<string> GetFullDbPathAsync();
    }
}
