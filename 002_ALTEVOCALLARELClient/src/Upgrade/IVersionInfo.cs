/*
 * Exposes installed and latest versions, a latest-version check and opening the store.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public interface IVersionInfo
    {
        VersionCode InstalledVersion { get; }
        Task<bool> IsUsingLatestVersion();
        Task<VersionCode> GetLatestVersion();
        Task OpenAppInStore();
    }
   
}
