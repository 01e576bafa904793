/*
 * Runs InitAsync or ResetAsync on each of fourteen settings interfaces resolved from the DryIoc
 * container, one after another in list order. Every failure is swallowed per service, whether from
 * resolving, from the cast to IBaseSettings, or from the call itself. One broken settings service
 * therefore never stops the rest, and no error reaches the caller.
 */
namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.DataModelLocal;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Interfaces.Stock;
    using DryIoc;

    public class MockSettingsService :
        ISettingsService
    {
        /// <summary>
        /// The container is the only source of the settings instances; this class creates none of
        /// them itself.
        /// </summary>
        private IContainer Container { get; }

        public MockSettingsService(IContainer container)
        {
            Container = Ensure.NotNull(container);
        }

        public async Task InitializeAllSettingsServicesAsync()
        {
            foreach (var settingsService in _GetSettingsServices())
            {
                try
                {
                    // An unregistered type or an instance that is not IBaseSettings throws here
                    // and is silently skipped by the catch below.
                    var settings = (IBaseSettings)Container.Resolve(settingsService);
                    await settings.InitAsync();
                }
                catch (System.Exception)
                {
                }
            }
        }

        public async Task ResetAllSettingsServicesAsync()
        {
            foreach (var settingsService in _GetSettingsServices())
            {
                try
                {
                    var settings = (IBaseSettings)Container.Resolve(settingsService);
                    await settings.ResetAsync();
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// A new list is built on each call; its order fixes the order in which services are
        /// initialised and reset.
        /// </summary>
        private IEnumerable<System.Type> _GetSettingsServices()
        {
            return new List<System.Type>
            {
                typeof(IAttachmentSettings),
                typeof(ICalendarSettings),
                typeof(IEmailSettings),
                typeof(IMediaServiceSettings),
                typeof(IProtocolSettings),
                typeof(IApplicationSettings),
                typeof(IMaterialSettings),
                typeof(IMenuSettings),
                typeof(IMyTaskSettings),
                typeof(IServiceRequestSettings),
                typeof(ISortSettings),
                typeof(ITabSettings),
                typeof(IWorkingTimeSettings),
                typeof(IStockSettings)
            };
        }
    }
}
