/*
 * Adapts the discovery service's constant environment id to IEnvironmentStorage: reading returns
 * that id, and writing is ignored.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class DiscoveryEnvironmentStorage : IEnvironmentStorage
    {
        private readonly Lazy<IDiscoveryEnvironmentService> _environmentService;

        public DiscoveryEnvironmentStorage(
            Lazy<IDiscoveryEnvironmentService> environmentService)
        {
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
        }

        public Task<string> GetCurrEnvironment()
        {
            return Task.FromResult<string>(_environmentService.Value.EnvironmentId);
        }

        /// <summary>
        /// No-op, so later GetCurrEnvironment calls still return the constant id whatever value is
        /// passed here.
        /// </summary>
        public Task SetCurrEnvironment(string environmentId)
        {
            return Task.CompletedTask;
        }
    }
}
