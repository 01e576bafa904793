/*
 * Common base of the settings interfaces: an app settings provider plus async initialisation and
 * reset.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public interface IBaseSettings
    {
        IAppSettingsProvider AppSettingsProvider { get; }

        Task InitAsync();

        Task ResetAsync();
    }
}
