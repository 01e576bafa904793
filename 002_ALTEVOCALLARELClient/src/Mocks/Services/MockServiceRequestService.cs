namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Activities;
    using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
    using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
    using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
    using WELDAVIK.DataModel.Enums.ServiceRequest;
    using FluentResults;

    /// <inheritdoc cref="IServiceRequestService" />
    public class MockServiceRequestService : IServiceRequestService
    {
        /// <summary>
        /// Ids of the four seeded requests; the seeded items point at the first of them through
        /// ServiceRequestId.
        /// </summary>
        public static string ServiceRequestId01 = "SR_001";
        public static string ServiceRequestId02 = "SR_002";
        public static string ServiceRequestId03 = "SR_003";
        public static string ServiceRequestId04 = "SR_004";

        /// <summary>
        /// Holds every request this instance knows about; reads, deletes, sends and upserts all go
        /// through this list.
        /// </summary>
        private List<IServiceRequest> _serviceRequests;
        /// <summary>
        /// Items are linked to their request only through ServiceRequestId, so deleting a request
        /// leaves its items in this list.
        /// </summary>
        private List<IServiceRequestItem> _serviceRequestItems;
        private IServiceRequestAttachmentService AttachmentService { get; }
        private IMaterialService MaterialService { get; }
        private IServiceOrderService OrderService { get; }
        private IContactService ContactService { get; }
        private IServiceSystemService SystemService { get; }
        private IActivityService ActivityService { get; }
        private IMyTaskService MyTaskService { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MockServiceRequestService"/> class.
        /// </summary>
        /// <param name="serviceRequestAttachmentService">The service request attachment service.</param>
        /// <param name="materialService">The material service.</param>
        /// <param name="orderService">The service order service.</param>
        /// <param name="contactService">The contact service.</param>
        /// <param name="systemService">The system service.</param>
        /// <param name="activityService">The activity service.</param>
        /// <param name="myTaskService">The my task service.</param>
        public MockServiceRequestService(
            IServiceRequestAttachmentService serviceRequestAttachmentService,
            IMaterialService materialService,
            IServiceOrderService orderService,
            IContactService contactService,
            IServiceSystemService systemService,
            IActivityService activityService,
            IMyTaskService myTaskService)
        {
            // A null dependency throws ArgumentNullException with the parameter name, before any
            // seeding starts.
            AttachmentService = serviceRequestAttachmentService ?? throw new ArgumentNullException(nameof(serviceRequestAttachmentService));
            MaterialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            OrderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            ContactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            SystemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            ActivityService = activityService ?? throw new ArgumentNullException(nameof(activityService));
            MyTaskService = Ensure.NotNull(myTaskService, nameof(myTaskService));
            // Seeding runs last because it calls the services assigned just above.
            this._PrepareData();
        }

        /// <summary>
        /// Builds the four sample requests and two sample items, with dates relative to the current
        /// time. Request SR_001 takes the first order, system and contact; SR_002 takes the last of
        /// each. SR_003 and SR_004 only get a customer, taken from the last contact. On an empty
        /// source list, FirstOrDefault or LastOrDefault yields null, so the field stays null.
        /// </summary>
        private async void _PrepareData()
        {
            // Every seeded item gets this volume of 1.
            var quantity = 1;

            this._serviceRequests = new List<IServiceRequest>();
            this._serviceRequests.Add(new ServiceRequest
            {
                Id = ServiceRequestId01,
                Status = IndmServiceRequestStatus.Created,
                CreatedDate = DateTimeOffset.Now.AddDays(-20),
                Name = "Replace oil filter",
                Note = "Oil filter in machine must be replaced",
                OrderId = (await OrderService.GetServiceOrders()).FirstOrDefault()?.Id,
                OrderReference = (await OrderService.GetServiceOrders()).FirstOrDefault()?.Reference,
                OrderName = (await OrderService.GetServiceOrders()).FirstOrDefault()?.Name,
                SystemId = (await SystemService.GetServiceSystems()).FirstOrDefault()?.Id,
                ContactId = (await ContactService.GetContactsAsync()).FirstOrDefault()?.Id,
                CustomerId = (await ContactService.GetContactsAsync()).FirstOrDefault()?.Id,
                ContactName = (await ContactService.GetContactsAsync()).FirstOrDefault()?.ListDisplayName,
                SystemName = (await SystemService.GetServiceSystems()).FirstOrDefault()?.Name,
                CustomerName = (await ContactService.GetContactsAsync()).FirstOrDefault()?.ListDisplayName
            });
            this._serviceRequestItems = new List<IServiceRequestItem>();

            // Materials are matched by exact name. If no material matches, the item keeps null
            // name, reference and unit, because the null-conditional skips the whole QuantityUnit
            // chain.
            var oilFilter = (await MaterialService.GetConfigurationMaterials(false)).FirstOrDefault(x => x.Name == "Oil filter");

            var primarySwitch = (await MaterialService.GetConfigurationMaterials(false)).FirstOrDefault(x => x.Name == "Primary switch");
            // Each item gets a fresh GUID as its id and is tied to SR_001, so that request reports
            // two items.
            this._serviceRequestItems.Add(new ServiceRequestItem { Id = Guid.NewGuid().ToString(), ServiceRequestId = ServiceRequestId01, Name = oilFilter?.Name, Reference = oilFilter?.GedmLocalId, Volume = quantity, VolumeUnit = oilFilter?.QuantityUnit.GedmLocalId });
            this._serviceRequestItems.Add(new ServiceRequestItem { Id = Guid.NewGuid().ToString(), ServiceRequestId = ServiceRequestId01, Name = primarySwitch?.Name, Reference = primarySwitch?.GedmLocalId, Volume = quantity, VolumeUnit = primarySwitch?.QuantityUnit.GedmLocalId });

            // SR_002 is seeded as already sent, with SentDate three days after its CreatedDate.
            this._serviceRequests.Add(new ServiceRequest
            {
                Id = ServiceRequestId02,
                Status = IndmServiceRequestStatus.Sent,
                CreatedDate = DateTimeOffset.Now.AddDays(-5),
                SentDate = DateTimeOffset.Now.AddDays(-2),
                Name = "Install new pump",
                Note = "Special pump must be installed",
                OrderId = (await OrderService.GetServiceOrders()).LastOrDefault()?.Id,
                OrderReference = (await OrderService.GetServiceOrders()).LastOrDefault()?.Reference,
                OrderName = (await OrderService.GetServiceOrders()).LastOrDefault()?.Name,
                SystemId = (await SystemService.GetServiceSystems()).LastOrDefault()?.Id,
                ContactId = (await ContactService.GetContactsAsync()).LastOrDefault()?.Id,
                CustomerId = (await ContactService.GetContactsAsync()).LastOrDefault()?.Id,
                ContactName = (await ContactService.GetContactsAsync()).LastOrDefault()?.ListDisplayName,
                SystemName = (await SystemService.GetServiceSystems()).LastOrDefault()?.Name,
                CustomerName = (await ContactService.GetContactsAsync()).LastOrDefault()?.ListDisplayName
            });
            // SR_003 and SR_004 carry no order, so the order-reference matching in
            // SendServiceRequestsAsync(IMyTask) never selects them unless the task's reference is
            // also null.
            this._serviceRequests.Add(new ServiceRequest
            {
                Id = ServiceRequestId03,
                Status = IndmServiceRequestStatus.Sent,
                CreatedDate = DateTimeOffset.Now.AddDays(-10),
                SentDate = DateTimeOffset.Now.AddDays(-7),
                Name = "Repair motor",
                Note = "Motor is broken",
                CustomerId = (await ContactService.GetContactsAsync()).LastOrDefault()?.Id,
                CustomerName = (await ContactService.GetContactsAsync()).LastOrDefault()?.ListDisplayName
            });
            // SR_004 is Finished and has no SentDate, which lets callers see a request that
            // skipped the Sent state.
            this._serviceRequests.Add(new ServiceRequest
            {
                Id = ServiceRequestId04,
                Status = IndmServiceRequestStatus.Finished,
                CreatedDate = DateTimeOffset.Now.AddDays(-30),
                Name = "Repair CNC machine 9567",
                Note = "Repair, clean, update software",
                CustomerId = (await ContactService.GetContactsAsync()).LastOrDefault()?.Id,
                CustomerName = (await ContactService.GetContactsAsync()).LastOrDefault()?.ListDisplayName
            });
        }

        /// <inheritdoc />
        public Task<Result<IServiceRequest>> GetServiceRequestAsync(string id) => Task.FromResult(Result.Ok(this._serviceRequests.FirstOrDefault(t => t.Id == id)));

        /// <inheritdoc />
        public Task<Result<List<IServiceRequestItem>>> GetServiceRequestItemsAsync(IServiceRequest serviceRequest) => Task.FromResult(Result.Ok(this._serviceRequestItems.Where(t => t.ServiceRequestId == serviceRequest.Id).ToList()));

        /// <inheritdoc />
        public Task<Result<List<IServiceRequest>>> GetServiceRequestsAsync() => Task.FromResult(Result.Ok(this._serviceRequests));

        /// <inheritdoc />
        public IServiceRequestItem GetArticleFromMaterial(Material selectedMaterial) => new ServiceRequestItem
        {
            Id = selectedMaterial.Id,
            Name = selectedMaterial.Name,
            Reference = selectedMaterial.IndmMaterial?.GedmLocalId ?? "N/A",
            IndmMaterialId = selectedMaterial.IndmMaterialId,
            IndmVolumeUnitId = selectedMaterial.IndmVolumeUnitId,
            Note = selectedMaterial.Note,
            Volume = selectedMaterial.Volume,
            VolumeUnit = selectedMaterial.VolumeUnit,
        };

        /// <inheritdoc />
        public Task<Result> DeleteServiceRequestAsync(IServiceRequest serviceRequest)
        {
            // Removes by id, not by reference, so a different object with the same id also deletes
            // the stored request. When nothing matches, the result is still Ok.
            this._serviceRequests.RemoveAll(t => t.Id == serviceRequest.Id);

            return Task.FromResult(Result.Ok());
        }

        /// <inheritdoc />
        public Task<Result> DeleteServiceRequestItemAsync(IServiceRequestItem serviceRequestItem)
        {
            // Removes only the item with this id; other items of the same request are untouched.
            this._serviceRequestItems.RemoveAll(t => t.Id == serviceRequestItem.Id);

            return Task.FromResult(Result.Ok());
        }

        /// <inheritdoc />
        public async Task<Result<List<string>>> DeleteServiceRequestsAsync(ICollection<IServiceRequest> serviceRequests)
        {
            // totalResult wraps this same list, so ids added in the loop below are part of the
            // returned value.
            var deletedIds = new List<string>();
            var totalResult = Result.Ok(deletedIds);

            foreach (var s in serviceRequests)
            {
                // DeleteServiceRequestAsync always returns Ok, so each passed request's id ends up
                // in the list, even when it was not stored.
                if ((await this.DeleteServiceRequestAsync(s)).IsSuccess)
                {
                    deletedIds.Add(s.Id);
                }
            }

            return totalResult;
        }
        
        /// <inheritdoc />
        public Task<Result> SendServiceRequestAsync(IServiceRequest serviceRequest, bool synchronizeItems = false)
        {
            // Mutates the passed object in place. For a stored request this is the instance held
            // in _serviceRequests, so no write-back is needed.
            serviceRequest.Status = IndmServiceRequestStatus.Sent;
            serviceRequest.SentDate = DateTimeOffset.Now;

            return Task.FromResult(Result.Ok());
        }

        /// <inheritdoc />
        public async Task<Result> SendServiceRequestsAsync(IEnumerable<IServiceRequest> serviceRequests, bool synchronizeItems = true)
        {
            // Requests are sent one after another. Each one becomes Sent with the current time as
            // SentDate, whatever its previous status.
            foreach (var serviceRequest in serviceRequests)
            {
                await this.SendServiceRequestAsync(serviceRequest);
            }

            return Result.Ok();
        }

        /// <inheritdoc />
        public async Task<int> GetActivitiesCountAsync(IServiceRequest serviceRequest)
        {
            var count = 0;

            // The early return only happens for a non-null request with a blank id. For example,
            // Id "  " gives 0. A null request makes the left side null, which is not true, so it
            // goes on to the activity service.
            if (serviceRequest?.Id.IsNullOrWhiteSpace() == true)
            {
                return count;
            }

            // The count is that of the activity service's result for this request; nothing is read
            // from local lists.
            count = (await this.ActivityService.GetActivitiesAsync(serviceRequest)).Count;

            return count;
        }

        /// <inheritdoc />
        public async Task<int> GetAttachmentsCountAsync(IServiceRequest serviceRequest)
        {
            var count = 0;

            // Same guard as the activity count: a non-null request with an empty or whitespace id
            // yields 0 without asking the attachment service.
            if (serviceRequest?.Id.IsNullOrWhiteSpace() == true)
            {
                return count;
            }

            count = (await this.AttachmentService.GetAttachmentsAsync(serviceRequest)).Count;

            return count;
        }

        /// <inheritdoc />
        public Task<int> GetItemsCountAsync(IServiceRequest serviceRequest) => Task.FromResult(this._serviceRequestItems.Count(x => x.ServiceRequestId == serviceRequest.Id));

        /// <inheritdoc />
        public async Task<Result> SendServiceRequestsAsync(IMyTask myTaskItem)
        {
            // A missing task is treated as nothing to send rather than as an error.
            if (myTaskItem == null)
            {
                return Result.Ok();
            }

            // Only when both the task's own order reference and its order item's reference are
            // blank is there nothing to match on. The second operand is evaluated only when the
            // first is blank.
            if (myTaskItem.OrderReference.IsNullOrWhiteSpace() &&
                myTaskItem.OrderItem.OrderReference.IsNullOrWhiteSpace())
            {
                return Result.Ok();
            }

            // Since && binds tighter than ||, a task matches when its non-null OrderReference
            // equals ours, or its non-null OrderItem.OrderReference equals ours. If any matching
            // task is still Created or Started, sending is held back and Ok is returned.
            if ((await this.MyTaskService.GetMyTasksAsync())
                .ToList()
                .Where(x => x.OrderReference != null &&
                    x.OrderReference == myTaskItem.OrderReference ||
                    x.OrderItem.OrderReference != null &&
                    x.OrderItem.OrderReference == myTaskItem.OrderItem.OrderReference)
                .ToList().Any(x => x.Status == WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus.Created
            || x.Status == WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus.Started))
            {
                return Result.Ok();
            }

            // Picks requests still in Created whose order reference equals either of the task's
            // references. For example, with task reference "R1", a Created request with
            // OrderReference "R1" is picked, while a Sent one with "R1" is not.
            var serviceRequests = this._serviceRequests
                .Where(x => (x.OrderReference == myTaskItem.OrderReference ||
                    x.OrderReference == myTaskItem.OrderItem.OrderReference) && x.Status == IndmServiceRequestStatus.Created)
                .ToList();

            if (serviceRequests.Any())
            {
                // Passes false for synchronizeItems and returns that call's result, which is Ok.
                return await this.SendServiceRequestsAsync(serviceRequests, false);
            }

            return Result.Ok();
        }

        /// <inheritdoc />
        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            // Only waits two seconds; no data changes.
            await Task.Delay(2000);
        }

        /// <inheritdoc />
        public async Task SynchronizeServiceRequestItems(bool forceSettings = false)
        {
            // Only waits two seconds, like SynchronizeAsync.
            await Task.Delay(2000);
        }

        /// <inheritdoc />
        public Task<Result> UpsertServiceRequestAsync(IServiceRequest serviceRequest)
        {
            // Only a request without an id counts as new: it gets a GUID id and the current time
            // as CreatedDate, then is appended. A request that already has an id, stored or not,
            // is left as is, and Ok is still returned.
            if (serviceRequest.Id.IsNullOrEmpty())
            {
                serviceRequest.Id = Guid.NewGuid().ToString();
                serviceRequest.CreatedDate = DateTimeOffset.Now;
                this._serviceRequests.Add(serviceRequest);
            }

            return Task.FromResult(Result.Ok());
        }

        /// <inheritdoc />
        public Task<Result> UpsertServiceRequestItemAsync(IServiceRequestItem serviceRequestItem)
        {
            // Only an item with a null or empty id is added, after getting a GUID id. Its
            // ServiceRequestId is kept as given, so it counts toward that request's items only if
            // the caller set it.
            if (serviceRequestItem.Id.IsNullOrEmpty())
            {
                serviceRequestItem.Id = Guid.NewGuid().ToString();
                this._serviceRequestItems.Add(serviceRequestItem);
            }

            return Task.FromResult(Result.Ok());
        }
    }
}
