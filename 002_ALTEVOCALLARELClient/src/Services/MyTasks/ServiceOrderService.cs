/*
 * Loads service orders from the local data context and maps each one to a ServiceOrder model. Its
 * business-partner contact is resolved through IContactService against the full contact list,
 * which is read once per call. SynchronizeAsync syncs the order table first and then the contacts.
 */
using ALTEVO.CALLAREL.Client.DataAccess; 
using ALTEVO.CALLAREL.Client.Interfaces; 
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models; 
using WELDAVIK.DataModel.Configuration.Configuration.Isdm; 
using System; 
using System.Collections.Generic; 
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.MyTasks
{
    public class ServiceOrderService : IServiceOrderService
    {
        private IAppDataContext DataContext { get; }

        private IContactService ContactService { get; }

        public ServiceOrderService(IAppDataContext dataContext, 
            IContactService contactService)
        {
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            ContactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
        }

        /// <summary>
        /// Contacts are read once and shared by every order in the loop, rather than read per
        /// order.
        /// </summary>
        public async Task<List<ServiceOrder>> GetServiceOrders()
        {
            var items = await DataContext.IsdmConfirmationServiceOrder.GetAllAsync();
            var contacts = await DataContext.IsdmConfigurationContact.GetAllAsync();

            var list = new List<ServiceOrder>();

            foreach (var item in items)
            {
                var order = _GetServiceOrderFromEntity(item, contacts);
                list.Add(order);
            }

            return list;
        }

        /// <summary>
        /// Returns null when no order has that local id, and then skips the contact read.
        /// </summary>
        public async Task<ServiceOrder> GetServiceOrderByReference(string reference)
        {
            var item = await DataContext.IsdmConfirmationServiceOrder.GetAsync(x => x.GedmLocalId == reference);

            if(item is null)
            {
                return null;
            }

            var contacts = await DataContext.IsdmConfigurationContact.GetAllAsync();

            return _GetServiceOrderFromEntity(item, contacts);
        }

        /// <summary>
        /// Tolerates a null item: the model gets null ids, "N/A" as name and reference, and
        /// IsUnplannedTask false. The contact lookup is still called with the null item.
        /// </summary>
        private ServiceOrder _GetServiceOrderFromEntity(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder item, ICollection<IsdmConfigurationContact> contacts)
        {
            return new ServiceOrder()
            {
                Id = item?.Id,
                Name = item?.GedmName ?? "N/A",
                Reference = item?.GedmLocalId ?? "N/A",
                ReferenceOrder = item?.IndmReferenceOrder,
                Contact = ContactService.GetBusinessPartnerContact(item, contacts),
                ContactId = item?.IndmBusinessPartnerContactId,
                SystemId = item?.IsdmServiceSystemId,
                IsUnplannedTask = item?.IsdmIsUnplannedTask ?? false,
            };
        }

        /// <summary>
        /// forceSettings is passed unchanged to both syncs. The contact sync starts only after the
        /// order sync finishes, and an exception from the order sync skips it.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            await DataContext.IsdmConfirmationServiceOrder.SyncAsync(forceSettings);
            await ContactService.SynchronizeAsync(forceSettings);

        }

    }
}
