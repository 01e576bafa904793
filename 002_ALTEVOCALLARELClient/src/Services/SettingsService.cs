/*
 * Initializes or resets each settings class named in a fixed list of interfaces, by resolving the
 * interface from the DryIoc container and calling InitAsync or ResetAsync on the resolved object.
 * Each resolved object is cast to IBaseSettings, so every listed interface must be registered with
 * a type implementing it. Services are handled one at a time in list order, and a failure in one
 * is logged with high priority without stopping the others, so the returned task completes even
 * when some settings failed.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using DryIoc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <inheritdoc cref="ISettingsService"/>
    public class SettingsService : ISettingsService
    {
        private IContainer Container { get; }
        private IAnalyticLogger Logger { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="SettingsService"/>.
        /// </summary>
        /// <param name="container">The container to use.</param>
        public SettingsService(IContainer container, IAnalyticLogger logger)
        {
            Container = Ensure.NotNull(container, nameof(container));
            Logger = Ensure.NotNull(logger, nameof(logger));
        }

        /// <inheritdoc cref="ISettingsService.InitializeAllSettingsServicesAsync"/>
        public async Task InitializeAllSettingsServicesAsync()
        {
            foreach (var service in _GetSettingsServices())
            {
                try
                {
                    // Resolve, cast and InitAsync all sit inside the try, so a missing
                    // registration or a failed cast is logged the same way as a failed
                    // initialization.
                    await ((IBaseSettings)Container.Resolve(service)).InitAsync();
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Settings, $"Failed to Init settings service {service.Name}.", e, LogPriority.High);
                }

            }
        }

        /// <inheritdoc cref="ISettingsService.ResetAllSettingsServicesAsync()"/>
        public async Task ResetAllSettingsServicesAsync()
        {
            foreach (var service in _GetSettingsServices())
            {
                try
                {
                    // Same handling as initialization: one failing reset is logged and the loop
                    // moves on to the next service.
                    await ((IBaseSettings)Container.Resolve(service)).ResetAsync();
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Settings, $"Failed to Reset settings service {service.Name}.", e, LogPriority.High);
                }
            }
        }

        /// <summary>
        /// Only the interfaces listed here are initialized or reset, in this order; a new settings
        /// interface must be added here to be included.
        /// </summary>
        private IEnumerable<Type> _GetSettingsServices()
        {
            return new List<Type>()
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
