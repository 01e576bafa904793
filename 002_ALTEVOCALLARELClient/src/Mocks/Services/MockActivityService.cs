/*
 * Keeps activities, activity categories and activity templates in memory and acts as the activity
 * service without any backend. The constructor fills the three lists in a set order, because
 * templates and activities look up their category in the already-built category list. The read
 * methods set Employee, Processor and Customer on the stored objects at each call, using the
 * employee and contact services. Sending goes from SendActivitiesAsync to SendActivityAsync, which
 * calls CanSendAsync and, if the checks pass, UpsertActivityAsync. The dependent services are
 * wrapped in Lazy, so each one is resolved only when a method first reads its Value.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Activities;
using WELDAVIK.DataModel.Enums.Activity;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    /// <summary>
    /// Holds all state in three private lists that the constructor builds, and the public methods
    /// read and change those same lists.
    /// </summary>
    public class MockActivityService : IActivityService
    {
        private List<IActivity> Activities;
        private List<IActivityCategory> Categories;
        private List<IActivityTemplate> ActivityTemplates;
        /// <summary>
        /// The Lazy wrappers delay resolving each service until first use. For example, the service
        /// request service is touched only when CanSendAsync sees an activity with a
        /// ServiceRequestId.
        /// </summary>
        private Lazy<IEmployeeService> EmployeeService { get; }
        private Lazy<IContactService> ContactService { get; }
        private Lazy<IActivityAttachmentService> ActivityAttachmentService { get; }
        private Lazy<IServiceRequestService> ServiceRequestService { get; }
        private string CategoryId1 = "activity_category_1";
        private string CategoryId2 = "activity_category_2";
        private string CategoryId3 = "activity_category_3";

        /// <summary>
        /// These ids are copied into the seeded activities during construction. Assigning new
        /// values to these static fields later does not change the Id of activities that already
        /// exist.
        /// </summary>
        public static string Activity1ID = "activityId1";
        public static string Activity2ID = "activityId2";
        public static string Activity3ID = "activityId3";
        public static string Activity4ID = "activityId4";

        public MockActivityService(Lazy<IEmployeeService> employeeService, Lazy<IContactService> contactService, Lazy<IActivityAttachmentService> activityAttachmentService, Lazy<IServiceRequestService> serviceRequestService)
        {
            // The null checks run before any field is assigned, so a failing check leaves no
            // partly set up instance behind.
            Ensure.NotNull(employeeService);
            Ensure.NotNull(contactService);
            Ensure.NotNull(activityAttachmentService);

            EmployeeService = employeeService;
            ContactService = contactService;
            ActivityAttachmentService = activityAttachmentService;
            ServiceRequestService = serviceRequestService;

            // The order is required. The template and activity builders call FirstOrDefault on
            // Categories, and if that list were still null, LINQ would throw instead of returning
            // a category.
            _CreateMockCategories();
            _CreateActivityTemplates();
            _CreateMockActivities();
        }

        /// <summary>
        /// Returns the first rule that blocks sending. The status check runs first, and the service
        /// request lookup runs only for activities linked to a request.
        /// </summary>
        public async Task<Result> CanSendAsync(IActivity activity)
        {
            if (!activity.IsReadyToSend)
            {
                return Result.Fail(new ActivityWrongStateForSendError(activity.Name));
            }

            if (!activity.ServiceRequestId.IsNullOrEmpty())
            {
                var serviceRequestResult = await ServiceRequestService.Value.GetServiceRequestAsync(activity.ServiceRequestId);

                // Only a lookup that succeeds and finds a request still in Created status blocks
                // sending. If the lookup fails, the activity is treated as sendable.
                if (serviceRequestResult.IsSuccess && serviceRequestResult.Value.Status == WELDAVIK.DataModel.Enums.ServiceRequest.IndmServiceRequestStatus.Created)
                {
                    return Result.Fail(new ActivityWithDraftServiceRequestSendError(serviceRequestResult.Value.Name));
                }
            }

            return Result.Ok();
        }

        /// <summary>
        /// Builds three categories whose ids come from the CategoryId fields, which the templates
        /// and activities use to find them.
        /// </summary>
        private void _CreateMockCategories()
        {
            Categories = new List<IActivityCategory>();
            Categories.Add(new ActivityCategory { Id = CategoryId1, Name = "Category 1" });
            Categories.Add(new ActivityCategory { Id = CategoryId2, Name = "Category 2" });
            Categories.Add(new ActivityCategory { Id = CategoryId3, Name = "Category 3" });
        }
        /// <summary>
        /// Each template gets its Category object when it is created here. Its Processor stays
        /// unset until GetActivityTemplatesAsync fills it from the employee list.
        /// </summary>
        private void _CreateActivityTemplates()
        {
            ActivityTemplates = new List<IActivityTemplate>();
            ActivityTemplates.Add(new ActivityTemplate
            {
                Id = "activity_template_1",
                Name = "Activity Template 1",
                CategoryId = CategoryId1,
                Category = Categories.FirstOrDefault(x => x.Id == CategoryId1),
                Note = "Activity created by template 1",
                ProcessorId = MockEmployeeService.BackofficeGuy1Id
            });
            ActivityTemplates.Add(new ActivityTemplate
            {
                Id = "activity_template_2",
                Name = "Activity Template 2",
                CategoryId = CategoryId2,
                Category = Categories.FirstOrDefault(x => x.Id == CategoryId2),
                Note = "Activity created by template 2",
                ProcessorId = MockEmployeeService.BackofficeGuy2Id
            });
        }

        /// <summary>
        /// Dates are relative to the moment of construction. For example, the first activity is due
        /// for resubmission ten days after the service is built. Only the fourth activity is linked
        /// to a service request.
        /// </summary>
        private void _CreateMockActivities()
        {
            Activities = new List<IActivity>();

            Activities.Add(new Activity
            {
                Id = Activity1ID,
                Name = "Replan all my tasks",
                Note = "Please check my calendar and replan all my open tasks.",
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                ProcessorId = MockEmployeeService.BackofficeGuy1Id,
                CategoryId = CategoryId1,
                Category = this.Categories.FirstOrDefault(x => x.Id == CategoryId1),
                ResubmissionDate = DateTimeOffset.Now.AddDays(10),
                Status = IndmActivityStatus.Created,
                Priority = IndmActivityPriority.Medium,
                CustomerId = "JohnConor1",
            });
            Activities.Add(new Activity
            {
                Id = Activity2ID,
                Name = "Material for XB-51 needed",
                Note = "I need material ASAP for next week",
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                ProcessorId = MockEmployeeService.BackofficeGuy2Id,
                CategoryId = CategoryId2,
                Category = this.Categories.FirstOrDefault(x => x.Id == CategoryId2),
                ResubmissionDate = DateTimeOffset.Now.AddDays(-5),
                DoneDate = DateTimeOffset.Now.AddDays(-5),
                Status = IndmActivityStatus.Done,
                Priority = IndmActivityPriority.High,
                CustomerId = MockContactService.TestContact2Id
            });
            Activities.Add(new Activity
            {
                Id = Activity3ID,
                Name = "Send salesman to the customer",
                Note = "Customer wants to extend the contract. Call me for detail info.",
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                ProcessorId = MockEmployeeService.BackofficeGuy3Id,
                CategoryId = CategoryId3,
                Category = Categories.FirstOrDefault(x => x.Id == CategoryId3),
                ResubmissionDate = DateTimeOffset.Now.AddDays(2),
                Status = IndmActivityStatus.Sent,
                Priority = IndmActivityPriority.Low,
                CustomerId = MockContactService.TestContact3Id,
            });
            Activities.Add(new Activity
            {
                Id = Activity4ID,
                Name = "Call the customer",
                Note = "Customer wants discuss something",
                ServiceRequestId = MockServiceRequestService.ServiceRequestId01,
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                ProcessorId = MockEmployeeService.BackofficeGuy3Id,
                CategoryId = CategoryId3,
                Category = Categories.FirstOrDefault(x => x.Id == CategoryId3),
                ResubmissionDate = DateTimeOffset.Now.AddDays(6),
                Status = IndmActivityStatus.Created,
                Priority = IndmActivityPriority.Low,
                CustomerId = MockContactService.TestContact3Id,
            });
        }

        /// <summary>
        /// Creates an activity that is not stored yet and has no Id. A later UpsertActivityAsync
        /// gives it a new Guid, because no stored activity ever has a null Id.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync()
        {
            await EmployeeService.Value.GetLoggedEmployee();

            var newActivity = new Activity
            {
                ResubmissionDate = DateTimeOffset.Now,
                Priority = IndmActivityPriority.Low,
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                Status = IndmActivityStatus.Created,
            };

            var employees = await EmployeeService.Value.GetEmployees();
            // Employee is null if the employee service has no entry with the fixed logged-in id.
            newActivity.Employee = employees.FirstOrDefault(t => t.Id == newActivity.EmployeeId);
            return Result.Ok<IActivity>(newActivity);
        }

        /// <summary>
        /// Copies the task's id into ResourceAllocationId and its contact into CustomerId. If no
        /// employee is logged in, EmployeeId and Employee are both null.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync(IMyTask myTask)
        {
            var loggedEmployee = await EmployeeService.Value.GetLoggedEmployee();
            return Result.Ok<IActivity>(new Activity
            {
                ResubmissionDate = DateTimeOffset.Now,
                Priority = _GetIndmActivityPriority(myTask.Priority),
                EmployeeId = loggedEmployee?.Id,
                Employee = loggedEmployee,
                Status = IndmActivityStatus.Created,
                ResourceAllocationId = myTask.Id,
                CustomerId = myTask.ContactId
            });
        }

        /// <summary>
        /// Links the new activity to the given request, so after an upsert it shows up in
        /// GetActivitiesAsync for that request. Priority is always Low here.
        /// </summary>
        public async Task<Result<IActivity>> CreateActivityAsync(IServiceRequest serviceRequest)
        {
            var loggedEmployee = await EmployeeService.Value.GetLoggedEmployee();
            return Result.Ok<IActivity>(new Activity
            {
                ResubmissionDate = DateTimeOffset.Now,
                Priority = IndmActivityPriority.Low,
                EmployeeId = loggedEmployee?.Id,
                Employee = loggedEmployee,
                Status = IndmActivityStatus.Created,
                ServiceRequestId = serviceRequest.Id,
                CustomerId = serviceRequest.ContactId
            });
        }

        /// <summary>
        /// Maps the task priority to the matching activity priority. Any value other than High,
        /// Medium or Low falls back to Low.
        /// </summary>
        IndmActivityPriority _GetIndmActivityPriority(WELDAVIK.DataModel.Enums.Confirmation.IndmPriority prio)
        {
            switch (prio)
            {
                case WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.High:
                    return IndmActivityPriority.High;
                case WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.Medium:
                    return IndmActivityPriority.Medium;
                case WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.Low:
                    return IndmActivityPriority.Low;
                default:
                    return IndmActivityPriority.Low;
            }
        }

        /// <summary>
        /// Changes the stored activities in place and returns the internal list itself. Adding to
        /// or removing from the returned list therefore changes the service's data. An id with no
        /// match sets the related property to null.
        /// </summary>
        public async Task<List<IActivity>> GetActivitiesAsync()
        {
            var employees = await EmployeeService.Value.GetEmployees();
            var contacts = await ContactService.Value.GetContactsAsync();

            foreach (var activity in Activities)
            {
                activity.Employee = employees.FirstOrDefault(t => t.Id == activity.EmployeeId);
                activity.Processor = employees.FirstOrDefault(t => t.Id == activity.ProcessorId);
                activity.Customer = contacts.FirstOrDefault(t => t.Id == activity.CustomerId);
            }
            return Activities;
        }
        public async Task<List<IActivity>> GetActivitiesAsync(IServiceRequest serviceRequest)
        {
            // A missing request or one with an empty Id returns a new empty list, and the employee
            // and contact services are not called.
            if (serviceRequest == null || serviceRequest.Id.IsNullOrEmpty())
            {
                return new List<IActivity>();
            }

            var employees = await EmployeeService.Value.GetEmployees();
            var contacts = await ContactService.Value.GetContactsAsync();

            // ToList makes a new list, but its items are the stored instances. The assignments
            // below therefore also change what GetActivitiesAsync returns.
            var activities = Activities.Where(t => t.ServiceRequestId == serviceRequest.Id).ToList();
            foreach (var activity in activities)
            {
                activity.Employee = employees.FirstOrDefault(t => t.Id == activity.EmployeeId);
                activity.Processor = employees.FirstOrDefault(t => t.Id == activity.ProcessorId);
                activity.Customer = contacts.FirstOrDefault(t => t.Id == activity.CustomerId);
            }

            return activities;
        }
        /// <summary>
        /// Sets Processor again on each call and returns the internal template list, so callers
        /// share and can change it.
        /// </summary>
        public async Task<List<IActivityTemplate>> GetActivityTemplatesAsync()
        {
            var employees = await EmployeeService.Value.GetEmployees();
            foreach (var actTemplate in ActivityTemplates)
            {
                actTemplate.Processor = employees.FirstOrDefault(t => t.Id == actTemplate.ProcessorId);
            }
            return ActivityTemplates;
        }
        /// <summary>
        /// Hands out the internal category list wrapped in a completed task, without making a copy.
        /// </summary>
        public Task<List<IActivityCategory>> GetCategoriesAsync()
        {
            return Task.FromResult(Categories);
        }

        public async Task<int> GetAttachmentsCountAsync(IActivity activity)
        {
            // An activity without an Id has not been stored yet, so it counts as zero without
            // asking the attachment service. A null attachment list also counts as zero.
            if (activity.Id.IsNullOrEmpty())
            {
                return 0;
            }

            var attachments = await ActivityAttachmentService.Value.GetAttachmentsAsync(activity);
            return attachments == null ? 0 : attachments.Count;
        }
        /// <summary>
        /// Reports success whether or not anything was removed, including when CanDelete is false
        /// or the activity is not in the list.
        /// </summary>
        public Task<Result> DeleteActivityAsync(IActivity activity)
        {
            if (activity.CanDelete)
            {
                Activities.Remove(activity);
            }
            return Task.FromResult(Result.Ok());
        }
        /// <summary>
        /// Status is set to Sent before the upsert, so the stored copy keeps that status. On
        /// failure, a general error is returned together with the errors from CanSendAsync.
        /// </summary>
        public async Task<Result> SendActivityAsync(IActivity activity)
        {
            Result sendResult = await CanSendAsync(activity);
            if (sendResult.IsSuccess)
            {
                activity.Status = IndmActivityStatus.Sent;
                await UpsertActivityAsync(activity);
                return Result.Ok();
            }
            return Result.Fail(new Error("Send activity failed")).WithErrors(sendResult.Errors);
        }
        /// <summary>
        /// Sends one activity at a time and merges each result into the total. A failure does not
        /// stop the activities after it. An empty sequence gives Ok.
        /// </summary>
        public async Task<Result> SendActivitiesAsync(IEnumerable<IActivity> activities)
        {
            Result sendResult = Result.Ok();
            foreach (var act in activities)
            {
                Result result = await SendActivityAsync(act);
                sendResult = Result.Merge(sendResult, result);
            }
            return sendResult;
        }
        /// <summary>
        /// Only waits 1500 ms, which simulates the time a real synchronization would take.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSync = false)
        {
            await Task.Delay(1500);
        }

        #region Activity Template
        /// <summary>
        /// If either argument is null, nothing changes. Otherwise the five fields are overwritten,
        /// even with null values from the template. Processor is set only if
        /// GetActivityTemplatesAsync has filled it before.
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

        /// <summary>
        /// Finds an existing entry by Id. If none matches, the activity gets a new Guid as its Id,
        /// replacing any Id it already had, and is appended to the list.
        /// </summary>
        public Task<Result<IActivity>> UpsertActivityAsync(IActivity activity)
        {
            Ensure.NotNull(activity);
            var existingActivity = Activities.FirstOrDefault(x => x.Id == activity.Id);
            if (existingActivity == null)
            {
                activity.Id = Guid.NewGuid().ToString();
                Activities.Add(activity);
            }
            else
            {
                // Replacing means removing and then appending, so the updated activity moves to
                // the end. For example, upserting activityId2 moves it from index 1 to index 3.
                Activities.Remove(existingActivity);
                Activities.Add(activity);
            }
            return Task.FromResult(Result.Ok(activity));
        }
    }
}
