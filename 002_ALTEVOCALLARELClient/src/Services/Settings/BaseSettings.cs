/*
 * Base for settings services: holds the app settings provider and the Prism event aggregator,
 * rejecting null for either, and leaves initialization as a no-op that subclasses may override
 * while each subclass must supply its reset.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    public abstract class BaseSettings : IBaseSettings
    {
        #region Members

        /// <summary>
        /// Lazy, so the provider is resolved only when AppSettingsProvider is first read, not when
        /// the settings object is built.
        /// </summary>
        private readonly Lazy<IAppSettingsProvider> _appSettingsProvider;

        #endregion

        #region Properties

        public IAppSettingsProvider AppSettingsProvider
        {
            get { return _appSettingsProvider.Value; }
        }

        protected IEventAggregator EventAggr { get; private set; }

        #endregion

        #region Constructors

        public BaseSettings(
            IEventAggregator eventAggregator,
            Lazy<IAppSettingsProvider> appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider ?? throw new ArgumentNullException(nameof(appSettingsProvider));
            EventAggr = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        #endregion

        #region Methods

        public virtual Task InitAsync()
        {
            return Task.CompletedTask;
        }

        public abstract Task ResetAsync();

        #endregion
    }
}
