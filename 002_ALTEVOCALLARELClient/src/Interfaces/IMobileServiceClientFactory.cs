/*
 * Asynchronously supplies an Azure Mobile Apps IMobileServiceClient instance.
 */
using Microsoft.WindowsAzure.MobileServices;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMobileServiceClientFactory
    {
        Task<IMobileServiceClient> GetInstanceAsync();
    }
}
