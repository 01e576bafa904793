/*
 * Turns stored activity rows (IsdmActivity with one IsdmActivityHeader each) into IActivity
 * objects and writes edits back. New activities are first built in memory for the logged-in
 * employee, starting blank, from a task or from a service request. UpsertActivityAsync then
 * inserts them, or updates an existing row and its header. Reads resolve category, employee,
 * processor and customer by id against lists loaded once per call. The order reference comes from
 * a resource allocation's order, or from a linked service request. Sending runs CanSendAsync, sets
 * the status and upserts. SynchronizeAsync pushes activity rows, then headers, then attachments.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Activities;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using FluentResults;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Enums.Activity;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Enums.ServiceRequest;

namespace ALTEVO.CALLAREL.Client.Services.Activities
{
    /// <summary>
    /// Keeps no fields besides the injected services, so every lookup list and allocation map is
    /// rebuilt on each call that needs it.
    /// </summary>
    public class ActivityService : IActivityService
    {
        #region Private Properties

        /// <summary>
        /// Gives access to the activity, header, category, template and confirmation tables read,
        /// inserted, updated, deleted and synced here.
        /// </summary>
        private IAppDataContext DataContext { get; }

        private IEmployeeService EmployeeService { get; }

        private IContactService ContactService { get; }

        /// <summary>
        /// Used to count, delete and sync the attachments that belong to an activity.
        /// </summary>
        private IActivityAttachmentService ActivityAttachmentService { get; }

        /// <summary>
        /// Read by the send check and by order reference resolution, which needs the linked
        /// request's status and OrderReference.
        /// </summary>
        private IServiceRequestService ServiceRequestService { get; }
        
        /// <summary>
        /// Supplies the "Ent_Activity" display text placed into the create, insert, update and
        /// delete errors.
        /// </summary>
        private ILocalizer Localizer { get; }

        #endregion

        #region Constructor

        public ActivityService(IAppDataContext dataContext,
                     IEmployeeService employeeService,
                     IContactService contactService,
                     IServiceRequestService serviceRequestService,
                     IActivityAttachmentService activityAttachmentService, 
                     ILocalizer localizer)
        {
            // Every dependency passes through Ensure.NotNull before any property is assigned.
            Ensure.NotNull(dataContext, null);
            Ensure.NotNull(employeeService, null);
            Ensure.NotNull(contactService, null);
            Ensure.NotNull(activityAttachmentService, null);
            Ensure.NotNull(serviceRequestService, null);
            Ensure.NotNull(localizer, null);
            DataContext = dataContext;
            EmployeeService = employeeService;
            ContactService = contactService;
            ActivityAttachmentService = activityAttachmentService;
            ServiceRequestService = serviceRequestService;
            Localizer = localizer;
        }

        #endregion

        #region CanSend

        /// <summary>
        /// Returns Ok only if IsReadyToSend is true and the activity is not linked to a service
        /// request that still has Created status.
        /// </summary>
        public async Task<Result> CanSendAsync(IActivity activity)
        {
            if (!activity.IsReadyToSend)
            {
                return Result.Fail(new ActivityWrongStateForSendError(activity.Name));
            }

            // An activity with no ServiceRequestId skips the request lookup entirely.
            if (!activity.ServiceRequestId.IsNullOrEmpty())
            {
                var getServiceRequestResult = await ServiceRequestService.GetServiceRequestAsync(activity.ServiceRequestId);
                // A failed request lookup does not block sending; only a loaded request in Created
                // status fails the check. For example, a link to request "SR1" with status Created
                // fails and the error carries that request's name.
                if (getServiceRequestResult.IsSuccess && getServiceRequestResult.Value.Status == IndmServiceRequestStatus.Created)
                {
                    return Result.Fail(new ActivityWithDraftServiceRequestSendError(getServiceRequestResult.Value.Name));
                }
            }

            return Result.Ok();
        }

        #endregion

        #region CreateActivityAsync

        /// <summary>
        /// Builds an unsaved Activity with an empty Id; nothing is stored until UpsertActivityAsync
        /// sees that Id and inserts it. It uses the logged-in employee, a resubmission date from
        /// DateTimeOffset.Now after WithZeroTimeAndOffset, Medium priority and Created status.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync()
        {
            var getEmployeeResult = await EmployeeService.GetLoggedEmployeeResult();

            if (getEmployeeResult.IsSuccess)
            {
                // EmployeeId is read with ?. so a successful result with a null employee yields a
                // null EmployeeId, not an exception.
                return Result.Ok<IActivity>(
                    new Activity
                    {
                        ResubmissionDate = DateTimeOffset.Now.WithZeroTimeAndOffset(),
                        Priority = IndmActivityPriority.Medium,
                        EmployeeId = getEmployeeResult.Value?.Id,
                        Employee = getEmployeeResult.Value,
                        Status = IndmActivityStatus.Created
                    });
            }

            // The employee lookup errors are attached as causes, and the failure is logged under
            // DataCreate before being returned.
            return Result.Fail(new CreateError(Localizer.GetText("Ent_Activity")).CausedBy(getEmployeeResult.Errors))
                         .Log(AnalyticsName.DataCreate);
        }

        /// <summary>
        /// The task's priority is translated by GetIndmActivityPriority, and its contact and order
        /// reference are copied onto the activity.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync(IMyTask myTask)
        {
            var getEmployeeResult = await EmployeeService.GetLoggedEmployeeResult();
            // The allocation is looked up by the task Id before the employee result is checked, so
            // it runs even when creation then fails. If no allocation comes back,
            // ResourceAllocationId stays null.
            var serviceResourceAllocation = await DataContext.IsdmConfirmationServiceResourceAllocation.GetAsync(myTask.Id);
            if (getEmployeeResult.IsSuccess)
            {
                return Result.Ok<IActivity>(
                    new Activity
                    {
                        ResubmissionDate = DateTimeOffset.Now.WithZeroTimeAndOffset(),
                        Priority = GetIndmActivityPriority(myTask.Priority),
                        EmployeeId = getEmployeeResult.Value?.Id,
                        Employee = getEmployeeResult.Value,
                        Status = IndmActivityStatus.Created,
                        ResourceAllocationId = serviceResourceAllocation?.GedmGlobalId,
                        CustomerId = myTask.ContactId,
                        OrderReference = myTask.ReferenceOrder,
                    });
            }

            return Result.Fail(new CreateError(Localizer.GetText("Ent_Activity")).CausedBy(getEmployeeResult.Errors))
                         .Log(AnalyticsName.DataCreate);
        }

        /// <summary>
        /// Links the new activity to the request through ServiceRequestId and copies its contact
        /// and OrderReference. Priority is always Medium here, whatever the request holds.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync(IServiceRequest serviceRequest)
        {
            var getEmployeeResult = await EmployeeService.GetLoggedEmployeeResult();

            if (getEmployeeResult.IsSuccess)
            {
                return Result.Ok<IActivity>(
                    new Activity
                    {
                        ResubmissionDate = DateTimeOffset.Now.WithZeroTimeAndOffset(),
                        Priority = IndmActivityPriority.Medium,
                        EmployeeId = getEmployeeResult.Value?.Id,
                        Employee = getEmployeeResult.Value,
                        Status = IndmActivityStatus.Created,
                        ServiceRequestId = serviceRequest.Id,
                        CustomerId = serviceRequest.ContactId,
                        OrderReference = serviceRequest.OrderReference,
                    });
            }

            return Result.Fail(new CreateError(Localizer.GetText("Ent_Activity")).CausedBy(getEmployeeResult.Errors))
                         .Log(AnalyticsName.DataCreate);
        }

        #endregion

        #region ActivityList

        /// <summary>
        /// Loads every stored activity and maps it with the full resolution path, including
        /// allocation-based order references.
        /// </summary>
        public async Task<List<IActivity>> GetActivitiesAsync()
        {
            var indmActivities = await DataContext.IsdmActivity.GetAllAsync();
            return await _GetActivitiesFromDto(indmActivities);
        }

        public async Task<List<IActivity>> GetActivitiesAsync(IServiceRequest serviceRequest)
        {
            // A null request or one without an Id returns an empty list without reading storage.
            if (serviceRequest == null || serviceRequest.Id.IsNullOrEmpty())
            {
                return new List<IActivity>();
            }

            // Only rows whose IndmServiceRequestId equals the request's Id are loaded.
            var indmActivities = await DataContext.IsdmActivity.GetAllAsync(t => t.IndmServiceRequestId == serviceRequest.Id);
            return await _GetActivitiesFromDto(indmActivities, serviceRequest);
        }


        /// <summary>
        /// Lighter mapping for the activities of one request. It loads no allocations and no
        /// service requests, and gives every activity the request's own OrderReference.
        /// </summary>
        private async Task<List<IActivity>> _GetActivitiesFromDto(ICollection<IsdmActivity> indmActivities,
                                                                  IServiceRequest serviceRequest)
        {
            var results = new List<IActivity>();

            if (indmActivities.IsNullOrEmpty())
            {
                return results;
            }

            // Categories, employees and contacts are loaded once and shared by all activities in
            // the loop rather than fetched per activity.
            var categories = await GetCategoriesAsync();
            var employees = await EmployeeService.GetEmployees();
            var contacts = await ContactService.GetContactsAsync();

            foreach (IsdmActivity indmActivity in indmActivities)
            {
                var activity = _GetActivity(indmActivity, categories, employees, contacts, serviceRequest.OrderReference);
                results.Add(activity);
            }

            return results;
        }

        /// <summary>
        /// Full mapping: builds both allocation-to-order maps and loads all service requests once,
        /// then hands them to the seven-argument _GetActivity for each row.
        /// </summary>
        private async Task<List<IActivity>> _GetActivitiesFromDto(ICollection<IsdmActivity> indmActivities)
        {
            var results = new List<IActivity>();

            if (indmActivities.IsNullOrEmpty())
            {
                return results;
            }

            var categories = await GetCategoriesAsync();
            var employees = await EmployeeService.GetEmployees();
            var contacts = await ContactService.GetContactsAsync();
            var serviceAllocationsOrders = await _GetServiceResouceAllocationsAndOrdersAsync();
            var projectAllocationsOrders = await _GetProjectResouceAllocationsAndOrdersAsync();
            // Kept as a Result so a failed load does not stop mapping; _GetActivity then just
            // skips the service-request order reference.
            var getServiceRequestsResult = await ServiceRequestService.GetServiceRequestsAsync();

            foreach (IsdmActivity indmActivity in indmActivities)
            {
                var activity = _GetActivity(indmActivity, categories, employees, contacts, serviceAllocationsOrders, projectAllocationsOrders, getServiceRequestsResult);
                results.Add(activity);
            }

            return results;
        }

        #endregion

        #region GetCategoriesAsync

        /// <summary>
        /// Maps every configured category row to its Id and GedmName, without filtering or
        /// ordering.
        /// </summary>
        public async Task<List<IActivityCategory>> GetCategoriesAsync()
        {
            var dtos = await DataContext.IsdmConfigurationActivityCategory.GetAllAsync();

            var categories = new List<IActivityCategory>();
            foreach (IsdmConfigurationActivityCategory dto in dtos)
            {
                categories.Add(new ActivityCategory
                {
                    Id = dto.Id,
                    Name = dto.GedmName,
                });
            }

            return categories;
        }

        #endregion

        #region GetActivityTemplatesAsync

        /// <summary>
        /// Builds templates with their category and processor resolved against lists loaded once
        /// for the whole call.
        /// </summary>
        public async Task<List<IActivityTemplate>> GetActivityTemplatesAsync()
        {
            var dtos = await DataContext.IsdmConfigurationActivityTemplate.GetAllAsync();

            var employees = await EmployeeService.GetEmployees();
            var categories = await GetCategoriesAsync();

            var templates = new List<IActivityTemplate>();
            foreach (IsdmConfigurationActivityTemplate dto in dtos)
            {
                var templ = new ActivityTemplate
                {
                    Id = dto.Id,
                    Name = dto.GedmName,
                    Note = dto.IndmNote,
                    CategoryId = dto.IsdmCategoryId,
                    ProcessorId = dto.IsdmProcessorId,
                };

                // An empty id skips the lookup; an id with no match leaves Category or Processor
                // null, as FirstOrDefault returns null.
                if (!templ.CategoryId.IsNullOrEmpty())
                {
                    templ.Category = categories.FirstOrDefault(x => x.Id == templ.CategoryId);
                }

                if (!templ.ProcessorId.IsNullOrEmpty())
                {
                    templ.Processor = employees.FirstOrDefault(x => x.Id == templ.ProcessorId);
                }

                templates.Add(templ);
            }

            return templates;
        }


        #endregion

        #region GetAttachmentsCountAsync
        /// <summary>
        /// An unsaved activity (empty Id) reports 0 without asking the attachment service, and a
        /// null attachment list also counts as 0.
        /// </summary>
        public async Task<int> GetAttachmentsCountAsync(IActivity activity)
        {
            if (activity.Id.IsNullOrEmpty())
            {
                return 0;
            }

            var attachments = await ActivityAttachmentService.GetAttachmentsAsync(activity);
            return attachments == null ? 0 : attachments.Count;
        }

        #endregion

        #region Delete
        public async Task<Result> DeleteActivityAsync(IActivity activity)
        {
            // Activities with CanDelete false get ActivityDeleteDeniedError and storage is not
            // touched.
            if (activity.CanDelete)
            {
                try
                {
                    // Deletes the activity row, then its header matched by IsdmActivityId, then
                    // each attachment. If a step throws, the exception becomes a DeleteError
                    // logged under DataDelete, and steps already done are not undone here.
                    await DataContext.IsdmActivity.DeleteAllAsync(t => t.Id == activity.Id);
                    await DataContext.IsdmActivityHeader.DeleteAllAsync(t => t.IsdmActivityId == activity.Id);

                    // The activity object still carries its Id after its row is gone, which is
                    // what the attachment lookup is given.
                    var attachments = await ActivityAttachmentService.GetAttachmentsAsync(activity);
                    if (!attachments.IsNullOrEmpty())
                    {
                        foreach (var attachment in attachments)
                        {
                            await ActivityAttachmentService.DeleteAttachmentAsync(attachment);
                        }
                    }

                    return Result.Ok();
                }
                catch (Exception e)
                {
                    return Result.Fail(new DeleteError(Localizer.GetText("Ent_Activity"), activity.Id).CausedBy(e))
                                 .Log(AnalyticsName.DataDelete);
                }               
            }
            return Result.Fail(new ActivityDeleteDeniedError(activity.Name));
        }

        #endregion

        #region SendActivityAsync
        public async Task<Result> SendActivityAsync(IActivity activity)
        {
            // When the check fails, its errors are wrapped in ActivitySendError and the activity's
            // status is left as it was.
            var canSendActivityResult = await CanSendAsync(activity);
            if (canSendActivityResult.IsSuccess)
            {
                // Sending only marks the activity as ToSend and saves it locally; the transfer
                // happens later in SynchronizeAsync. The status is set on the caller's object even
                // if the save below fails; a failed save is returned as the send's result.
                activity.Status = IndmActivityStatus.Sent;
                // ToResult drops the IActivity value, so callers only learn whether the save
                // succeeded.
                return (await UpsertActivityAsync(activity)).ToResult();
            }

            return Result.Fail(new ActivitySendError(activity.Name).CausedBy(canSendActivityResult.Errors));
        }

        /// <summary>
        /// Sends each activity in turn and merges the results, so one failure does not stop the
        /// rest. The merged result fails if any send failed; a null or empty input returns Ok.
        /// </summary>
        public async Task<Result> SendActivitiesAsync(IEnumerable<IActivity> activities)
        {
            var sendResult = Result.Ok();

            if (!activities.IsNullOrEmpty())
            {
                foreach (var activity in activities)
                {
                    var res = await SendActivityAsync(activity);
                    sendResult = Result.Merge(sendResult, res);
                }
            }

            return sendResult;
        }
        #endregion

        /// <summary>
        /// Syncs activity rows first, then headers, then attachments, passing forceSync to both
        /// attachment sync parameters.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSync = false)
        {
            await DataContext.IsdmActivity.SyncAsync(forceSync);
            await DataContext.IsdmActivityHeader.SyncAsync(forceSync);
            await ActivityAttachmentService.SyncAttachmentsAsync(forceSync, forceSync);
        }

        #region Template
        /// <summary>
        /// Copies the template's note, processor and category (both ids and resolved objects) onto
        /// the activity, overwriting existing values even with nulls. A null argument makes the
        /// call do nothing.
        /// </summary>
        public void ApplyTemplate(IActivity activity, IActivityTemplate activityTemplate)
        {
            if (activityTemplate == null || activity == null)
            {
                return;
            }

            activity.Note = activityTemplate.Note;
            activity.ProcessorId = activityTemplate.ProcessorId;
            activity.Processor = activityTemplate.Processor;
            activity.CategoryId = activityTemplate.CategoryId;
            activity.Category = activityTemplate.Category;
        }

        #endregion

        #region UpsertActivityAsync
        /// <summary>
        /// An empty Id means insert: the row and header are created, and a freshly mapped activity
        /// is returned. Otherwise the stored row and header timestamp are updated and the caller's
        /// own object is returned.
        /// </summary>
        public async Task<Result<IActivity>> UpsertActivityAsync(IActivity activity)
        {
            Ensure.NotNull(activity, null);

            if (activity.Id.IsNullOrEmpty())
            {
                try
                {
                    // The returned value is a new IActivity, not the caller's object, so the new
                    // Id is only available from the result.
                    var newIsmdActivity = await _CreateIsmdActivity(activity);

                    return Result.Ok(await _GetActivityAsync(newIsmdActivity));
                }
                catch (Exception e)
                {
                    // Any exception during the insert or the reload becomes an InsertError logged
                    // under DataCreate.
                    return Result.Fail(new InsertError(Localizer.GetText("Ent_Activity")).CausedBy(e))
                                 .Log(AnalyticsName.DataCreate);
                }
            }

            try
            {
                // Every persisted field is overwritten from the activity, so a field left null on
                // the object is written as null.
                var isdm = await DataContext.IsdmActivity.GetAsync(activity.Id);

                isdm.GedmName = activity.Name;
                isdm.IndmNote = activity.Note;

                isdm.IsdmCategoryId = activity.CategoryId;
                isdm.IsdmCustomerId = activity.CustomerId;
                isdm.IsdmEmployeeId = activity.EmployeeId;
                isdm.IsdmProcessorId = activity.ProcessorId;
                isdm.IndmItemId = activity.ItemId;
                isdm.IndmServiceRequestId = activity.ServiceRequestId;
                isdm.IndmDoneDate = activity.DoneDate;
                isdm.IndmResubmissionDate = activity.ResubmissionDate;
                isdm.IndmResourceAllocationId = activity.ResourceAllocationId;

                isdm.IndmStatus = activity.Status;
                isdm.IndmActivityPriority = activity.Priority;

                isdm = await DataContext.IsdmActivity.UpdateAsync(isdm);

                // The header is found through IsdmActivityId, and its timestamp is refreshed after
                // every update of the row.
                var header = await DataContext.IsdmActivityHeader.GetAsync(t => t.IsdmActivityId == isdm.Id);
                header.GedmTimestamp = DateTimeOffset.Now;
                await DataContext.IsdmActivityHeader.UpdateAsync(header);

                return Result.Ok(activity);
            }
            catch (Exception e)
            {
                // Failures from the read, the row update or the header update are all returned as
                // an UpdateError logged under DataSave.
                return Result.Fail(new UpdateError(Localizer.GetText("Ent_Activity"), activity.Id).CausedBy(e))
                             .Log(AnalyticsName.DataSave);
            }
        }
        #endregion                

        #region Private Methods

        /// <summary>
        /// Maps each service resource allocation's GedmGlobalId to its service order, following
        /// allocation, then order item, then order. For example, allocation "A1" with item "I1"
        /// belonging to order "O1" gives results["A1"] = O1. Allocations without a matching item or
        /// order are skipped.
        /// </summary>
        private async Task<Dictionary<string, IsdmConfirmationServiceOrder>> _GetServiceResouceAllocationsAndOrdersAsync()
        {
            var serviceAllocations = await DataContext.IsdmConfirmationServiceResourceAllocation.GetAllAsync();
            var serviceOrderItems = await DataContext.IsdmConfirmationServiceOrderItem.GetAllAsync();
            var serviceOrders = await DataContext.IsdmConfirmationServiceOrder.GetAllAsync();

            var results = new Dictionary<string, IsdmConfirmationServiceOrder>();

            foreach (var serviceAllocation in serviceAllocations)
            {
                // A linear FirstOrDefault per allocation; if several items share an Id, the first
                // one wins.
                var orderItem = serviceOrderItems.FirstOrDefault(t => t.Id == serviceAllocation.IsdmConfirmationServiceOrderItemId);
                if (orderItem != null)
                {
                    var serviceOrder = serviceOrders.FirstOrDefault(t => t.Id == orderItem.IsdmConfirmationServiceOrderId);
                    if (serviceOrder != null)
                    {
                        // Dictionary.Add throws ArgumentException when two allocations share a
                        // GedmGlobalId.
                        results.Add(serviceAllocation.GedmGlobalId, serviceOrder);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Same walk as the service version, over project allocations, order items and orders,
        /// keyed by the allocation's GedmGlobalId.
        /// </summary>
        private async Task<Dictionary<string, IsdmConfirmationProjectOrder>> _GetProjectResouceAllocationsAndOrdersAsync()
        {
            var projectAllocations = await DataContext.IsdmConfirmationProjectResourceAllocation.GetAllAsync();
            var projectOrderItems = await DataContext.IsdmConfirmationProjectOrderItem.GetAllAsync();
            var projectOrders = await DataContext.IsdmConfirmationProjectOrder.GetAllAsync();

            var results = new Dictionary<string, IsdmConfirmationProjectOrder>();

            foreach (var projectAllocation in projectAllocations)
            {
                var orderItem = projectOrderItems.FirstOrDefault(t => t.Id == projectAllocation.IsdmConfirmationProjectOrderItemId);
                if (orderItem != null)
                {
                    var serviceOrder = projectOrders.FirstOrDefault(t => t.Id == orderItem.IsdmConfirmationProjectOrderId);
                    if (serviceOrder != null)
                    {
                        results.Add(projectAllocation.GedmGlobalId, serviceOrder);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Maps a single row but loads the same lookup data as the full list path, so its
        /// references resolve the same way.
        /// </summary>
        private async Task<IActivity> _GetActivityAsync(IsdmActivity dto)
        {
            var categories = await GetCategoriesAsync();
            var employees = await EmployeeService.GetEmployees();
            var contacts = await ContactService.GetContactsAsync();
            var serviceAllocationsOrders = await _GetServiceResouceAllocationsAndOrdersAsync();
            var projectAllocationsOrders = await _GetProjectResouceAllocationsAndOrdersAsync();
            var getServiceRequestsResult = await ServiceRequestService.GetServiceRequestsAsync();

            return _GetActivity(dto, categories, employees, contacts, serviceAllocationsOrders, projectAllocationsOrders, getServiceRequestsResult);
        }

        /// <summary>
        /// Resolves OrderReference in this order: the service allocation order first, then the
        /// project allocation order, and a linked service request overrides both when found. For
        /// example, a service order with local id "100" plus a linked request whose OrderReference
        /// is "R7" ends with "R7".
        /// </summary>
        private IActivity _GetActivity(IsdmActivity dto,
                                       List<IActivityCategory> categories, 
                                       List<IEmployee> employees, 
                                       List<IContact> contacts, 
                                       Dictionary<string, IsdmConfirmationServiceOrder> serviceAllocationsOrders,
                                       Dictionary<string, IsdmConfirmationProjectOrder> projectAllocationsOrders,
                                       Result<List<IServiceRequest>> getServiceRequestsResult)
        {
            // Base mapping with a null order reference; the steps below fill it in.
            var activity = _GetActivity(dto, categories, employees, contacts, null);
            if (!activity.ResourceAllocationId.IsNullOrEmpty())
            {
                if (serviceAllocationsOrders.TryGetValue(activity.ResourceAllocationId, out var serviceOrder))
                {
                    activity.OrderReference = serviceOrder.GedmLocalId;
                }
                else if (projectAllocationsOrders.TryGetValue(activity.ResourceAllocationId, out var projectOrder))
                {
                    activity.OrderReference = projectOrder.GedmLocalId;
                }
            }

            // If the service request list failed to load, any allocation-derived value is kept.
            if (!activity.ServiceRequestId.IsNullOrEmpty() && getServiceRequestsResult.IsSuccess)
            {
                var serviceRequest = getServiceRequestsResult.Value.FirstOrDefault(t => t.Id == activity.ServiceRequestId);
                if (serviceRequest != null)
                {
                    activity.OrderReference = serviceRequest.OrderReference;
                }
            }

            return activity;
        }

        /// <summary>
        /// Copies stored fields onto a new Activity and resolves references by the first matching
        /// Id. Empty or unmatched ids leave the object property null.
        /// </summary>
        private IActivity _GetActivity(IsdmActivity dto,
                                       List<IActivityCategory> categories,
                                       List<IEmployee> employees,
                                       List<IContact> contacts,
                                       string orderReference)
        {
            // ResubmissionDate is converted to universal time on read, while upsert writes it back
            // unconverted.
            var activity = new Activity
            {
                Id = dto.Id,
                Name = dto.GedmName,
                CategoryId = dto.IsdmCategoryId,
                CustomerId = dto.IsdmCustomerId,
                EmployeeId = dto.IsdmEmployeeId,
                ProcessorId = dto.IsdmProcessorId,
                ItemId = dto.IndmItemId,
                ServiceRequestId = dto.IndmServiceRequestId,
                DoneDate = dto.IndmDoneDate,
                Note = dto.IndmNote,
                ResubmissionDate = dto.IndmResubmissionDate.ToUniversalTime(),
                Priority = dto.IndmActivityPriority,
                ResourceAllocationId = dto.IndmResourceAllocationId,
                Status = dto.IndmStatus,
                OrderReference = orderReference,
            };

            if (!activity.CategoryId.IsNullOrEmpty())
            {
                activity.Category = categories.FirstOrDefault(t => t.Id == activity.CategoryId);
            }

            if (!activity.EmployeeId.IsNullOrEmpty())
            {
                activity.Employee = employees.FirstOrDefault(t => t.Id == activity.EmployeeId);
            }

            if (!activity.ProcessorId.IsNullOrEmpty())
            {
                activity.Processor = employees.FirstOrDefault(t => t.Id == activity.ProcessorId);
            }

            if (!activity.CustomerId.IsNullOrEmpty())
            {
                activity.Customer = contacts.FirstOrDefault(t => t.Id == activity.CustomerId);
            }

            return activity;
        }

        /// <summary>
        /// Inserts the row, then sets GedmLocalId and GedmGlobalId to the Id InsertAsync returned
        /// and updates it, because that Id only exists after the insert.
        /// </summary>
        private async Task<IsdmActivity> _CreateIsmdActivity(IActivity activity)
        {
            var newIsmdActivity = await DataContext.IsdmActivity.InsertAsync(new IsdmActivity
            {
                GedmName = activity.Name,
                IndmNote = activity.Note,

                IsdmCategoryId = activity.CategoryId,
                IsdmCustomerId = activity.CustomerId,
                IsdmEmployeeId = activity.EmployeeId,
                IsdmProcessorId = activity.ProcessorId,
                IndmItemId = activity.ItemId,
                IndmServiceRequestId = activity.ServiceRequestId,
                IndmDoneDate = activity.DoneDate,
                IndmResubmissionDate = activity.ResubmissionDate,
                IndmResourceAllocationId = activity.ResourceAllocationId,
                IndmStatus = activity.Status,
                IndmActivityPriority = activity.Priority,
            });
                
            newIsmdActivity.GedmLocalId = newIsmdActivity.Id;
            newIsmdActivity.GedmGlobalId = newIsmdActivity.Id;
            newIsmdActivity = await DataContext.IsdmActivity.UpdateAsync(newIsmdActivity);

            // The header gets a new GUID as local id, the current timestamp, a link to the
            // activity Id, and NotSet for operation and association type.
            var newIsmdActivityHeader = new IsdmActivityHeader
            {
                GedmLocalId = Guid.NewGuid().ToString(),
                GedmGlobalId = Guid.NewGuid().ToString(),
                GedmTimestamp = DateTimeOffset.Now,
                IsdmActivityId = newIsmdActivity.Id,
                GedmOperation = GedmDataOperationKind.NotSet,
                GedmAssociationType = GedmAssociationType.NotSet
            };
            // Replaces the GUID generated for GedmGlobalId, so the header's global and local ids
            // are always equal.
            newIsmdActivityHeader.GedmGlobalId = newIsmdActivityHeader.GedmLocalId;

            // The header is inserted after the row update, so it points at the final activity Id.
            await DataContext.IsdmActivityHeader.InsertAsync(newIsmdActivityHeader);

            return newIsmdActivity;
        }

        /// <summary>
        /// Maps Low, Medium and High one to one; any other IndmPriority value falls back to Medium.
        /// </summary>
        private IndmActivityPriority GetIndmActivityPriority(IndmPriority prio)
        {
            switch (prio)
            {
                case IndmPriority.Low:
                    return IndmActivityPriority.Low;
                case IndmPriority.Medium:
                    return IndmActivityPriority.Medium;
                case IndmPriority.High:
                    return IndmActivityPriority.High;
                default:
                    return IndmActivityPriority.Medium;
            }
        }

        #endregion
    }
}
