/*
 * Declares initialization and reset across all settings services, both asynchronous.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ISettingsService
    {
        Task InitializeAllSettingsServicesAsync();
        Task ResetAllSettingsServicesAsync();
    }
}
