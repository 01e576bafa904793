/*
 * Builds service-system models, either from the local data context or from server API calls. Local
 * reads go through _GetServiceSystemFromEntity, which fills placeholders for missing values,
 * attaches the system's contacts from the contact service and copies address fields from the
 * contact whose id equals the system's location id. SynchronizeAsync refreshes the system table
 * and then the contacts; the local read methods do not sync on their own.
 * GetServiceSystemsByLocation maps server DTOs straight to models without touching the local
 * store, while GetServiceSystemsGetById writes the server's detail response into four local tables
 * and returns nothing.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Dto;
using WELDAVIK.DataModel.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class ServiceSystemService : IServiceSystemService
    {
        /// <summary>
        /// Used by the two methods that call the server, each of which obtains a client instance
        /// per call through GetInstanceAsync.
        /// </summary>
        private readonly IMobileServiceClientFactory _clientFactory;
        private IAppDataContext DataContext { get; }
        private IContactService ContactService { get; }

        public ServiceSystemService(IAppDataContext dataContext, IContactService contactService,
            IMobileServiceClientFactory clientFactory)
        {
            _clientFactory = Ensure.NotNull(clientFactory, nameof(clientFactory));
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            ContactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
        }

        public async Task<IServiceSystem> GetServiceSystem(string id)
        {
            // If GetAsync returns null, the mapper still builds a placeholder system, so this
            // method does not return null for an unknown id.
            var entity = await DataContext.IsdmConfigurationSystem.GetAsync(id);

            return await _GetServiceSystemFromEntity(entity);
        }

        public async Task<List<IServiceSystem>> GetServiceSystems()
        {
            var items = await DataContext.IsdmConfigurationSystem.GetAllAsync();

            var returnValue = new List<IServiceSystem>();

            // Systems are mapped one after another, and each mapping awaits its own contact
            // lookup, so there is one contact-service call per system.
            foreach (var item in items)
            {
                var serviceSystem = await _GetServiceSystemFromEntity(item);

                returnValue.Add(serviceSystem);
            }

            return returnValue;
        }

        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            // System records are synced before contacts, and forceSettings is passed unchanged to
            // both.
            await DataContext.IsdmConfigurationSystem.SyncAsync(forceSettings);
            await ContactService.SynchronizeAsync(forceSettings);
        }

        /// <summary>
        /// Create a serviceSystem from an entity by gathering all the contacts of it.
        /// </summary>
        /// <param name="item">The entity to use as base of the serviceSystem.</param>
        /// <returns>Returns the serviceSystem, filled with placeholder values if the item is <see langword="null"/>.</returns>
        private async Task<IServiceSystem> _GetServiceSystemFromEntity(IsdmConfigurationSystem item)
        {
            // With a null item, Id, Note and LocationId stay null while Name, Reference and
            // SerialNumber become "N/A".
            var system = new ServiceSystem()
            {
                Id = item?.Id,
                Name = item?.GedmName ?? "N/A",
                Reference = item?.GedmLocalId ?? "N/A",
                SerialNumber = item?.IndmSerialNumber ?? "N/A",
                Note = item?.IndmNote,
                LocationId = item?.IndmLocationId
            };

            system.Contacts = await ContactService.GetContactsForServiceSystemAsync(system.Id);

            // The location is searched only among this system's own contacts; a null LocationId
            // matches nothing, and a null contact list yields null, leaving the address fields
            // unset in both cases.
            var systemLocation = system.Contacts?.FirstOrDefault(x => system.LocationId != null && x.Id == system.LocationId);

            if (systemLocation != null)
            {
                system.City = systemLocation.City;
                system.Street = systemLocation.Street;
                system.PostCode = systemLocation.PostCode;
                system.CompanyName = systemLocation.Company;
            }

            return system;
        }

        public async Task<IList<IServiceSystem>> GetServiceSystemsByLocation(IContact contact, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>();
            // A null contact sends no locationId parameter, so the request goes out with an empty
            // parameter dictionary.
            if (contact != null)
            {
                parameters.Add("locationId", contact.Id);
            }

            try
            {
                var resultServiceSystems = await (await _clientFactory.GetInstanceAsync()).InvokeApiAsync<List<ServiceSystemDto>>("ServiceSystem", HttpMethod.Get, parameters, cancellationToken);
                return resultServiceSystems.Select(x => new ServiceSystem()
                {
                    Id = x.Id,
                    Reference = x.LocalId,
                    Name = x.Name,
                    SerialNumber = x.SerialNumber,
                    Street = x.Street,
                    PostCode = x.PostCode,
                    City = x.City,

                }).Cast<IServiceSystem>().ToList();

            }
            catch (TaskCanceledException)
            {

                // Cancellation returns null rather than an empty list, so callers must check for
                // null; other exceptions are not caught and propagate.
                return null;
            }
        }

        public async Task GetServiceSystemsGetById(string systemId)
        {
            // The id is placed into the path exactly as given.
            string url = $"ServiceSystem/{systemId}";

            ServiceSystemDetailDto result = await (await _clientFactory.GetInstanceAsync()).InvokeApiAsync<ServiceSystemDetailDto>(url, HttpMethod.Get, new Dictionary<string, string>());

            if (result == null)
            {
                throw new Exception("Cannot obtain system data from the server");
            }

            if (result.ServiceSystem != null)
            {
                await DataContext.IsdmConfigurationSystem.InsertOrUpdateAsync(result.ServiceSystem);
            }

            // Each of the three collections must be non-null for Any() to run; empty ones are
            // skipped so nothing is written for them.
            if (result.SystemContacts.Any())
            {
                await DataContext.IsdmConfigurationSystemContact.InsertOrUpdateAllAsync(result.SystemContacts);
            }
            if (result.SystemAttachments.Any())
            {
                await DataContext.IndmConfigurationAttachment.InsertOrUpdateAllAsync(result.SystemAttachments);
            }
            if (result.ConfigurationSystemContacts.Any())
            {
                await DataContext.IsdmConfigurationContact.InsertOrUpdateAllAsync(result.ConfigurationSystemContacts);
            }


        }

    }
}
