/*
 * Loads checklist items for a task or a related item, updates them, counts their documents, checks
 * whether mandatory items are done, and syncs.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ICheckListService
    {
        Task<List<CheckListItem>> GetCheckListItems(IMyTask myTask);
        Task<List<CheckListItem>> GetRelatedCheckListItems(CheckListItem checkListItem);
        Task UpdateItem(CheckListItem item);
        Task<int> GetCheckListItemDocumentsCount(CheckListItem item);
        Task<bool> IsMandatoryItemsDoneAsync(IMyTask myTask);
        /// <summary>
        /// Synchronous, unlike the other task checks, so callers can use it without awaiting.
        /// </summary>
        bool CanEditChecklist(IMyTask myTask);
        /// <summary>
        /// forceSync defaults to false.
        /// </summary>
        Task SyncAsync(bool forceSync = false);
        Task<CheckListItem> GetCheckListItemById(string checkListItemId);
    }
}
