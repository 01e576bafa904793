/*
 * Declares the activity operations, such as creating an activity (empty or from a task or service
 * request), applying a template, upserting, deleting and sending one or many. It also covers
 * reading lists, templates, categories and attachment counts. Calls that can fail return a
 * FluentResults Result or Result<IActivity>.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Activities
{
    public interface IActivityService
    {
        /// <summary>
        /// Returns nothing, so whatever the template applies has to show up through the passed
        /// activity or other state.
        /// </summary>
        void ApplyTemplate(IActivity activity, IActivityTemplate activityTemplate);
        Task<Result<IActivity>> CreateActivityAsync();
        Task<Result<IActivity>> CreateActivityAsync(IMyTask myTask);
        Task<Result<IActivity>> CreateActivityAsync(IServiceRequest serviceRequest);
        Task<Result> DeleteActivityAsync(IActivity activity);
        Task<List<IActivity>> GetActivitiesAsync(IServiceRequest serviceRequest);
        Task<List<IActivity>> GetActivitiesAsync();
        Task<List<IActivityTemplate>> GetActivityTemplatesAsync();
        Task<int> GetAttachmentsCountAsync(IActivity activity);
        Task<List<IActivityCategory>> GetCategoriesAsync();
        Task<Result> SendActivitiesAsync(IEnumerable<IActivity> activities);
        Task<Result> SendActivityAsync(IActivity activity);
        Task SynchronizeAsync(bool forceSync = false);
        Task<Result<IActivity>> UpsertActivityAsync(IActivity activity);
        /// <summary>
        /// Answers with a Result, whose failure can carry reasons, rather than with a bare bool.
        /// </summary>
        Task<Result> CanSendAsync(IActivity activity);
    }
}
