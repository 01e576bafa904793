/*
 * Asynchronously supplies an auth token string for a given app id.
 */
using System.Threading.Tasks;

namespace WELDAVIK.Cloud.Extention.Client.Contracts
{
    public interface IDelegateTokenProvider {
        Task<string> GetAuthToken(string adAppId);
    }
}
