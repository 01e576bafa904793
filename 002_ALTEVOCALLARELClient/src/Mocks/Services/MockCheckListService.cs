/*
 * Serves a fixed in-memory set of checklist items in place of a real checklist backend. The
 * constructor builds the records once. The query methods filter them by resource allocation id,
 * and the two list queries write the caller's editability onto the stored item objects before
 * returning new lists that hold them. Attachment counts go to the injected attachment service,
 * which is created lazily on first use. Syncing only waits two seconds.
 */
using WELDAVIK.DataModel.Enums.Confirmation;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockCheckListService : ICheckListService
    {
        /// <summary>
        /// Rejects a null lazy wrapper at once and then seeds the records, so every query can rely
        /// on _records being filled.
        /// </summary>
        public MockCheckListService(Lazy<IAttachmentService> attachmentservice)
        {
            _attachmentService = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _PrepareData();
        }

        private void _PrepareData()
        {
            _records = new List<CheckListItem>();
            
            // Every seeded item uses ResourceAllocationId "ra1", so only a task or item with that
            // allocation id gets a non-empty result from the filtered queries.
            var item = new CheckListItem { Id = "1", InputType = IndmChecklistItemType.Boolean, SortSequence = 1, HeaderLine = "Are you wearing helmet?", IsDone = false, IsAccomplished = true, IsMandatory = true, UsageType = IndmUsageType.External, ResourceAllocationId = "ra1",   OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "1", GroupDescription = "Maintenance" };

            _records.Add(item);

            // The pick list entries are sorted by SortSequence before wrapping, so they read
            // Unknown error (1), Low pressure (2), Small vibrations (3), No problems (4), whatever
            // order they are written in.
            item = new CheckListItem { Id = "701", InputType = IndmChecklistItemType.List, SortSequence = 2, HeaderLine = "The state of the machine?", IsDone = false, IsMandatory = true, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "3", GroupDescription = "Statuses", PickListItems = new ObservableCollectionExt<PickListItem>(new List<PickListItem> { new PickListItem{Id="81", Value="Low pressure", SortSequence=2}, new PickListItem{Id="82", Value="Small vibrations", SortSequence=3}, new PickListItem{Id="83", Value="No problems", SortSequence=4},new PickListItem{Id="84", Value="Unknown error", SortSequence=1} }.OrderBy(x=> x.SortSequence).ToList()) };

            _records.Add(item);

            item = new CheckListItem { Id = "703", InputType = IndmChecklistItemType.Boolean, SortSequence = 10, HeaderLine = "Cover closed?", IsDone = false, IsMandatory = false, UsageType = IndmUsageType.Internal, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "3", GroupDescription = "Statuses" };

            _records.Add(item);

            item = new CheckListItem { Id = "2", InputType = IndmChecklistItemType.Text, SortSequence = 2, HeaderLine = "Describe current machine status. We have info that it is in failure state!", IsDone = false, IsMandatory = false, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "1", GroupDescription = "Maintenance group decription of checklist item" };

            _records.Add(item);
            
            item = new CheckListItem { Id = "3", InputType = IndmChecklistItemType.Numeric, SortSequence = 3, HeaderLine = "What is the latest oil pressure?", IsDone = false, IsMandatory = true, VolumeUnit="Bar", ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "1", Note = "123", GroupDescription = "Maintenance" };

            _records.Add(item);

            item = new CheckListItem { Id = "702", InputType = IndmChecklistItemType.Numeric, SortSequence = 4, HeaderLine = "Measure the temperature", VolumeUnit="°C", IsDone = false, IsMandatory = true, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "3", GroupDescription = "Statuses" };

            _records.Add(item);

            item = new CheckListItem { Id = "703", InputType = IndmChecklistItemType.Numeric, SortSequence = 5, HeaderLine = "Measure the pressure", VolumeUnit="Bar", IsDone = false, IsMandatory = true, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "3", GroupDescription = "Statuses" };

            _records.Add(item);
            
            item = new CheckListItem { Id = "654", InputType = IndmChecklistItemType.Boolean, SortSequence = 2, HeaderLine = "Got protocol?", IsAccomplished = false, IsDone = true, IsMandatory = false, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "2", GroupDescription = "Security" };
            _records.Add(item);

            // After sorting, the entries read bad, not so bad, quite good, delicious, and the
            // preset Note matches the value of entry 123.
            item = new CheckListItem { Id = "4", InputType = IndmChecklistItemType.List, SortSequence = 1, HeaderLine = "How was the food?", Note="quite good", IsDone = false, IsMandatory = false, UsageType=IndmUsageType.Internal,  PickListItems = new ObservableCollectionExt<PickListItem>(new List<PickListItem> { new PickListItem{ Id="1", Value="not so bad", SortSequence=2 }, new PickListItem{Id="123", Value="quite good", SortSequence=3 }, new PickListItem{Id="344", Value="delicious", SortSequence=4 }, new PickListItem{Id="654", Value="bad", SortSequence=1 } }.OrderBy(x=>x.SortSequence).ToList()), ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "2", GroupDescription = "Security" };

            _records.Add(item);

            // Sets no GroupDescription, which gives a record with a group id but no group
            // description.
            item = new CheckListItem { Id = "888", InputType = IndmChecklistItemType.Boolean, SortSequence = 1, HeaderLine = "Item without group descr", IsDone = false, IsMandatory = false, ResourceAllocationId = "ra1", OrderItem = MockServiceOrderItemService.ServiceOrderItem, GroupId = "6" } /*without description*/;

            _records.Add(item);
        }

        /// <summary>
        /// Filled once by _PrepareData and not reassigned afterwards. Queries copy matching
        /// references into new lists, so the item objects themselves are shared between callers.
        /// </summary>
        private List<CheckListItem> _records;
        private readonly Lazy<IAttachmentService> _attachmentService;

        public async Task<List<CheckListItem>> GetCheckListItems(IMyTask myTask)
        {
            // Any task id other than "ra1" yields an empty list.
            var records = _records.Where(x => x.ResourceAllocationId == myTask.Id).ToList();

            // Writes the flag onto the stored items themselves, so it persists until a later query
            // for the same allocation overwrites it.
            _SetEditability(records, myTask.IsEditable);

            return records;
        }

        public async Task<List<CheckListItem>> GetRelatedCheckListItems(CheckListItem checkListItem)
        {
            // Returns the whole sibling set for the allocation, the passed item included, all
            // carrying the passed item's editability.
            var records = _records.Where(x => x.ResourceAllocationId == checkListItem.ResourceAllocationId).ToList();

            _SetEditability(records, checkListItem.IsEditable);

            return records;
        }

        public async Task<CheckListItem> GetCheckListItemById(string checkListItemId)
        {
            // Searches across all allocations and returns null when no record has the id.
            return _records.FirstOrDefault(x => x.Id == checkListItemId);
        }

        /// <summary>
        /// A class element is required here, since assigning a member through a foreach variable of
        /// struct type does not compile. This means the stored records are modified.
        /// </summary>
        private void _SetEditability(List<CheckListItem> checkListItems, bool isEditable)
        {
            foreach (var item in checkListItems)
            {
                item.IsEditable = isEditable;
            }
        }

        public async Task UpdateItem(CheckListItem item)
        {
            
        }

        public async Task<int> GetCheckListItemDocumentsCount(CheckListItem item)
        {
            // With a null item, the conditional access yields null, which differs from false, so
            // the method returns 0. It also returns 0 when the extension reports the id as null or
            // whitespace. It goes on only when that check gives false.
            if (item?.Id.IsNullOrWhiteSpace() != false)  return 0;

            // Lazy.Value creates the attachment service on first access only and reuses it
            // afterwards.
            var res = await _attachmentService.Value.GetAttachmentsAsync(item, IndmAttachmentType.Attachment);

            return res.Count;
        }

        public async Task<bool> IsMandatoryItemsDoneAsync(IMyTask myTask)
        {
            Ensure.NotNull(myTask);

            // Here a null task is rejected, unlike in GetCheckListItems, before the id is read.
            var records = _records.Where(x => x.ResourceAllocationId == myTask.Id).ToList();

            // An empty selection gives true. For "ra1", items 1, 701, 3, 702 and the numeric 703
            // are mandatory and not done, so the result is false.
            return !records.Any(x => x.IsMandatory && !x.IsDone);
        }

        public bool CanEditChecklist(IMyTask myTask)
        {
            // Passes the task's own flag through with no checklist-specific rule.
            return myTask.IsEditable;
        }

        public async Task SyncAsync(bool force = false)
        {
            // The force flag is ignored, and every call takes the same two-second delay.
            await Task.Delay(2000);
        }
    }
}
