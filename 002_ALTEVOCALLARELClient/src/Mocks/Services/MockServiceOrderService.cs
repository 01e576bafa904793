/*
 * Supplies a fixed in-memory list of service orders in place of a real source. The constructor
 * fills the list once, the getters read it, and synchronization only waits two seconds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockServiceOrderService : Interfaces.MyTasks.IServiceOrderService
    {
        private List<ServiceOrder> _records;

        public MockServiceOrderService()
        {
            _PrepareData();
        }

        private void _PrepareData()
        {
            _records = new List<ServiceOrder>
                       {
                           new ServiceOrder
                           {
                               // The Reference below matches the OrderReference of the mock
                               // service order item.
                               Contact = MockContactService.Contact1,
                               Id = "ServiceOrder1",
                               Reference = "0001.654987",
                               Name = "Service order1",
                               SystemId = "system1",
                           },
                       };
        }

        public async Task<List<ServiceOrder>> GetServiceOrders()
        {
            // Returns the stored list itself, so a caller that modifies it changes this instance's
            // data.
            return _records;
        }

        public async Task<ServiceOrder> GetServiceOrderByReference(string reference)
        {
            // Returns null for an unknown reference.
            return _records.FirstOrDefault(x => x.Reference == reference);
        }

        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            // Only delays the caller to simulate sync time; no data changes.
            await Task.Delay(2000);
        }
    }
}
