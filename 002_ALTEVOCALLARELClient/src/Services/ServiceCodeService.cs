using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Generic;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// Service that handles service codes
    /// </summary>
    public class ServiceCodeService : IServiceCodeService
    {
        /// <summary>
        /// The database containing all data.
        /// </summary>
        private readonly IAppDataContext DataContext;
        private ILocalizer Localizer { get; }


        /// <summary>
        /// Initializes a new instance of <see cref="ServiceCodeService"/>.
        /// </summary>
        /// <param name="dataContext">The <see cref="IAppDataContext"/> instance to resolve.</param>
        public ServiceCodeService(IAppDataContext dataContext, ILocalizer localizer)
        {
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        }

        /// <summary>
        /// Get the sort order from the IndmServiceCodeType.
        /// This will be the default sort order
        /// </summary>
        /// <returns>int value declaring the sort order.</returns>
        public int GetServiceCodeTypeOrder(IndmServiceCodeType e)
        {
            // Maps each type to a fixed rank spaced in tens, so Default ranks first at 10 and
            // Measure last at 50. Any value not listed also gets 10 and so sorts together with
            // Default.
            switch (e)
            {
                case IndmServiceCodeType.ConditionCode:
                    return 10;
                case IndmServiceCodeType.ConditionCodeExtended:
                    return 20;
                case IndmServiceCodeType.SymptomCode:
                    return 30;
                case IndmServiceCodeType.ErrorCode:
                    return 40;
                case IndmServiceCodeType.RepairCode:
                    return 50;
                default:
                    return 10;
            }
        }



        /// <summary>
        /// Gets all service codes for a specified type.
        /// </summary>
        public async Task<List<ServiceCode>> GetServiceCodes(IndmServiceCodeType selectedServiceCodeType)
        {
            // Sync
            await DataContext.IsdmConfigurationServiceCode.SyncAsync();

            // Get entities from context
            var entities = await DataContext.IsdmConfigurationServiceCode.GetAllAsync(
                x => x.IndmServiceCodeType.ToString() == selectedServiceCodeType.ToString());

            // Create list for returnValue
            var serviceCodes = new List<ServiceCode>();

            // An empty or null result from the store yields an empty list, never null, so callers
            // can iterate without checking.
            if (entities.IsNullOrEmpty() == false)
            {
                foreach (var entity in entities)
                {
                    // Entries whose service code type matches the filter are mapped one to one.
                    // The filter compares the enum names as strings, not the enum values.
                    serviceCodes.Add(_GetServiceCodeFromEntity(entity));
                }
            }

            // Return serviceCodes
            return serviceCodes;
        }


        /// <summary>
        /// Gets all <see cref='ServiceCodeItem'/> for the given resourceAllocationId.
        /// </summary>
        /// <param name="resourceAllocationId">The id of the resource allocation.</param>
        /// <returns>A list with all service codes.</returns>
        public async Task<List<ServiceCodeItem>> GetServiceCodeItems(string resourceAllocationId)
        {
            // Both tables are synced first, so the items and the service codes they point to come
            // from the same sync pass.
            await _Sync();

            var returnValue = new List<ServiceCodeItem>();

            var entities = (await DataContext.IndmConfirmationServiceCodeItem.GetAllAsync(x => x.IndmConfirmationResourceAllocationId == resourceAllocationId)).ToList();

            // All service codes are loaded once and shared by every item, instead of querying the
            // store once per item.
            var serviceCodes = (await DataContext.IsdmConfigurationServiceCode.GetAllAsync()).ToList();

            if (entities.Any())
            {
                foreach (var entity in entities)
                {
                    var item = _GetItemFromEntity(entity, serviceCodes);
                    returnValue.Add(item);
                }
            }

            // Items are ordered by the enum value of their service code type, then by their own
            // sort sequence within each type.
            return returnValue
                    .OrderBy(x => x.ServiceCodeType)
                    .ThenBy(x => x.SortSequence)
                    .ToList();
        }

        /// <summary>
        /// Gets a <see cref='ServiceCodeItem'/> for the given serviceCodeItemId.
        /// </summary>
        /// <param name="serviceCodeItemId">The id of the serviceCodeItem.</param>
        /// <returns>Returns the <see cref="ServiceCodeItem" />.</returns>
        public async Task<ServiceCodeItem> GetServiceCodeItem(string serviceCodeItemId)
        {
            // A null or empty id returns null before any sync or store access is made.
            if (serviceCodeItemId.IsNullOrEmpty())
            {
                return null;
            }

            await _Sync();

            var entity = await DataContext.IndmConfirmationServiceCodeItem.GetAsync(x => x.Id == serviceCodeItemId);

            if (entity == null)
            {
                return null;
            }

            var serviceCodes = (await DataContext.IsdmConfigurationServiceCode.GetAllAsync()).ToList();

            return _GetItemFromEntity(entity, serviceCodes);
        }


        /// <summary>
        /// Create a <see cref="ServiceCodeItem"/> from the given <see cref="IndmConfirmationServiceCodeItem"/> and list of possible serviceCodes.
        /// </summary>
        /// <param name="entity">The Entity to get the data from</param>
        /// <param name="serviceCodes">A list with all the service codes.</param>
        /// <returns>Returns the <see cref="ServiceCodeItem" /> or <see langword="null"/> if the given entity is <see langword="null"/>.</returns>
        private ServiceCodeItem _GetItemFromEntity(IndmConfirmationServiceCodeItem entity, List<WELDAVIK.DataModel.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> serviceCodes)
        {
            // Returns null rather than throwing, so callers must handle a null item.
            if (entity == null)
            {
                return null;
            }

            var item = new ServiceCodeItem()
            {
                Id = entity.Id,
                ResourceAllocationId = entity.IndmConfirmationResourceAllocationId,
                ServiceCodeId = entity.IndmServiceCodeId,
                SortSequence = entity.IndmSortSequence
            };

            // If the referenced code is not in the local list, ServiceCode stays null while
            // ServiceCodeId keeps the raw id.
            item.ServiceCode = _GetServiceCodeFromLocalReference(item.ServiceCodeId, serviceCodes);

            return item;
        }

        /// <summary>
        /// Gets a <see cref="ServiceCode"/> from all local references to known IndmServiceCodes.
        /// </summary>
        /// <param name="itemServiceCodeId">The id to search for.</param> 
        /// <param name="serviceCodes">List of all service codes.</param>
        /// <returns>Returns the found <see cref="ServiceCode"/> or <see langword="null"/> if nothing is found.</returns>
        private ServiceCode _GetServiceCodeFromLocalReference(string itemServiceCodeId, List<WELDAVIK.DataModel.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> serviceCodes)
        {
            if (itemServiceCodeId.IsNullOrEmpty())
            {
                return null;
            }

            // Ids are matched by exact string equality. If the id is not found, the helper below
            // returns null.
            var entity = serviceCodes.FirstOrDefault(x => x.Id == itemServiceCodeId);

            return _GetServiceCodeFromEntity(entity);
        }

        /// <summary>
        /// Creates a <see cref="ServiceCode"/> from the given <see cref="IndmConfigurationServiceCode"/>.
        /// </summary>
        /// <param name="entity">The entity to use.</param>
        /// <returns>Returns the <see cref="ServiceCode" /> or <see langword="null"/> if the given entity is <see langword="null"/>.</returns>
        private ServiceCode _GetServiceCodeFromEntity(WELDAVIK.DataModel.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A missing service code type becomes the enum's default value instead of null.
            var serviceCode = new ServiceCode()
            {
                Id = entity.Id,
                IndmServiceCodeType = entity.IndmServiceCodeType.GetValueOrDefault(),
                Name = entity.GedmName,
                GedmLocalId = entity.GedmLocalId
            };

            return serviceCode;
        }

        /// <summary>
        /// Creates the given item in the backend.
        /// </summary>
        /// <param name="resourceAllocationId">The id of the resource allocation.</param>
        /// <param name="serviceCode">The service code to create</param>
        /// <exception cref="ArgumentNullException">Throws when the resourceAllocationId or serviceCode is <see langword="null"/> or empty.</exception>
        public async Task CreateServiceCodeItem(string resourceAllocationId, ServiceCode serviceCode)
        {
            if (resourceAllocationId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(resourceAllocationId));
            }
            if (serviceCode == null)
            {
                throw new ArgumentNullException(nameof(serviceCode));
            }

            // Syncing before reading the existing items makes the next sort sequence take account
            // of items added elsewhere.
            await DataContext.IndmConfirmationServiceCodeItem.SyncAsync();

            var existingEntitites = (await DataContext.IndmConfirmationServiceCodeItem.GetAllAsync(x => x.IndmConfirmationResourceAllocationId == resourceAllocationId)).Select(x => x.IndmSortSequence).ToList();
            // The new item goes after the highest existing sequence for this allocation, or gets 1
            // when there are none. For example, existing sequences 1, 2 and 5 give the new item 6.
            // Gaps are left as they are, and two clients inserting at the same time can both pick
            // the same number.
            var maxSortSequence = existingEntitites.Any() ? existingEntitites.Max() : 0;

            var entity = new IndmConfirmationServiceCodeItem()
            {
                IndmConfirmationResourceAllocationId = resourceAllocationId,
                IndmSortSequence = ++maxSortSequence,
                IndmServiceCodeId = serviceCode.Id
            };

            await DataContext.IndmConfirmationServiceCodeItem.InsertAsync(entity);
            // Syncing again pushes the new item to the server straight after the local insert.
            await DataContext.IndmConfirmationServiceCodeItem.SyncAsync();
        }

        /// <summary>
        /// Deletes a service code.
        /// </summary>
        /// <param name="serviceCodeItem">The service code to delete.</param>
        /// <returns>The <see cref="Result"/> of the operation.</returns>
        public async Task<Result> DeleteServiceCodeItemAsync(ServiceCodeItem serviceCodeItem)
        {
            // Missing input is returned as a failed Result rather than thrown. The name passed to
            // the error may be null.
            if (serviceCodeItem == null || serviceCodeItem.Id.IsNullOrEmpty())
            {
                return Result.Fail(
                    new RecordIsUnknownError(
                        Localizer.GetText("Ent_ServiceCode"),
                        serviceCodeItem?.ServiceCode?.Name));
            }

            try
            {
                // Unlike the other reads in this class, no sync runs here, so only the local store
                // is checked.
                var entity = await DataContext.IndmConfirmationServiceCodeItem.GetAsync(serviceCodeItem.Id);

                if (entity == null)
                {
                    return Result.Fail(new RecordNotFoundError(Localizer.GetText("Ent_ServiceCode"), serviceCodeItem.Id));
                }

                await DataContext.IndmConfirmationServiceCodeItem.DeleteAsync(entity);
                return Result.Ok();
            }
            catch (Exception e)
            {
                // Only failures during lookup or delete are caught and logged. The null-input and
                // not-found cases above return their failure without being logged.
                return Result.Fail(new DeleteError(Localizer.GetText("Ent_ServiceCode"), serviceCodeItem.Id).CausedBy(e))
                    .Log(AnalyticsName.DataDelete, LogLevel.Information);
            }
        }


        /// <summary>
        /// Check if service codes can be deleted for the given myTask.
        /// </summary>
        /// <returns>Returns <see langword="true"/> if the service codes can be deleted, otherwise <see langword="false"/>.</returns>
        public bool CanDeleteServiceCodes(IMyTask myTask)
        {
            // Deleting and adding share the same rule: the task must exist and be editable.
            return myTask != null && myTask.IsEditable;
        }
        /// <summary>
        /// Check if a service code can be added for the given myTask.
        /// </summary>
        /// <returns>Returns <see langword="true"/> if a servicecode can be added, otherwise <see langword="false"/>.</returns>
        public bool CanAddServiceCode(IMyTask myTask)
        {
            return myTask != null && myTask.IsEditable;
        }

        /// <summary>
        /// Syncs the data in the database with the server and after that the data with the local context.
        /// </summary>
        private async Task _Sync()
        {
            // Items are synced before the service codes they refer to.
            await DataContext.IndmConfirmationServiceCodeItem.SyncAsync();
            await DataContext.IsdmConfigurationServiceCode.SyncAsync();
        }
    }
}
