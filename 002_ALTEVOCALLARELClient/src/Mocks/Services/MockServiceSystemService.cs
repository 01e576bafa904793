/*
 * Serves a fixed in-memory set of service systems that holds only the static sample system built
 * at construction. Lookups filter or return that same list. Both location queries ignore their
 * contact and token arguments. Synchronization only waits two seconds, and the get-by-id tasks do
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockServiceSystemService : IServiceSystemService
    {
        public const string SystemId1 = "system1";

        /// <summary>
        /// Static sample shared with other code; its contact list holds the
        /// MockContactService.Contact1 instance itself.
        /// </summary>
        public static readonly ServiceSystem System1 = new ServiceSystem
        {
            Id = SystemId1,
            Name = "Machine 34",
            Reference = "625131-ST 001",
            SerialNumber = "0001-0201",
            CompanyName = "Sample company Ltd",
            Street = "Example Str. 1",
            PostCode = "12345",
            City = "Sampletown",
            Note = "Brand new installation",
            Contacts = new List<IContact> { MockContactService.Contact1 },
        };

        List<IServiceSystem> _systems;

        public MockServiceSystemService()
        {
            // Filling _systems here means every lookup already sees the sample system.
            _PrepareData();
        }

        void _PrepareData()
        {
            _systems = new List<IServiceSystem>
            {
                System1
            };
        }

        public async Task<IServiceSystem> GetServiceSystem(string id)
        {
            // Matches by exact, case-sensitive string equality, so an unknown or null id yields
            // null.
            return _systems.FirstOrDefault(x => x.Id == id);
        }

        public async Task<List<IServiceSystem>> GetServiceSystems()
        {
            // Returns the backing list itself, so a caller that adds or removes items changes what
            // later calls see.
            return _systems;
        }

        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            // Simulates a two-second sync (2000 ms) without touching any data.
            await Task.Delay(2000);
        }

        public async Task<IList<IServiceSystem>> GetServiceSystemsByLocation(IContact contact, CancellationToken cancellationToken)
        {
            return _systems;
        }

        public async Task GetServiceSystemsGetById(string systemId, CancellationToken cancellationToken)
        {

        }

        public async Task<IList<IServiceSystem>> GetServiceSystemsByLocation(IContact contact)
        {
            return _systems;
        }

        public async Task GetServiceSystemsGetById(string systemId)
        {

        }
    }
}
