/*
 * Declares coworker lookup per order item, retrieval of the contact behind a coworker, and sync
 * for all coworkers, a given set, or the attachments of a given set; both force flags default to
 * false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;

namespace ALTEVO.CALLAREL.Client.Interfaces.Coworkers
{
    public interface ICoworkerService
    {
        Task<List<ICoworker>> GetCoworkersAsync(string orderItemId);
        Task<IContact> GetContactAsync(ICoworker coworker);

        Task SynchronizeAsync(bool forceSyncSettings = false, bool forceSyncContent = false);

        Task SynchronizeAsync(ICollection<ICoworker> coworkers, bool forceSyncSettings = false,
            bool forceSyncContent = false);

        Task SynchronizeSelectedAttachmentsAsync(ICollection<ICoworker> coworkers, bool forceSyncSettings = false,
            bool forceSyncContent = false);
    }
}
