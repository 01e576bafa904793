/*
 * Exposes the current environment id and asynchronously resolves an application URL from an
 * application id.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IDiscoveryEnvironmentService
    {
        string EnvironmentId { get; }

        Task<string> GetEnvironmentApplicationUrlAsync(string applicationId);
    }
}
