/*
 * Builds MediaNameOptions for naming media on a task, expense, checklist item, service request or
 * activity, and for task protocols. Each media overload takes the media type and a
 * hasToReplaceCounter flag that defaults to true. CalculateCounter works on options a caller
 * already holds.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Checklist;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IFileNameService
    {
        Task<MediaNameOptions> GetMediaNameOptionsFor(IMyTask myTask, MediaTypeEnum mediaType,
            bool hasToReplaceCounter = true);
        Task<MediaNameOptions> GetMediaNameOptionsFor(Expense expense, MediaTypeEnum mediaType,
            bool hasToReplaceCounter = true);
        Task<MediaNameOptions> GetMediaNameOptionsFor(CheckListItem checkListItem, MediaTypeEnum mediaType,
            bool hasToReplaceCounter = true);
        /// <summary>
        /// Takes only the task, with no media type or counter flag.
        /// </summary>
        Task<MediaNameOptions> GetProtocolNameOptionsFor(IMyTask myTask);
        Task<MediaNameOptions> GetMediaNameOptionsFor(IServiceRequest serviceRequest, MediaTypeEnum mediaType, bool hasToReplaceCounter = true);
        Task<MediaNameOptions> GetMediaNameOptionsFor(IActivity activity, MediaTypeEnum mediaType, bool hasToReplaceCounter = true);
        /// <summary>
        /// Takes the options by ref and also returns them, so the caller's variable may be
        /// reassigned as well as receiving the return value.
        /// </summary>
        MediaNameOptions CalculateCounter(ref MediaNameOptions input);
    }
}
