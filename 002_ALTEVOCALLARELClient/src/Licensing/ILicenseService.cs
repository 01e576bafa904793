/*
 * Declares asynchronous licensing and license detaching by device application identifier, each
 * returning LicenseInfo.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Licensing
{
    public interface ILicenseService
    {
        Task<LicenseInfo> LicenseAsync(string deviceAppId);

        Task<LicenseInfo> DetachLicenseAsync(string deviceAppId);
    }
}
