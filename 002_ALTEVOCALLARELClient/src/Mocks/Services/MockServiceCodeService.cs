/*
 * Keeps an in-memory catalogue of service codes and a changeable list of service code items, and
 * answers the IServiceCodeService calls from those two lists. The constructor fills both lists
 * once, so each instance starts with its own copy, with fresh GUID ids, and nothing carries over
 * between instances. Creating and deleting items changes only the item list, which the read
 * methods then filter by resource allocation id. The async methods contain no await, so each runs
 * synchronously and returns an already finished task.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

using WELDAVIK.DataModel.Enums.Confirmation;

using FluentResults;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    /// <summary>
    /// Mock service for managing service codes with in-memory data.
    /// </summary>
    public class MockServiceCodeService
         : IServiceCodeService
    {
        /// <summary>
        /// Catalogue of all service codes, filled once by _PepareData and not changed afterwards by
        /// any shown method; GetServiceCodes returns new lists, but the ServiceCode objects inside
        /// them are these same instances.
        /// </summary>
        private List<ServiceCode> _serviceCodes;

        /// <summary>
        /// Service code items linked to resource allocations; seeded by _PepareData, grown by
        /// CreateServiceCodeItem and shrunk by DeleteServiceCodeItemAsync.
        /// </summary>
        private List<ServiceCodeItem> _serviceCodeItems;
        
        public MockServiceCodeService()
        {
            // Both lists must exist before any other member runs, because every method reads them
            // without a null check.
            _PepareData();
        }

        /// <summary>
        /// Seeds 44 codes in five groups (8 condition, 10 extended condition, 10 error, 8 repair
        /// and 8 symptom codes), then adds one starter item per enum value under the allocation id
        /// "ra1".
        /// </summary>
        private void _PepareData()
        {
            // Each Id below comes from Guid.NewGuid, so it differs per instance and per run;
            // callers must look codes up through the service rather than keep ids from an earlier
            // run.
            _serviceCodes = new List<ServiceCode>();
            _serviceCodeItems = new List<ServiceCodeItem>();

            //define ServiceCodes


            //Active command codes (CC)
            ServiceCode tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId="CC_01",IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "Allways present" };
            // GedmLocalId is a fixed literal with a type prefix and a running number, so unlike Id
            // it stays the same from run to run.
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(),GedmLocalId = "CC_02", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "Occurring at times" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_03", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "After some time" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_04", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "When switching on / off" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_05", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "After lightning strike" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_06", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "Only certain inputs" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_07", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "Only certain outputs" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CC_08", IndmServiceCodeType = IndmServiceCodeType.ConditionCode, Name = "For a short moment after switching on" };
            _serviceCodes.Add(tmp);

            //Codes of the condition (CCX)
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_01", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Door" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_02", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Filter area" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_03", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Washing chamber" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_04", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Bottom" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_05", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Top" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_06", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Front" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_07", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "Back" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_08", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "During filling" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_09", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "During the pre-rinse" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "CCX_10", IndmServiceCodeType = IndmServiceCodeType.ConditionCodeExtended, Name = "During the water issue" };
            _serviceCodes.Add(tmp);

            //Error codes (EC)
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_01", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Malfunction (component, module)" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_02", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Dirty, clumped" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_03", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Vibrations" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_04", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Dry (no oil, fat)" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_05", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Clogged / blocked" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_06", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Bad earth connection" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_07", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Installation error" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_08", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Frozen, iced" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_09", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "No function" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "EC_10", IndmServiceCodeType = IndmServiceCodeType.ErrorCode, Name = "Cyclic switching on / off" };
            _serviceCodes.Add(tmp);

            //Repair codes(RC)
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_01", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Recovery" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_02", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Software upgrade" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_03", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Functional test" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_04", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Device replacement (repair too expensive)" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_05", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Device replacement (too many repeat repairs)" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_06", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Device replacement (repair not possible)" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_07", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Mechanical adjustment" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "RC_08", IndmServiceCodeType = IndmServiceCodeType.RepairCode, Name = "Preventive parts exchange" };
            _serviceCodes.Add(tmp);

            //Secondary error codes (SC)
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_01", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "No acoustic warning signal" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_02", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "No power with car battery" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_03", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "No electricity" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_04", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "Menu function problem" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_05", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "Selector switch damaged" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_06", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "Temperature setting is stuck" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_07", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "Lint filter damaged" };
            _serviceCodes.Add(tmp);
            tmp = new ServiceCode { Id = Guid.NewGuid().ToString(), GedmLocalId = "SC_08", IndmServiceCodeType = IndmServiceCodeType.SymptomCode, Name = "Foreign substance on / in the device" };
            _serviceCodes.Add(tmp);



            // One counter serves all types, so the seeded items are numbered 1, 2, 3 and so on in
            // enum order, and the numbering does not restart for each type.
            int order = 1;
            // Enum.GetValues returns every declared member of IndmServiceCodeType, sorted by
            // underlying value, so one item is created for each member, including any member that
            // has no seeded code.
            foreach (IndmServiceCodeType e in (IndmServiceCodeType[])Enum.GetValues(typeof(IndmServiceCodeType)))
            {

                // Takes the first code added for that type, for example CC_01 for ConditionCode or
                // EC_01 for ErrorCode; for a type with no codes this is null, and the item then
                // gets a null ServiceCode and ServiceCodeId.
                var firstServiceCode = _serviceCodes.FirstOrDefault(x=>x.IndmServiceCodeType == e);
                // All seeded items use the allocation id "ra1", so only GetServiceCodeItems("ra1")
                // returns them, and any other allocation id starts with no items.
                ServiceCodeItem item = new ServiceCodeItem
                {
                    Id = Guid.NewGuid().ToString(),
                    ServiceCode = firstServiceCode,
                    ServiceCodeId = firstServiceCode?.Id,
                    ResourceAllocationId = "ra1",
                    SortSequence = order++

                };

                _serviceCodeItems.Add(item);
            }
        }


        /// <summary>
        /// Reads all service codes for given service code type
        /// </summary>
        /// <param name="selectedServiceCodeType"></param>
        /// <returns>list of service codes</returns>
        public async Task<List<ServiceCode>> GetServiceCodes(IndmServiceCodeType selectedServiceCodeType)
        {
            // Filtering builds a new list on each call, so callers may add to it or remove from it
            // without changing the catalogue; a type with no codes gives an empty list.
            return _serviceCodes.Where(x => x.IndmServiceCodeType == selectedServiceCodeType).ToList();
        }

        /// <summary>
        /// Matches ResourceAllocationId with string ==, which is an exact ordinal comparison; a
        /// null argument matches only items whose allocation id is also null.
        /// </summary>
        public async Task<List<ServiceCodeItem>> GetServiceCodeItems(string resourceAllocationId)
        {
            // Orders by the item's ServiceCodeType first, so SortSequence only decides the order
            // among items with an equal ServiceCodeType; an unknown allocation id gives an empty
            // list.
            return _serviceCodeItems.Where(x => x.ResourceAllocationId == resourceAllocationId).OrderBy(x=>x.ServiceCodeType).ThenBy(x=>x.SortSequence).ToList();
        }

        /// <summary>
        /// Reads ServiceCodeItem wiht given id
        /// </summary>
        /// <param name="serviceCodeItemId"></param>
        /// <returns></returns> 
         public async Task<ServiceCodeItem> GetServiceCodeItem(string serviceCodeItemId)
        {
            // Returns null when no item has that id; if several items shared an id, the first one
            // in list order would be returned.
            return _serviceCodeItems.FirstOrDefault(x => x.Id == serviceCodeItemId);
        }


        /// <summary>
        /// Creates new ServiceCodeItem and adds it to the list of service code items
        /// </summary>        
        public async Task CreateServiceCodeItem(string resourceAllocationId, ServiceCode serviceCode)
        {
            //find then used sortsequence for resource allocationid
            int sortSequence = 0;
            // Only items of the same allocation are counted, so sequence numbers are kept per
            // allocation and are shared by all code types within it.
            var items = _serviceCodeItems.Where(x=> x.ResourceAllocationId == resourceAllocationId).ToList();
            if (items.Any())
            {
                // Example: if the "ra1" items hold 1, 2 and 4, Max gives 4 and the new item gets
                // 5; gaps left by deletions are not reused, because only the highest number
                // counts.
                sortSequence = items.Select(x => x.SortSequence).Max(); 
            }
            // For an allocation with no items the count starts at 0, so its first item gets
            // SortSequence 1, the same start as the seeded items.
            sortSequence = sortSequence + 1;


            //Create new Item
            ServiceCodeItem newServiceCodeItem = new ServiceCodeItem
            {
                Id = Guid.NewGuid().ToString(),
                ServiceCode =serviceCode,
                ServiceCodeId = serviceCode?.Id,
                ResourceAllocationId = resourceAllocationId,
                SortSequence = sortSequence
            };

            // The serviceCode is stored as passed and may be null, which leaves ServiceCodeId
            // null; neither the allocation id nor an earlier link to the same code is checked, so
            // the same code can be linked twice.
            _serviceCodeItems.Add(newServiceCodeItem);
        }

        /// <summary>
        /// Delete a serviceCode item
        /// </summary>
        /// <param name="serviceCodeItem"></param>
        public async Task<Result> DeleteServiceCodeItemAsync(ServiceCodeItem serviceCodeItem)
        {
            // Matches on Id rather than on reference, so a separate object carrying the same Id
            // still removes the stored item; a null argument throws NullReferenceException here,
            // which the async method places into the returned task.
            var item = _serviceCodeItems.FirstOrDefault (x => x.Id == serviceCodeItem.Id);
            if (item != null)
            { 
                // Remove deletes the matched stored item only; item ids come from Guid.NewGuid, so
                // at most one item is expected per id.
                _serviceCodeItems.Remove(item);
            }
            // Reports success even when no item matched, so deleting the same item a second time
            // also returns Ok.
            return Result.Ok();
        }


        /// <summary>
        /// Get the sortOrder of the servicce serviceCodes for right order in list
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public int GetServiceCodeTypeOrder(IndmServiceCodeType e)
        {
            // Maps each type to a fixed rank in steps of ten, from ConditionCode at 10 up to
            // SymptomCode at 50, so a list can be put in type order by sorting on this number.
            switch (e)
            {
                case IndmServiceCodeType.ConditionCode:
                    return 10;
                case IndmServiceCodeType.ConditionCodeExtended:
                    return 20;
                case IndmServiceCodeType.ErrorCode:
                    return 30;
                case IndmServiceCodeType.RepairCode:
                    return 40;
                case IndmServiceCodeType.SymptomCode:
                    return 50;
            }
            // Any value not listed above falls back to 10 and therefore ranks equal to
            // ConditionCode.
            return 10;

        }


        /// <summary>
        /// Check if the service codes can be deleted 
        /// </summary>
        /// <returns></returns>
        public bool CanDeleteServiceCodes(IMyTask myTask)
        {
            //only if the solution is editable
            return myTask.IsEditable;
        }

        /// <summary>
        /// Check if a service code can be added 
        /// </summary>
        /// <returns></returns>
        public bool CanAddServiceCode(IMyTask myTask)
        {
            //only if the solution is editable
            return myTask.IsEditable;
        }

    }
}
