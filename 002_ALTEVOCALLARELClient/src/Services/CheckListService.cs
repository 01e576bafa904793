/*
 * Reads checklist records from the local data context, turns them into CheckListItem view objects
 * with their pick-list options, and writes user edits back. A task's Id is used as the resource
 * allocation id that links checklist records to it. Loading goes through _GetCheckListItems, which
 * sorts records, converts each one with _ConvertToCheckListItem and attaches one shared order
 * item; the public getters then set editability from the task or source item. SyncAsync refreshes
 * both local tables.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Helpers;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class CheckListService : ICheckListService
    {
        private readonly IAppDataContext _dataContext;
        /// <summary>
        /// Lazy, so the order item service is resolved only on the first checklist load.
        /// </summary>
        private readonly System.Lazy<IServiceOrderItemService> _orderService;

        public CheckListService(System.Lazy<IServiceOrderItemService> orderService, IAppDataContext dataContext)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _orderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
        }

        public async Task<List<CheckListItem>> GetCheckListItems(IMyTask myTask)
        {
            // myTask.Id serves as the resource allocation id when the checklist records are
            // queried.
            var result = await _GetCheckListItems(myTask.Id);
            _SetEditability(result, myTask.IsEditable);
            return result;
        }

        /// <summary>
        /// Loads all items that share this item's resource allocation, which includes the item
        /// itself, and gives them its editability.
        /// </summary>
        public async Task<List<CheckListItem>> GetRelatedCheckListItems(CheckListItem checkListItem)
        {
            var result = await _GetCheckListItems(checkListItem.ResourceAllocationId);
            _SetEditability(result, checkListItem.IsEditable);
            return result;
        }

        public async Task<CheckListItem> GetCheckListItemById(string checkListItemId)
        {
            var indmConfirmationChecklistItem = await _dataContext.IndmConfirmationChecklistItem
                                                                    .GetAsync(x => x.Id == checkListItemId);
            var result = await _ConvertToCheckListItem(indmConfirmationChecklistItem);

            return result;
        }

        private void _SetEditability(List<CheckListItem> checkListItems, bool isEditable)
        {
            foreach (var checkListItem in checkListItems)
            {
                checkListItem.IsEditable = isEditable;
            }
        }

        private async Task<List<CheckListItem>> _GetCheckListItems(string resourceAllocationId)
        {
            // Records come back in storage order; OrderBy sorts them by IndmSortSequence so the
            // list shows them in the configured sequence.
            var allItems = await _dataContext.IndmConfirmationChecklistItem.GetAllAsync(x => x.IndmActualResourceAllocationId == resourceAllocationId);
            var items = allItems.OrderBy(x => x.IndmSortSequence);

            // Fetched once per load, so every item in the result refers to the same order item
            // object.
            var orderItem = await _orderService.Value.GetOrderItemAsync(resourceAllocationId);

            var results = new List<CheckListItem>();
            foreach (var indmConfirmationChecklistItem in items)
            {
                var result = await _ConvertToCheckListItem(indmConfirmationChecklistItem);
                if (result != null)
                {
                    result.OrderItem = orderItem;
                    results.Add(result);
                }
            }
            return results;
        }

        private async Task<CheckListItem> _ConvertToCheckListItem(IndmConfirmationChecklistItem entity)
        {
            var item = new CheckListItem(entity.IndmNote)
            {
                IsSelected = false,
                IsDone = entity.IndmIsDone,
                IsAccomplished = entity.IndmIsAccomplished,
                InputType = entity.IndmInputType,
                Id = entity.Id,
                SortSequence = entity.IndmSortSequence,
                VolumeUnit = entity.IndmVolumeUnitLiteral,
                ResourceAllocationId = entity.IndmActualResourceAllocationId,
                HeaderLine = entity.IndmHeaderLine,
                IsMandatory = entity.IndmIsMandatory,
                GroupDescription = entity.IndmGroupDescription,
                GroupId = entity.IndmGroupId,
                UsageType = entity.IndmUsageType,
                Remark = entity.IndmRemark
            };

            // True only when PickListItems exists and is empty; if it is null the comparison gives
            // null, which is not false, and no pick list is loaded.
            if (item.PickListItems?.Any() == false)
            {
                var pickListItems = await _dataContext.IndmConfirmationChecklistPickList
                                                      .GetAllAsync(x => x.IndmConfirmationChecklistItemId == entity.Id);
                var items = new List<PickListItem>();
                foreach (var pickList in pickListItems.OrderBy(x => x.IndmSortSequence))
                {
                    items.Add(new PickListItem
                    {
                        Id = pickList.Id,
                        SortSequence = pickList.IndmSortSequence,
                        Value = pickList.IndmValue
                    });
                };

                // The blank option takes a sort sequence one below the smallest loaded one: with
                // sequences 3 and 5 it gets 2, and with no options it gets -1. It is added last
                // but has the lowest sequence.
                var min = items.Any() ? items.Min(x => x.SortSequence) : 0;

                // The empty Id and single-space Value make a selectable blank choice alongside the
                // loaded options.
                var blankPickListItem = new PickListItem
                {
                    Id = "",
                    SortSequence = min - 1,
                    Value = " "
                };

                items.Add(blankPickListItem);
                item.PickListItems.Reset(items);
            }

            return item;
        }

        /// <summary>
        /// Does nothing for a null item or an Id with no stored record; otherwise it copies only
        /// IsDone, Note, IsAccomplished and Remark, leaving every other stored field as it was.
        /// </summary>
        public async Task UpdateItem(CheckListItem item)
        {
            if (item is null)
                return;

            var confirmationCheckListItem = await _dataContext.IndmConfirmationChecklistItem.GetAsync(item.Id);
            if (confirmationCheckListItem is null)
                return;

            confirmationCheckListItem.IndmIsDone = item.IsDone;
            confirmationCheckListItem.IndmNote = item.Note;
            confirmationCheckListItem.IndmIsAccomplished = item.IsAccomplished;
            confirmationCheckListItem.IndmRemark = item.Remark;
            await _dataContext.IndmConfirmationChecklistItem.UpdateAsync(confirmationCheckListItem);
        }

        public async Task<int> GetCheckListItemDocumentsCount(CheckListItem item)
        {
            // Returns 0 without a query when there is no item or its Id is blank.
            if (item is null || item.Id.IsNullOrWhiteSpace())
                return 0;

            var attachments = await _dataContext.LocalAttachment.GetAllAsync(x => x.CheckListItemId == item.Id);
            return attachments.Count;
        }

        public async Task<bool> IsMandatoryItemsDoneAsync(IMyTask myTask)
        {
            Ensure.NotNull(myTask);

            var allChecklistItems = await _dataContext.IndmConfirmationChecklistItem
                                                      .GetAllAsync(x => x.IndmActualResourceAllocationId == myTask.Id);
            // A task without checklist records counts as complete.
            if (allChecklistItems.IsNullOrEmpty())
                return true;

            // True unless some record is mandatory and not done; for example, one mandatory done
            // item plus one optional undone item still gives true.
            var allMandatoryItemsDone = !allChecklistItems.Any(x => x.IndmIsMandatory && !x.IndmIsDone);
            return allMandatoryItemsDone;
        }

        public bool CanEditChecklist(IMyTask myTask) => myTask.IsEditable;

        public async Task SyncAsync(bool force)
        {
            // The two tables are synced one after the other: checklist items first, then their
            // pick lists.
            await _dataContext.IndmConfirmationChecklistItem.SyncAsync(force);
            await _dataContext.IndmConfirmationChecklistPickList.SyncAsync(force);
        }
    }
}
