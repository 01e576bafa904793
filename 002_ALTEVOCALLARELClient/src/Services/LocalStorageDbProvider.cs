/*
 * Supplies the full path of the local database by asking the environment that the environment
 * service currently holds.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class LocalStorageDbProvider : ILocalStoreDbProvider
    {
        private readonly ILocalEnvironmentService _localEnvironmentService;

        public LocalStorageDbProvider(ILocalEnvironmentService localEvironmentService)
        {
            _localEnvironmentService = localEvironmentService ?? throw new ArgumentNullException(nameof(localEvironmentService));
        }

        public async Task<string> GetFullDbPathAsync()
        {
            // The environment is read on every call and not cached here, so the path follows
            // whichever environment is current at that moment.
            return await _localEnvironmentService.CurrentEnvironment.GetDbFullPathAsync();
        }
    }
}
